using DataModel;

namespace LocalModels.Bean {
    public class Cannon_config : BeanBuilder {
        public int ID;
        public float beforBombShrinkTime;
        public float bombShrinkTime;
    }
}
