using UnityEngine;

/// <summary>
/// What a floating score shows and over which object.
/// </summary>
public class WaftingScoreData
{
    public GameObject m_target;
    public string m_text;

    public WaftingScoreData(GameObject target, string text)
    {
        m_target = target;
        m_text = text;
    }
}
