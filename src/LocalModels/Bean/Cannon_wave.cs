using DataModel;

namespace LocalModels.Bean {
    /// <summary>
    /// A main wave: Group lists the map section numbers it spawns, in order, e.g. "2,3,4".
    /// </summary>
    public class Cannon_wave : BeanBuilder {
        public int ID;
        public string Group;
    }
}
