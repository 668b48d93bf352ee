// Stand-in for the i-mobile SDK Unity plugin (IMobileSdkAdsUnityPlugin, IMobileNativeAdObject; no network here): started spots show with one note and tell the observer object by SendMessage; a native ad request is answered with one ad for that spot while the network is reachable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdAlignPosition { LEFT, CENTER, RIGHT }

	static readonly HashSet<string> registered = new HashSet<string>(), started = new HashSet<string>();
	static string observer;

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) => registered.Add(spotId ?? "");
	public static void registerInline(string publisherId, string mediaId, string spotId) => registered.Add(spotId ?? "");
	public static void addObserver(string gameObjectName) => observer = gameObjectName;

	/// Starts a registered spot: it gets ready to show (observer: imobileSdkAdsSpotDidReady).
	public static void start(string spotId)
	{
		if (!registered.Contains(spotId ?? "") || Offline) return;
		started.Add(spotId ?? "");
		PluginMessage.Send(observer, "imobileSdkAdsSpotDidReady", spotId);
	}

	/// Shows a started spot's ad (observer: imobileSdkAdsSpotDidShow); an unstarted spot shows nothing.
	public static void show(string spotId)
	{
		if (!started.Contains(spotId ?? "") || Offline) return;
		UnityHost.Note($"i-mobile ad shown (spot {spotId})");
		PluginMessage.Send(observer, "imobileSdkAdsSpotDidShow", spotId);
	}

	/// Answers the callback with one native ad for the spot; offline the request is not answered.
	public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> callback, bool option)
	{
		if (Offline) return;
		callback?.Invoke(new[] { new IMobileNativeAdObject(spotId) });
	}

	static bool Offline => Application.internetReachability == NetworkReachability.NotReachable;
}

/// One native ad served for a spot: title, description and a blank image naming the spot.
public class IMobileNativeAdObject
{
	readonly string spotId;
	public string AdTitle { get; }
	public string AdDescription { get; }
	public Texture2D AdImage { get; }

	public IMobileNativeAdObject(string spotId)
	{
		this.spotId = spotId;
		AdTitle = "i-mobile ad " + spotId;
		AdDescription = "i-mobile native ad for spot " + spotId;
		AdImage = new Texture2D(1, 1) { name = "i-mobile ad image " + spotId };
	}

	/// A tap on the object's Button opens the ad (a note: no advertiser page here).
	public void setClickListener(GameObject target)
	{
		target?.GetComponent<Button>()?.onClick.AddListener(() => UnityHost.Note($"i-mobile native ad clicked (spot {spotId})"));
	}
}

/// The plugins' UnitySendMessage: calls a method on the active GameObject of that name.
internal static class PluginMessage
{
	internal static void Send(string objectName, string method, string value)
	{
		UnityHost.AllObjects.FirstOrDefault(g => g.name == objectName && g.activeInHierarchy)?.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}
