/*
 * Runs start-up in a fixed order. Data modules come first, because registering subscribes them to
 * events and later steps here fetch them by name. Views, sound, and the daily login count follow.
 * The game state comes last.
 */
using UnityEngine;

/// <summary>
/// The component the scene carries: registers the data modules, then the views, sets up sound, counts
/// today's logins, starts the ad check and enters the game state.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    void Start()
    {
        DataModuleManager dataModuleManager = DataModuleManager.GetSingleton();
        dataModuleManager.RegisterModule(new GameDataModule());
        dataModuleManager.RegisterModule(new LanguageDataModule());
        dataModuleManager.RegisterModule(new AudioDataModule());
        dataModuleManager.RegisterModule(new AdvertisementDataModule());

        ViewModuleManager viewModuleManager = ViewModuleManager.GetSingleton();
        viewModuleManager.RegisterModule(new GameStartViewModule());
        viewModuleManager.RegisterModule(new PlayViewModule());
        viewModuleManager.RegisterModule(new ReportViewModule());
        viewModuleManager.RegisterModule(new SettingViewModule());
        viewModuleManager.RegisterModule(new ShareViewModule());
        viewModuleManager.RegisterModule(new ToScoreViewModule());
        viewModuleManager.RegisterModule(new RoleLockViewModule());
        viewModuleManager.RegisterModule(new AdvertisementViewModule());

        AudioPlayer.Builder().gameObject.AddComponent<AudioUtil>();
        // The global volume is either 1 or 0, taken from the stored audio switch, with no level in
        // between.
        AudioListener.volume = dataModuleManager.GetDataModule<AudioDataModule>(DataNames.AUDIO).IsAudioOpen ? 1 : 0;

        AdvertisementDataModule advertisementDataModule = dataModuleManager.GetDataModule<AdvertisementDataModule>(DataNames.ADVERTISEMENT);
        // On a new day the login time is refreshed and the count zeroed before this start is
        // counted, so the first start of a day leaves TodayLoginNumber at 1.
        if (!advertisementDataModule.IsLoginSameDay())
        {
            advertisementDataModule.RefreshTodayLoginTime();
            advertisementDataModule.TodayLoginNumber = 0;
        }
        advertisementDataModule.TodayLoginNumber++;
        AdvertisementController.Builder();

        // Entered last, so everything GameState reaches through the registries is already
        // registered.
        Singleton<GameApp>.GetSingleton().EnterState(new GameState());
    }
}
