using LocalModels.Bean;

/// <summary>
/// Texts of the language table in the current language.
/// </summary>
public class LanguageManager
{
    /// <summary>
    /// The row's column named after the current LanguageType member.
    /// </summary>
    public static string GetInfoByID(int id)
    {
        LanguageType languageType = Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE).CurrentLanguage;
        Language_ComparisonTable row = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetLanguage_ComparisonTableModelInstance().GetElementById(id);
        return (string)typeof(Language_ComparisonTable).GetField(languageType.ToString()).GetValue(row);
    }
}
