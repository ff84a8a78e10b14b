using UnityEngine;

/// <summary>
/// A "+text" label over a scene object that floats up and goes away after a second.
/// </summary>
public class WaftingScoreScript : MonoBehaviour
{
    public float m_speed = 100;

    public static WaftingScoreScript Builder(Transform parent, WaftingScoreData data)
    {
        GameObject obj = new GameObject("WaftingScore");
        obj.transform.parent = parent;
        obj.transform.position = ExtensionOP.PositionBy3DWorldPosition(Camera.main, UICamera.mainCamera, data.m_target.transform.position);
        obj.AddComponent<UILabel>().text = "+" + data.m_text;
        WaftingScoreScript wafting = obj.AddComponent<WaftingScoreScript>();
        wafting.DestroyLocal(1f);
        return wafting;
    }

    void Update()
    {
        transform.localPosition += new Vector3(0, m_speed * Time.deltaTime, 0);
    }

    public void DestroyLocal(float time)
    {
        Destroy(gameObject, time);
    }
}
