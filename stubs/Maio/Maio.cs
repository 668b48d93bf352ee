// Stand-in for the maio video ad Unity plugin (no network here): after Start a video can show while the network is reachable; Show prints one note and raises start, finish (not skipped) and close at once.
using System;
using UnityEngine;

public static class Maio
{
	public enum FailReason { }

	public static event Action OnInitialized;
	public static event Action<string, bool> OnChangedCanShow;
	public static event Action<string> OnStartAd;
	public static event Action<string, int, bool, string> OnFinishedAd;
	public static event Action<string> OnClickedAd;
	public static event Action<string> OnClosedAd;
	public static event Action<string, FailReason> OnFailed;

	static string zoneId;
	static bool initialized;

	/// Initializes with the media id (used as the zone id) and reports the video can show.
	public static void Start(string mediaId)
	{
		zoneId = mediaId;
		initialized = true;
		OnInitialized?.Invoke();
		OnChangedCanShow?.Invoke(zoneId, CanShow());
	}

	public static bool CanShow() => initialized && Application.internetReachability != NetworkReachability.NotReachable;

	public static void Show()
	{
		if (!CanShow()) return;
		UnityHost.Note($"maio video ad shown (zone {zoneId})");
		OnStartAd?.Invoke(zoneId);
		OnFinishedAd?.Invoke(zoneId, 0, false, "");
		OnClosedAd?.Invoke(zoneId);
	}
}
