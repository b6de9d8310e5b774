// Plain stand-in of the ad service: it prints what it was asked to show and shows nothing.
using System;

public static class ChartBoostAndroid
{
    public static void showInterstitial(string location) { Console.WriteLine("ad: interstitial"); }
    public static void cacheMoreApps() { Console.WriteLine("ad: cache more apps"); }
    public static void showMoreApps() { Console.WriteLine("ad: more apps"); }
}
