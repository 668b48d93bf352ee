/*
 * Tests the title scene by starting it through Host with a prefs file in a temp folder unique to
 * each test instance, which Dispose deletes afterwards. Launch saves the current prefs before
 * restarting when the host already uses this file, so each later launch sees what the earlier run
 * stored, as a real relaunch would. FirstLaunchDone gets past the login bonus dialog and help that
 * a first launch opens, so later launches start straight at the title. Assertions read the Host
 * log (sounds, ads, scene loads), found objects' active state and sprites, GameSaveData, and
 * UnityHost's opened URLs and quit flag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Title scene, run through the example's TITLE builder with a prefs file in a temp folder.</summary>
public class TitleTests : IDisposable
{
	/// <summary>
	/// The Guid gives each instance its own folder; xUnit builds a new instance for every test, so
	/// no test inherits another's saved prefs.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "TitleTests_" + Guid.NewGuid().ToString("N"));
	string Prefs => Path.Combine(dir, "title.prefs");
	/// <summary>
	/// Buttons that scale in from 0 to 1 during the opening; the first-launch test checks all of
	/// them at both ends.
	/// </summary>
	static readonly string[] AnimBtn = { "SingleBtn", "MultiBtn", "EventBtn", "SchoolEditBtn", "RankingBtn", "GachaBtn", "PleasureBtn", "SoundBtn", "HelpBtn" };
	/// <summary>
	/// Every title handler that must do nothing while a dialog layer covers the title;
	/// TitleButtonsDoNothingUnderAnotherLayer clicks each of them.
	/// </summary>
	static readonly string[] GuardedBtn = { "ClickSingleBtn", "ClickMultiBtn", "ClickEventBtn", "ClickSchoolEditBtn", "ClickRankingBtn", "ClickGachaBtn", "ClickPleasureBtn", "ClickSoundBtn", "ClickHelpBtn", "ClickSchoolSeriesBtn" };

	public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

	/// <summary>Starts the title as the app does, with what the earlier run saved.</summary>
	void Launch(string _wait = "wait 0.1") { if (UnityHost.PrefsPath == Prefs) PlayerPrefs.Save(); Host.Start("TITLE", _prefsFile: Prefs); Host.Do(_wait); }
	/// <summary>
	/// Closes the login bonus and help that only a first launch opens, then waits 0.6 s so the
	/// opening finishes before the test's own steps.
	/// </summary>
	void FirstLaunchDone() { Launch(); Host.Do("click RoginBonusDialog(Clone) ClickCloseBtn", "click Scene_Help ClickCloseBtn", "wait 0.6"); }
	/// <summary>
	/// A missing object counts as hidden instead of throwing, and activeInHierarchy makes an object
	/// under a hidden parent count as hidden too.
	/// </summary>
	static bool Shown(string _name) => Host.Find(_name)?.activeInHierarchy == true;
	/// <summary>
	/// Yields null when the sprite has no current frame.
	/// </summary>
	static string Sprite(string _name) => Host.Find(_name).GetComponent<tk2dBaseSprite>().CurrentSprite?.name;
	static string Log(int _from = 0) => Host.Log.ToString().Substring(_from);
	/// <summary>
	/// Splitting on a substring gives one more piece than matches, e.g. "a_x_x" split on "_x" gives
	/// three pieces, so two matches.
	/// </summary>
	static int Count(string _text, string _what) => _text.Split(_what).Length - 1;

	/// <summary>First launch, step by step, then a second launch.</summary>
	[Fact]
	public void FirstLaunchGrantsOnceAndRunsTheOpeningInOrder()
	{
		// At 0.3 s the dialog shows the 100-point bonus already counted in the 1100 total, and
		// every animated button is still at scale 0.
		Launch("wait 0.3");
		Assert.Equal(1100, GameSaveData.GetHavePoint());
		Assert.Equal("100", Host.Find("RoginBonusPoint").GetComponent<TMPro.TextMeshPro>().text);
		Assert.False(Shown("HelpRoot"));
		Assert.Contains("sound: bgm_menu", Log());
		Assert.All(AnimBtn, b => Assert.Equal(0f, Host.Find(b).transform.localScale.x));
		Assert.True(Shown("MiniGameIcon"));
		Assert.False(Shown("GachaIcon"));
		Assert.True(Shown("SchoolSeriesCheck"));

		// The text popup ad must appear between 0.9 s and 1.05 s after launch, along with the
		// bottom banner.
		Host.Do("wait 0.6");
		Assert.DoesNotContain("im_textpopup_id", Log());
		Host.Do("wait 0.15");
		Assert.Contains("i-mobile ad shown (spot im_textpopup_id)", Log());
		Assert.Contains("AdMob banner 320x50 shown at Bottom", Log());

		// Closing the bonus opens help at mode page 0; uniform 28 is not yet given and the title
		// call has not played.
		Host.Do("click RoginBonusDialog(Clone) ClickCloseBtn", "wait 1");
		Assert.Null(Host.Find("RoginBonusDialog(Clone)"));
		Assert.Equal("btn_eraserparty", Sprite("RecommendAppIcon"));
		Assert.Equal("text_recommend_0", Sprite("RecommendAppText"));
		Assert.True(Shown("ModeDescPage0"));
		Assert.Equal(0, GameSaveData.GetUniformHaveNum(28));
		Assert.DoesNotContain("title_call", Log());
		Assert.All(AnimBtn, b => Assert.Equal(1f, Host.Find(b).transform.localScale.x, 2));

		// Uniform 28 is given as help closes; the title call comes 0.2 to 0.35 s later, exactly
		// once, with face sp_01, which reverts within 2.6 s more.
		Host.Do("click Scene_Help ClickCloseBtn");
		Assert.Equal(1, GameSaveData.GetUniformHaveNum(28));
		Host.Do("wait 0.2");
		Assert.DoesNotContain("title_call", Log());
		Host.Do("wait 0.15");
		Assert.Equal(1, Count(Log(), "_title_call"));
		Assert.Contains("_sp_01", Sprite("Face"));
		Host.Do("wait 2.6");
		Assert.DoesNotContain("_sp_", Sprite("Face"));

		// The second launch gives no new points or uniform and no bonus or help; visit 2 hides the
		// school-series check, and the call plays directly.
		Launch("wait 0.5");
		Assert.Equal(1100, GameSaveData.GetHavePoint());
		Assert.Equal(1, GameSaveData.GetUniformHaveNum(28));
		Assert.Null(Host.Find("RoginBonusDialog(Clone)"));
		Assert.False(Shown("HelpRoot"));
		Assert.True(Shown("GachaIcon"));
		Assert.False(Shown("SchoolSeriesCheck"));
		Assert.Contains("_title_call", Log());
	}

	/// <summary>Uniform 28 is not added to a player who owns it, and its chance comes once only.</summary>
	[Fact]
	public void Uniform28OnlyIfNotOwnedAndOnce()
	{
		Launch();
		// The player already owns uniform 28 when help closes, so the count stays 1; after
		// removing it, a relaunch still gives nothing because the one chance is spent.
		GameSaveData.AddUniformHaveNum(28, 1, true);
		Host.Do("click RoginBonusDialog(Clone) ClickCloseBtn", "click Scene_Help ClickCloseBtn");
		Assert.Equal(1, GameSaveData.GetUniformHaveNum(28));
		GameSaveData.AddUniformHaveNum(28, -1, true);
		Launch();
		Assert.Equal(0, GameSaveData.GetUniformHaveNum(28));
	}

	/// <summary>The title call's voice is the shown character's (girl chara00 / boy chara01); both come up.</summary>
	[Fact]
	public void TitleCallVoiceMatchesTheCharacter()
	{
		// Clears the first-launch dialogs so each following launch plays the title call within 0.5
		// s.
		FirstLaunchDone();
		bool girl = false, boy = false;
		// Each seed fixes which character is drawn; seeds are tried until both have appeared, and
		// every launch must log only its own character's call.
		for (int seed = 0; seed < 20 && !(girl && boy); seed++)
		{
			UnityEngine.Random.InitState(seed);
			Launch("wait 0.5");
			bool isGirl = Sprite("Chara").StartsWith("chara00");
			Assert.Contains((isGirl ? "girl" : "boy") + "_title_call", Log());
			Assert.DoesNotContain((isGirl ? "boy" : "girl") + "_title_call", Log());
			girl |= isGirl;
			boy |= !isGirl;
		}
		Assert.True(girl && boy);
	}

	/// <summary>The school-series check mark on visits 1, 6, 11 (pops in, then pulses); the button shakes from 3 s.</summary>
	[Fact]
	public void SchoolSeriesCheckEveryFifthVisitAndButtonShakes()
	{
		// Visits 1, 6 and 11 satisfy visit % 5 == 1; the 0.02 s wait checks the mark in its first
		// frames, so after visit 11 it is still popping in.
		for (int visit = 1; visit <= 11; visit++)
		{
			Launch("wait 0.02");
			Assert.Equal(visit % 5 == 1, Shown("SchoolSeriesCheck"));
		}
		var check = Host.Find("SchoolSeriesCheck").transform;
		// Scale is under 0.3 just after launch, exactly 1 at about 1 s, and above 1 at 2 s as it
		// pulses.
		Assert.True(check.localScale.x < 0.3f);
		Host.Do("wait 1");
		Assert.Equal(1f, check.localScale.x, 2);
		Host.Do("wait 1");
		Assert.True(check.localScale.x > 1.01f);

		// At 2.82 s (0.02 + 1 + 1 + 0.8) the button is still at rest; fifty 0.02 s waits then
		// cover up to 3.82 s.
		var btn = Host.Find("SchoolSeriesBtn").transform;
		Host.Do("wait 0.8");
		Assert.Equal(0f, btn.localEulerAngles.z);
		float max = 0;
		// Min(z, 360 - z) turns the 0-360 euler angle into distance from 0 either way, so 359.2
		// counts as 0.8.
		for (int i = 0; i < 50; i++) { Host.Do("wait 0.02"); float z = btn.localEulerAngles.z; max = Math.Max(max, Math.Min(z, 360 - z)); }
		Assert.True(max > 0.5f);
	}

	/// <summary>The gacha icon shows at 500 points or more.</summary>
	[Theory]
	[InlineData(499, false)]
	[InlineData(500, true)]
	public void GachaIconFromFiveHundredPoints(int _points, bool _shown)
	{
		FirstLaunchDone();
		// Adds the difference so the balance becomes exactly _points, e.g. 1100 plus -601 gives
		// 499.
		GameSaveData.AddHavePoint(_points - GameSaveData.GetHavePoint(), true);
		Launch();
		Assert.Equal(_shown, Shown("GachaIcon"));
	}

	/// <summary>The mini-game icon shows once its span has passed since the saved time.</summary>
	[Theory]
	[InlineData(60, true)]
	[InlineData(-60, false)]
	public void MiniGameIconWhenItsSpanHasPassed(int _secondsPastSpan, bool _shown)
	{
		FirstLaunchDone();
		// The saved time lies span + 60 s in the past (span passed) or span - 60 s (not yet),
		// stored as the DateTime's binary form in a string.
		var saved = DateTime.Now.AddSeconds(-MiniGameManager.PREF_MINIGAME_TIME_SPAN - _secondsPastSpan);
		PlayerPrefs.SetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, saved.ToBinary().ToString());
		Launch();
		Assert.Equal(_shown, Shown("MiniGameIcon"));
	}

	/// <summary>The sound button turns sound off (silent launch, no BGM) and on again (menu BGM and button sound).</summary>
	[Fact]
	public void SoundButtonTogglesSoundAndTheMenuBgm()
	{
		FirstLaunchDone();
		Host.Do("click Scene_Title ClickSoundBtn");
		Assert.False(SingletonCustom<AudioManager>.Instance.IsSound());
		Assert.False(SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
		Assert.True(Shown("SoundOffMark"));

		// Sound off persists through a relaunch: 1.5 s with no sound logged at all.
		Launch("wait 1.5");
		Assert.True(Shown("SoundOffMark"));
		Assert.DoesNotContain("sound:", Log());
		Host.Do("click Scene_Title ClickSoundBtn");
		// Carriage returns are stripped so line endings don't matter; the menu BGM must be logged
		// right before the button sound.
		Assert.Contains("sound: bgm_menu\nsound: se_button_common", Log().Replace("\r", ""));
		Assert.False(Shown("SoundOffMark"));
		Assert.True(SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
	}

	/// <summary>Each scene button saves its choice, plays the button sound, fades for 0.5 s, then loads its scene.</summary>
	[Theory]
	[InlineData("ClickSingleBtn", "INNING_SELECT", GameSaveData.MainGameMode.SINGLE, true)]
	[InlineData("ClickMultiBtn", "INNING_SELECT", GameSaveData.MainGameMode.MULTI, false)]
	[InlineData("ClickEventBtn", "EVENT_SELECT", GameSaveData.MainGameMode.TOURNAMENT, null)]
	[InlineData("ClickSchoolEditBtn", "SCHOOL_EDIT_SELECT", GameSaveData.MainGameMode.SCHOOL_EDIT, null)]
	[InlineData("ClickRankingBtn", "ONLINE_BATTLE", GameSaveData.MainGameMode.TOURNAMENT, null)]
	[InlineData("ClickGachaBtn", "GACHA", GameSaveData.MainGameMode.TOURNAMENT, null)]
	[InlineData("ClickPleasureBtn", "MINI_GAME", GameSaveData.MainGameMode.MINI_GAME, null)]
	[InlineData("ClickDebugTutorial", "TUTORIAL", GameSaveData.MainGameMode.TOURNAMENT, null)]
	public void SceneButtonFadesToItsScene(string _button, string _scene, GameSaveData.MainGameMode _mode, bool? _vsCpu)
	{
		FirstLaunchDone();
		// Non-default presets make each button's writes visible: vs-CPU is set opposite to what
		// Single and Multi write and true for the rest, which must leave it unchanged.
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
		GameSaveData.SetIsVsCpu(_vsCpu != true);
		GameSaveData.SetCpuStrength((GameDataParams.AiStrength)3);
		GameSaveData.SetCpuTacticsType((GameDataParams.AiTacticsType)2);
		int from = Host.Log.ToString().Length;
		// At 0.3 s the touch block is up and the title still exists; by 0.6 s its scene has loaded
		// and the title is gone.
		Host.Do("click Scene_Title " + _button, "wait 0.3");
		Assert.Equal(1, Count(Log(from), "sound: se_button_common"));
		Assert.True(Shown("TouchBlock"));
		Assert.NotNull(Host.Find("Scene_Title"));
		Host.Do("wait 0.3");
		Assert.Contains("LoadScene " + _scene, Log(from));
		Assert.Null(Host.Find("Scene_Title"));
		Assert.Equal(_mode, GameSaveData.GetSelectMainGameMode());
		Assert.Equal(_vsCpu ?? true, GameSaveData.IsVsCpu());
		bool single = _button == "ClickSingleBtn";
		// Only the Single button resets CPU strength to COMMON and tactics to BALANCE; the rest
		// keep the presets.
		Assert.Equal(single ? GameDataParams.AiStrength.COMMON : (GameDataParams.AiStrength)3, GameSaveData.GetCpuStrength());
		Assert.Equal(single ? GameDataParams.AiTacticsType.BALANCE : (GameDataParams.AiTacticsType)2, GameSaveData.GetCpuTacticsType());
		// Only the Ranking button sets this pref to 1.
		Assert.Equal(_button == "ClickRankingBtn" ? 1 : 0, PlayerPrefs.GetInt("DEFINE_OPEN_RANKING"));
	}

	/// <summary>Help shows all pages; school series opens the promo page; each with the button sound.</summary>
	[Fact]
	public void HelpAndSchoolSeriesButtons()
	{
		FirstLaunchDone();
		int from = Host.Log.ToString().Length;
		// Four Next clicks reach PlayDescPage1, where the Next button is hidden.
		Host.Do("click Scene_Title ClickHelpBtn", "click Scene_Help ClickNextBtn", "click Scene_Help ClickNextBtn", "click Scene_Help ClickNextBtn", "click Scene_Help ClickNextBtn");
		Assert.True(Shown("PlayDescPage1"));
		Assert.False(Shown("HelpNextBtn"));
		Host.Do("click Scene_Help ClickCloseBtn", "click Scene_Title ClickSchoolSeriesBtn");
		Assert.False(Shown("HelpRoot"));
		Assert.Equal(new[] { "http://promo.example/Promotional/promo_android" }, UnityHost.OpenedUrls);
		Assert.Equal(6, Count(Log(from), "sound: se_button_common"));
	}

	/// <summary>The recommended app opens its store page, but not while the scene fades in or out.</summary>
	[Fact]
	public void RecommendedAppOpensItsStoreUnlessFading()
	{
		// At 0.2 s the scene is still fading in, so the click opens nothing; at 0.6 s it opens
		// house ad URL 1.
		Launch("wait 0.2");
		Host.Do("click Scene_Title ClickRecommendAppButton");
		Assert.Empty(UnityHost.OpenedUrls);
		Host.Do("wait 0.4", "click Scene_Title ClickRecommendAppButton");
		Assert.Equal(new[] { AdManager.IM_NATIVE_HOUSE_AD_URL[1] }, UnityHost.OpenedUrls);
		// Once Single starts its fade, the click neither opens a URL nor logs anything.
		Host.Do("click RoginBonusDialog(Clone) ClickCloseBtn", "click Scene_Help ClickCloseBtn", "click Scene_Title ClickSingleBtn", "wait 0.1");
		int from = Host.Log.ToString().Length;
		Host.Do("click Scene_Title ClickRecommendAppButton");
		Assert.Single(UnityHost.OpenedUrls);
		Assert.Equal("", Log(from));
	}

	/// <summary>No title button acts while the login bonus, the help or the quit dialog is on top.</summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void TitleButtonsDoNothingUnderAnotherLayer(int _layers)
	{
		// With 0 layers closed the login bonus is on top, with 1 the help, with 2 the quit dialog
		// opened by Escape on the title.
		Launch("wait 0.6");
		if (_layers > 0) Host.Do("click RoginBonusDialog(Clone) ClickCloseBtn");
		if (_layers > 1) Host.Do("click Scene_Help ClickCloseBtn", "key Escape");
		int from = Host.Log.ToString().Length;
		foreach (var b in GuardedBtn) Host.Do("click Scene_Title " + b);
		Host.Do("wait 1");
		Assert.DoesNotContain("se_button_common", Log(from));
		Assert.DoesNotContain("LoadScene", Log(from));
		Assert.Empty(UnityHost.OpenedUrls);
		// Sound stays on and the mode stays NONE; help, when on top, stays on its first page.
		Assert.True(SingletonCustom<AudioManager>.Instance.IsSound());
		Assert.Equal(GameSaveData.MainGameMode.NONE, GameSaveData.GetSelectMainGameMode());
		Assert.Equal(_layers == 1, Shown("HelpRoot"));
		Assert.Equal(_layers == 1 ? "ModeDescPage0" : null, new[] { "ModeDescPage0", "PlayDescPage0" }.FirstOrDefault(Shown));
	}

	/// <summary>The back key closes the top layer; on the title it opens the quit dialog, "no" closes it, "yes" quits.</summary>
	[Fact]
	public void BackKeyClosesLayersThenAsksToQuit()
	{
		Launch("wait 0.6");
		Host.Do("key Escape");
		Assert.Null(Host.Find("RoginBonusDialog(Clone)"));
		Assert.True(Shown("HelpRoot"));
		Host.Do("key Escape");
		Assert.False(Shown("HelpRoot"));
		// Closing help with the back key also gives uniform 28, as the close button does.
		Assert.Equal(1, GameSaveData.GetUniformHaveNum(28));
		Assert.False(Shown("AppQuitDialog"));
		Host.Do("key Escape");
		Assert.True(Shown("AppQuitDialog"));
		Host.Do("click AppQuitDialog ClickNoBtn");
		Assert.False(Shown("AppQuitDialog"));
		Assert.False(UnityHost.QuitCalled);
		Host.Do("click Scene_Title ClickSchoolSeriesBtn");
		Assert.Single(UnityHost.OpenedUrls);
		// The first Escape opens the quit dialog and the second closes it again.
		Host.Do("key Escape", "key Escape");
		Assert.False(Shown("AppQuitDialog"));
		Host.Do("key Escape", "click AppQuitDialog ClickYesBtn");
		Assert.True(UnityHost.QuitCalled);
	}
}
