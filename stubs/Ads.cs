// Stand-in for the ad service (no ad code): it prints the ads it is asked to show.
using UnityEngine;

public static class Ads
{
    public static void ShowInterstitial() => Host.Print("Ad: full-screen ad shown");
    public static void ShowBanner() => Host.Print("Ad: banner shown");
}
