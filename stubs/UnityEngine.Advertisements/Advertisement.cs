// Stand-in for Unity Ads (UnityEngine.Advertisements; no network here): a placement is ready while the network is reachable; Show prints one note and calls back Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (!IsReady(placementId))
			{
				showOptions?.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			UnityHost.Note($"Unity Ads video shown ({placementId})");
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
