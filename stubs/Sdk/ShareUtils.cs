// Stand-in for the native sharing SDK: the screenshot and the share are logged.
using UnityEngine;

public class ShareUtils
{
    public static ShareUtils m_builder = new ShareUtils();

    public void CaptureScreenshot()
    {
        Debug.Log("[share] screenshot captured");
    }

    public void OnShareImage(float delay)
    {
        Debug.Log("[share] image shared " + delay);
    }
}
