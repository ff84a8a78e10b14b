using DataModel;

namespace LocalModels.Bean {
    /// <summary>
    /// A timed gift: NeedStar stars given after WaitMinutes since the last claim.
    /// </summary>
    public class Timegift_Time : BeanBuilder {
        public int ID;
        public int NeedStar;
        public int WaitMinutes;
    }
}
