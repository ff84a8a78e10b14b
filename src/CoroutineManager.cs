using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum CoroutineManagerType
{
    AUDIO,
    SHAREVIEWMODULE,
    GAMESTARTVIEWMODULE,
    RESET_BUTTON,
}

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, one host object per type, so that all the
/// coroutines of a type stop together.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static Dictionary<CoroutineManagerType, CoroutineManager> m_hosts = new Dictionary<CoroutineManagerType, CoroutineManager>();

    public static void CreateCoroutine(CoroutineManagerType type, IEnumerator routine)
    {
        CoroutineManager host;
        if (!m_hosts.TryGetValue(type, out host) || host == null)
        {
            GameObject go = new GameObject("CoroutineManager_" + type);
            DontDestroyOnLoad(go);
            host = go.AddComponent<CoroutineManager>();
            m_hosts[type] = host;
        }
        host.StartCoroutine(routine);
    }

    public static void DestroyCoroutine(CoroutineManagerType type)
    {
        CoroutineManager host;
        if (m_hosts.TryGetValue(type, out host) && host != null)
        {
            host.StopAllCoroutines();
        }
    }
}
