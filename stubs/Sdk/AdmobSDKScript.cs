// Stand-in for the ads SDK's installed-app check: the stand-in device has no other app installed.
using UnityEngine;

public class AdmobSDKScript
{
    public static AdmobSDKScript m_builder = new AdmobSDKScript();

    public bool IsInstalled(string package)
    {
        Debug.Log("[ads] installed " + package + ": False");
        return false;
    }
}
