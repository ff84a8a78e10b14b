using DataModel;

namespace LocalModels.Bean {
    /// <summary>
    /// A death line stage: DeadlineSpeed (units per second) holds until the line has moved Distance.
    /// </summary>
    public class Cannon_rush : BeanBuilder {
        public int ID;
        public float Distance;
        public float DeadlineSpeed;
    }
}
