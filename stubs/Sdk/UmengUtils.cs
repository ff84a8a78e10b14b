// Stand-in for the Umeng analytics SDK: each event is logged instead of sent.
using UnityEngine;

public class UmengUtils
{
    public static UmengUtils m_builder = new UmengUtils();

    public void SendMessageByID(GAEventType eventType, string value = null)
    {
        Debug.Log(value == null ? "[analytics] " + eventType : "[analytics] " + eventType + " " + value);
    }
}
