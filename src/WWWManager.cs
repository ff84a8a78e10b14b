using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a URL with WWW on a hidden host object; onLoaded gets the url and the finished WWW, a
/// failed load goes to onError (which may be null) instead.
/// </summary>
public class WWWManager : MonoBehaviour
{
    private static WWWManager m_wwwManager;

    public static void Load(string url, Action<string, WWW> onLoaded, Action<string, WWW> onError)
    {
        if (m_wwwManager == null)
        {
            GameObject go = new GameObject("WWWManager");
            DontDestroyOnLoad(go);
            m_wwwManager = go.AddComponent<WWWManager>();
        }
        m_wwwManager.StartCoroutine(LoadWWW(url, onLoaded, onError));
    }

    private static IEnumerator LoadWWW(string url, Action<string, WWW> onLoaded, Action<string, WWW> onError)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("WWW error " + url + ": " + www.error);
            if (onError != null)
            {
                onError(url, www);
            }
            yield break;
        }
        onLoaded(url, www);
    }
}
