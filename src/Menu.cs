/*
 * Passes the two menu calls on to Ads: interstitial and banner.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public void AdmobIni()
    {
        Ads.ShowInterstitial();
    }

    public void banner()
    {
        Ads.ShowBanner();
    }
}
