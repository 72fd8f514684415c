// Stand-in for the ConsoliAds ad and billing SDK, which cannot be had here: ads play nothing and
// print what they are asked; billing always answers unpaid.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public string productName = "Game";
    public LevelSelectionScript levelSelectionScript;

    public void LogScreen(string screen)
    {
        Debug.Log("Ads: screen " + screen);
    }
}

public static class ConsoliGSSUtills
{
    /// <summary>
    /// Reports the video as watched, as the SDK's callback does.
    /// </summary>
    public static void showRewardedVideo()
    {
        Debug.Log("Ads: rewarded video");
        ConsoliAds.Instance.levelSelectionScript.startWatchVideoLevel();
    }

    public static void showPanelView(int position)
    {
        Debug.Log("Ads: banner " + position);
    }

    public static void hidePanelView()
    {
        Debug.Log("Ads: banner hidden");
    }

    public static void showExitAd()
    {
        Debug.Log("Ads: exit ad");
    }
}

namespace ConsoliDLL
{
    public interface IGSSInAppPurchases
    {
        void PurchaseSuccessful(string id);
        void PurchaseFailed(string id);
    }

    public static class GSSInAppPurchases
    {
        public static void PurchaseItem(string id, IGSSInAppPurchases listener)
        {
            Debug.Log("Billing: " + id + " not paid");
            listener.PurchaseFailed(id);
        }
    }
}
