// Plain stand-ins for the outside services the game calls: ads (ConsoliAds), in-app billing
// (GSF_InAppController) and analytics (GameAnalytics). They print what was asked. Billing always
// answers unpaid: nothing is bought or restored and no PlayerPrefs key is changed.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public void ShowBanner(int sceneIndex) => Console.WriteLine("[ads] banner asked for, place " + sceneIndex + "; none shown");

    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("[ads] interstitial asked for, place " + sceneIndex + "; none shown");
}

public class GSF_InAppController
{
    public static GSF_InAppController Instance = new GSF_InAppController();

    public void BuyInAppProduct(int productIndex) => Console.WriteLine("[billing] product " + productIndex + ": not bought (unpaid)");

    public void RestorePurchases() => Console.WriteLine("[billing] restore: nothing was bought");
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Console.WriteLine("[analytics] " + progressionStatus + " " + progression01);
    }
}
