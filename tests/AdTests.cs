using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
	const string BANNER = "AdMob banner 320x50 shown", POPUP = "i-mobile ad shown (spot im_textpopup_id)", INTERSTITIAL = "AdMob interstitial shown";

	/// <summary>The scene's first frame run (the ad manager's Start); the ad manager.</summary>
	static AdManager FirstFrame()
	{
		UnityHost.Step();
		return AdManager.Instance;
	}

	static int Count(string _note) => Regex.Matches(Host.Log.ToString(), Regex.Escape(_note)).Count;
	static T Private<T>(string _name) => Host.Field<T>(AdManager.Instance, _name);
	static void Net(bool _on) => Host.Do(_on ? "net on" : "net off");

	/// <summary>The ads on the title as a player meets them: banner off/on, i-mobile positions leave the AdMob banner alone, the quit dialog's house ad opens its store page.</summary>
	[Fact]
	public void TitleShowsAdsAndTheQuitDialogWithAHouseAd()
	{
		Host.Start("TITLE");
		Host.Do("wait 2", "click RoginBonusDialog(Clone) ClickCloseBtn", "click Scene_Help ClickCloseBtn", "wait 1");
		var ad = AdManager.Instance;
		ad.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		ad.ShowBanner(AdManager.BANNER_POS.TOP, false);
		ad.ShowBanner(AdManager.BANNER_POS.MIDDLE, true);
		Assert.Equal(1, Count(BANNER));
		ad.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
		ad.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		Assert.Equal(2, Count(BANNER));

		Host.Do("key Escape", "wait 0.1");
		int houseAd = int.Parse(Host.Find("HouseAd").GetComponent<RawImage>().texture.name.Replace("house_ad_", ""));
		Host.Do("click AppQuitDialog ClickHouseAd");
		Assert.Equal(new[] { AdManager.IM_NATIVE_HOUSE_AD_URL[houseAd] }, UnityHost.OpenedUrls);
	}

	/// <summary>Offline as the scene started: no network ad at all, even when the network comes back; the house ads still work.</summary>
	[Fact]
	public void OfflineAtSceneStartShowsNoAdAtAll()
	{
		Host.Start("TITLE", _online: false);
		var ad = FirstFrame();
		Host.Do("wait 2", "net on");
		ad.ShowFullScreen(0);
		ad.ShowInterstitial(0);
		ad.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		ad.RequestNativeAd(0);
		bool called = false;
		ad.PlayVideoAds(_ok => called = true, true);
		Tapjoy.BalanceForTest = 50;
		ad.GetRewardPoint(_p => called = true);
		ad.ShowTapjoyOfferWall();
		Assert.False(called || ad.IsAdActive() || ad.IsLoadNativeAd(0) || ad.IsCanPlayVideoAds(true));
		Assert.DoesNotContain("shown", Host.Log.ToString());
		Assert.True(ad.ShowAppQuitDialog());
		Assert.NotNull(Host.Find("HouseAd").GetComponent<RawImage>().texture);
	}

	/// <summary>The first full-screen call shows the text pop-up; then the AdMob interstitial shows on every 6th call, the count kept in PlayerPrefs.</summary>
	[Fact]
	public void FullScreenShowsThePopUpThenEverySixthInterstitial()
	{
		Host.Start("MAIN_GAME");
		var ad = FirstFrame();
		ad.ShowFullScreen(0);
		Assert.Equal(1, Count(POPUP));
		for (int round = 1; round <= 2; round++)
		{
			for (int i = 1; i <= 5; i++)
			{
				ad.ShowFullScreen(0);
				Assert.Equal(i, PlayerPrefs.GetInt("DEFINE_SKIP_AD"));
			}
			Assert.Equal(round - 1, Count(INTERSTITIAL));
			ad.ShowFullScreen(0);
			Assert.Equal(round, Count(INTERSTITIAL));
			Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_SKIP_AD"));
		}
		Assert.Equal(1, Count(POPUP));

		// a count saved by an earlier launch: the interstitial comes right after the pop-up
		Host.Start("MAIN_GAME");
		ad = FirstFrame();
		PlayerPrefs.SetInt("DEFINE_SKIP_AD", 5);
		ad.ShowInterstitial(1);
		ad.ShowInterstitial(0); // after the pop-up: the i-mobile interstitial spot (never registered), not AdMob's count
		Assert.Equal(5, PlayerPrefs.GetInt("DEFINE_SKIP_AD"));
		Assert.Equal(0, Count(INTERSTITIAL));
		ad.ShowFullScreen(0);
		Assert.Equal(1, Count(POPUP));
		Assert.Equal(1, Count(INTERSTITIAL));
	}

	/// <summary>Native ad with the rectangle loaded: the rectangle shows instead of the panel, the banner is hidden and shown again after (not in a MULTI match for the bottom one).</summary>
	[Theory]
	[InlineData("SINGLE", 3)]
	[InlineData("MULTI", 2)]
	public void NativeAdUsesTheLoadedRectangleAndHidesTheBanner(string _mode, int _bannerShows)
	{
		Host.Start("MAIN_GAME", _mode: _mode);
		var ad = FirstFrame();
		ad.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		ad.ShowNativeAd(0);
		Assert.True(ad.IsShowAdMobRectangle(AdPosition.Top));
		Assert.True(ad.IsShowNativeAd(0));
		Assert.False(Host.Find("NativeAdContent0").activeSelf);
		ad.ShowNativeAd(0, false);
		Assert.False(ad.IsShowAdMobRectangle(AdPosition.Top) || ad.IsShowNativeAd(0));
		Assert.Equal(2, Count(BANNER));

		ad.ShowNativeAd(2);
		Assert.True(ad.IsShowAdMobRectangle(AdPosition.Bottom));
		Assert.False(ad.IsShowNativeAd(2));
		Assert.Equal(1, Count("AdMob banner 300x250 shown at Bottom"));
		ad.ShowNativeAd(2, false);
		Assert.False(ad.IsShowAdMobRectangle(AdPosition.Bottom));
		Assert.Equal(_bannerShows, Count(BANNER));
	}

	/// <summary>No rectangle, nothing loaded: a house ad fills the panel (texture, title, description, store URL); layout 2 puts the title into the description.</summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void NativeAdFallsBackToAHouseAd(int _no)
	{
		Host.Start("TITLE", _online: false);
		var ad = FirstFrame();
		UnityEngine.Random.InitState(_no);
		ad.ShowNativeAd(_no);
		Assert.True(ad.IsShowNativeAd(_no));
		Assert.True(Host.Find("NativeAdContent" + _no).activeSelf);
		int houseAd = int.Parse(Host.Find("NativeAdImage" + _no).GetComponent<RawImage>().texture.name.Replace("house_ad_", ""));
		string title = Private<string[,]>("IM_NATIVE_HOUSE_AD_TITLE")[houseAd, 1], desc = Private<string[,]>("IM_NATIVE_HOUSE_AD_DESC")[houseAd, 1];
		Assert.Equal(_no == 2 ? "" : title, Host.Find("NativeAdTitle" + _no).GetComponent<Text>().text);
		Assert.EndsWith(desc, Host.Find("NativeAdDescription" + _no).GetComponent<Text>().text);
		Assert.Equal(_no == 2, Host.Find("NativeAdDescription" + _no).GetComponent<Text>().text.Contains(title));
		Host.Do("click NativeAd" + _no + " ClickAd");
		Assert.Equal(new[] { AdManager.IM_NATIVE_HOUSE_AD_URL[houseAd] }, UnityHost.OpenedUrls);
		ad.ShowNativeAd(_no, false);
		Assert.False(ad.IsShowNativeAd(_no));
	}

	/// <summary>The rectangle failed to load: RequestNativeAd fills the panel from the i-mobile ad (once), and ShowNativeAd shows that loaded ad, not a house ad.</summary>
	[Fact]
	public void NativeAdShowsTheLoadedI_MobileAdWhenNoRectangle()
	{
		Host.Start("TITLE");
		Net(false);
		UnityHost.Step();
		Net(true);
		var ad = AdManager.Instance;
		Assert.False(ad.IsLoadedAdMobRectangle(AdPosition.Top) || ad.IsLoadNativeAd(0) || ad.IsLoadNativeAd(1));
		ad.RequestNativeAd(0);
		ad.RequestNativeAd(1);
		Assert.True(ad.IsLoadNativeAd(0) && ad.IsLoadNativeAd(1) && !ad.IsLoadNativeAd(2));
		Assert.Equal("i-mobile ad im_ …", Host.Find("NativeAdTitle0").GetComponent<Text>().text);
		Assert.Equal("i-mobile native ad for spot im_native_id_1", Host.Find("NativeAdDescription1").GetComponent<Text>().text);
		UnityEngine.SceneManagement.SceneManager.LoadScene("TITLE"); // the manager and its filled panels stay
		Assert.Same(ad, AdManager.Instance);
		ad.ShowNativeAd(1);
		Assert.True(ad.IsShowNativeAd(1));
		Assert.Equal("i-mobile ad image im_native_id_1", Host.Find("NativeAdImage1").GetComponent<RawImage>().texture.name);
		ad.ShowNativeAd(0);
		Assert.Equal("i-mobile ad image im_native_id_0", Host.Find("NativeAdImage0").GetComponent<RawImage>().texture.name);
		Host.Find("NativeAdButton0").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(1, Count("i-mobile native ad clicked (spot im_native_id_0)"));
		Assert.Empty(UnityHost.OpenedUrls);
	}

	/// <summary>Rewarded video: plays on the first ready network and calls back; a second one waits 60 s unless limitless.</summary>
	[Fact]
	public void VideoPlaysOnTheFirstReadyNetworkThenWaitsAMinute()
	{
		Host.Start("MAIN_GAME");
		var ad = FirstFrame();
		var results = new List<bool>();
		Assert.True(ad.IsCanPlayVideoAds());
		ad.PlayVideoAds(results.Add);
		Assert.Equal(new[] { true }, results);
		Assert.Equal(1, Count("maio video ad shown"));
		Assert.False(ad.IsCanPlayVideoAds());
		Assert.True(ad.IsCanPlayVideoAds(true));
		ad.PlayVideoAds(results.Add);
		Assert.Single(results);

		PlayerPrefs.SetString("MOVIE_AD_SAVE_TIME", DateTime.Now.AddSeconds(-59).ToBinary().ToString());
		Assert.False(ad.IsCanPlayVideoAds());
		PlayerPrefs.SetString("MOVIE_AD_SAVE_TIME", DateTime.Now.AddSeconds(-61).ToBinary().ToString());
		Assert.True(ad.IsCanPlayVideoAds());

		Net(false); // maio can't show now: AppLovin's preloaded video is next
		ad.PlayVideoAds(results.Add, true);
		Assert.Equal(1, Count("AppLovin rewarded video shown"));
		Assert.Equal(new[] { true, true }, results);
		ad.PlayVideoAds(results.Add, true);
		Assert.False(ad.IsCanPlayVideoAds(true));
		Assert.Equal(2, results.Count);
		Assert.Equal(1, Count("maio video ad shown"));
	}

	/// <summary>Tapjoy: the offer wall shows when ready; the first balance ever seen is only spent, a later one goes to the caller, shows as "+N" and is spent.</summary>
	[Fact]
	public void TapjoyOfferWallAndRewardPoints()
	{
		Host.Start("MAIN_GAME");
		var ad = FirstFrame();
		ad.ShowTapjoyOfferWall();
		ad.ShowTapjoyOfferWall();
		Assert.Equal(2, Count("Tapjoy placement shown (OfferWall)"));

		var got = new List<int>();
		ad.GetRewardPoint(got.Add);
		Assert.Equal(0, PlayerPrefs.GetInt("PREF_TAPJOY_POINT_IGNORE"));
		Tapjoy.BalanceForTest = 300;
		ad.GetRewardPoint(got.Add);
		Assert.Empty(got);
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_TAPJOY_POINT_IGNORE"));
		Assert.Equal(0, Tapjoy.BalanceForTest);

		int have = GameSaveData.GetHavePoint();
		Tapjoy.BalanceForTest = 50;
		ad.GetRewardPoint(got.Add);
		Assert.Equal(new[] { 50 }, got);
		Assert.Equal(0, Tapjoy.BalanceForTest);
		Assert.Equal(have, GameSaveData.GetHavePoint());
		Host.Do("wait 0.1");
		Assert.True(Host.Find("PointGetRoot").activeSelf);
		Assert.Equal("+50", Host.Find("PointGetText").GetComponent<TMPro.TextMeshPro>().text);
		Host.Do("wait 2.5");
		Assert.False(Host.Find("PointGetRoot").activeSelf);
		ad.GetRewardPoint(got.Add);
		Assert.Single(got);
	}
}
