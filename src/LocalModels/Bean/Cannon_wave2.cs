using DataModel;

namespace LocalModels.Bean {
    /// <summary>
    /// A simple wave for a new player's first rounds; Group as in Cannon_wave.
    /// </summary>
    public class Cannon_wave2 : BeanBuilder {
        public int ID;
        public string Group;
    }
}
