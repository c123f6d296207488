// Stand-in for the game's ad service (banners, interstitials, rewarded videos): it shows no
// advert and prints each call it gets.
using System;
using System.Runtime.CompilerServices;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    public void ShowBannerAtTop() => Print();
    public void HideBanner() => Print();
    public void ShowInterstitial() => Print();
    public void ShowUnityAdmobApplovin() => Print();
    public void Rewardedvideo() => Print();

    static void Print([CallerMemberName] string call = null) => Console.WriteLine("AdsManager." + call);
}
