public class ViewNames
{
    public const string GAME_START_VIEW = "GameStartViewModule";
    public const string PLAY_VIEW = "PlayViewModule";
    public const string REPORT_VIEW = "ReportViewModule";
    public const string SETTING = "SettingViewModule";
    public const string SHARE = "ShareViewModule";
    public const string TOSCORE = "ToScoreViewModule";
    public const string ROLELOCK = "RoleLockViewModule";
    public const string ADVERTISEMENT = "AdvertisementViewModule";
}
