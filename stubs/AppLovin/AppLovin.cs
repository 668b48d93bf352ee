// Stand-in for the AppLovin Unity plugin (no network here): a rewarded video loads while the network is reachable; showing it prints one note; events go to the listener object's onAppLovinEventReceived by SendMessage.
using UnityEngine;

public static class AppLovin
{
	static bool initialized, rewardedLoaded;
	static string listener;

	public static void InitializeSdk() => initialized = true;
	public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;

	public static void LoadRewardedInterstitial()
	{
		rewardedLoaded = initialized && Application.internetReachability != NetworkReachability.NotReachable;
		PluginMessage.Send(listener, "onAppLovinEventReceived", rewardedLoaded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
	}

	public static bool IsIncentInterstitialReady() => rewardedLoaded;

	/// No plain interstitial is ever preloaded (nothing calls its preload).
	public static bool IsPreloadedInterstitialVideo() => false;

	/// Shows the loaded rewarded video: watched to the end, reward approved, closed.
	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded) return;
		rewardedLoaded = false;
		UnityHost.Note("AppLovin rewarded video shown");
		PluginMessage.Send(listener, "onAppLovinEventReceived", "REWARDAPPROVEDINFO");
		PluginMessage.Send(listener, "onAppLovinEventReceived", "HIDDENREWARDED");
	}
}
