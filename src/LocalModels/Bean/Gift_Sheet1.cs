using DataModel;

namespace LocalModels.Bean {
    public class Gift_Sheet1 : BeanBuilder {
        public int ID;
        public int NeedStar;
        public string RoleModelName;
    }
}
