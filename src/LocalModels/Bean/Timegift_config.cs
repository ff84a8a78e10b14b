using DataModel;

namespace LocalModels.Bean {
    public class Timegift_config : BeanBuilder {
        public int ID;
        public int TimeGiftRound;
    }
}
