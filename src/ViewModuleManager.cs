using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View modules by name. A view's object is created on its first OpenView and put under the UIRoot; it is
/// shown before OnOpen and hidden by CloseView.
/// </summary>
public class ViewModuleManager : RegisterAble<string, ViewModule>
{
    private Dictionary<string, GameObject> m_viewObjects = new Dictionary<string, GameObject>();
    private HashSet<string> m_opened = new HashSet<string>();

    public static ViewModuleManager GetSingleton()
    {
        return Singleton<ViewModuleManager>.GetSingleton();
    }

    public void RegisterModule(ViewModule viewModule)
    {
        Register(viewModule.GetName(), viewModule);
        viewModule.SubscribeEvents(EventSystem.GetSingleton());
    }

    public T GetViewModule<T>(string name) where T : class, ViewModule
    {
        return GetByKey(name) as T;
    }

    public void OpenView(string name)
    {
        ViewModule viewModule = GetByKey(name);
        GameObject viewObject;
        if (!m_viewObjects.TryGetValue(name, out viewObject))
        {
            viewObject = viewModule.OnCreate();
            GameObject uiRoot = GameObject.Find("UIRoot");
            if (uiRoot != null)
            {
                viewObject.transform.SetParent(uiRoot.transform, false);
            }
            m_viewObjects[name] = viewObject;
        }
        viewObject.SetActive(true);
        m_opened.Add(name);
        viewModule.OnOpen();
    }

    public void CloseView(string name)
    {
        GameObject viewObject;
        if (m_opened.Remove(name) && m_viewObjects.TryGetValue(name, out viewObject))
        {
            viewObject.SetActive(false);
            GetByKey(name).OnClose();
        }
    }

    public bool IsOpened(string name)
    {
        return m_opened.Contains(name);
    }
}
