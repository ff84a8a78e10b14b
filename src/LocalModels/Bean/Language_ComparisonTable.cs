using DataModel;

namespace LocalModels.Bean {
    /// <summary>
    /// One text in every language; each column is named after its LanguageType member.
    /// </summary>
    public class Language_ComparisonTable : BeanBuilder {
        public int id;
        public string ENGLISH;
        public string ITALIAN;
        public string SPANISH;
        public string ARABIC;
        public string PORTUGUESE;
        public string GERMAN;
        public string RUSSIAN;
        public string JAPANESE;
        public string KOREAN;
        public string FRENCH;
        public string CHINESE;
        public string TRADITIONALCHINESE;
    }
}
