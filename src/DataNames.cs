/// <summary>
/// Each module's key is its class name, so renaming a class changes its key.
/// </summary>
public class DataNames
{
    public static string GAME = typeof(GameDataModule).Name;
    public static string LANGUAGE = typeof(LanguageDataModule).Name;
    public static string AUDIO = typeof(AudioDataModule).Name;
    public static string ADVERTISEMENT = typeof(AdvertisementDataModule).Name;
}
