// Stand-ins for the ad (Tapdaq, MoPub), billing, analytics and leaderboard services. An ad loads when
// asked and is used up when shown; billing answers unpaid, and only a test's own call raises its events.
using System;
using UnityEngine;

public class TapdaqManager : MonoBehaviour
{
	public class MainMenuAd
	{
		public bool inInGame;
	}

	public MainMenuAd mainMenu = new MainMenuAd();
	public bool isAdAvailable = true;
	bool loaded;

	public void showMainMenu()
	{
		loaded = true;
		print("menu ad shown");
	}

	public void HideMainMenuAd()
	{
		print("menu ad hidden");
	}

	public bool getIsMainMenuAdLoaded()
	{
		return loaded;
	}
}

public static class MoPubManager
{
	public enum INTERSTITIAL_STATES { NOT_READY, IS_READY }
	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE;
}

public static class AdManager
{
	public static void LoadMopubVideo()
	{
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.IS_READY;
	}

	public static void ShowMopubVideo()
	{
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NOT_READY;
		Debug.Log("video ad shown");
	}
}

public static class InAppHandler
{
	public static event Action<bool> AdStatusRecieved = delegate { };
	public static event Action<int> CashPurchased = delegate { };

	public static void initialize()
	{
	}

	// Only tests call these two, as the store would after a purchase.
	public static void ReportAdStatus(bool adsRemoved)
	{
		AdStatusRecieved(adsRemoved);
	}

	public static void CompleteCashPurchase(int cash)
	{
		CashPurchased(cash);
	}
}

public class GAManager : SingeltonBase<GAManager>
{
	public void LogDesignEvent(string eventName)
	{
		print("design event: " + eventName);
	}
}

public static class PlayServicesManager
{
	public static void ShowLeaderboard()
	{
		Debug.Log("leaderboard asked for");
	}
}
