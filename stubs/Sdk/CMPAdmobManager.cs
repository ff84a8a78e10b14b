// Stand-in for the AdMob interstitial ads SDK: a requested ad is logged, and shown (logged) once.
using UnityEngine;

public class CMPAdmobManager
{
    public static CMPAdmobManager Instance = new CMPAdmobManager();
    public string AppId = "stand-in-admob-app";
    private string m_requestedAppId;

    public void RequestInterstitialAd(string appId, bool flag)
    {
        m_requestedAppId = appId;
        Debug.Log("[ads] interstitial requested " + appId + " " + flag);
    }

    public void ShowInterstitialAd()
    {
        if (m_requestedAppId == null)
        {
            Debug.Log("[ads] interstitial not requested, nothing shown");
            return;
        }
        Debug.Log("[ads] interstitial shown " + m_requestedAppId);
        m_requestedAppId = null;
    }
}
