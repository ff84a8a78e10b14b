/*
 * Caches one effect instance per prefab name under a lasting host object. ActiveEffect creates the
 * effect on first request and afterwards moves, reparents and toggles that same object. Two
 * requests for one name therefore share a single instance. CloseAllEffect hides every cached
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one instance of each effect of Prefab/Effect, made on first use.
/// </summary>
public class EffectController : MonoBehaviour
{
    static EffectController m_effectController;

    Dictionary<string, GameObject> m_effects = new Dictionary<string, GameObject>();

    public static EffectController Builder()
    {
        if (m_effectController == null)
        {
            m_effectController = new GameObject("EffectController").AddComponent<EffectController>();
            // The host survives scene loads, so the static reference and the cache stay valid
            // across rounds.
            DontDestroyOnLoad(m_effectController.gameObject);
        }
        return m_effectController;
    }

    public void ActiveEffect(string effectName, bool active, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject effect;
        // An effect destroyed together with its parent is made again.
        if (!m_effects.TryGetValue(effectName, out effect) || effect == null)
        {
            effect = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/" + effectName));
            m_effects[effectName] = effect;
        }
        effect.transform.position = position;
        effect.transform.rotation = rotation;
        // Reparenting through Transform.parent keeps the world pose, so the position and rotation
        // set above count as world values.
        effect.transform.parent = parent;
        effect.SetActive(active);
    }

    public void CloseAllEffect()
    {
        foreach (GameObject effect in m_effects.Values)
        {
            // Skips entries whose object was destroyed along with its parent.
            if (effect != null)
            {
                effect.SetActive(false);
            }
        }
    }
}
