/// <summary>
/// Data modules by name; each is subscribed to its events as it is registered.
/// </summary>
public class DataModuleManager : RegisterAble<string, DataModule>
{
    public static DataModuleManager GetSingleton()
    {
        return Singleton<DataModuleManager>.GetSingleton();
    }

    public void RegisterModule(DataModule dataModule)
    {
        Register(dataModule.GetName(), dataModule);
        dataModule.SubscribeEvents(EventSystem.GetSingleton());
    }

    public T GetDataModule<T>(string name) where T : class, DataModule
    {
        return GetByKey(name) as T;
    }
}
