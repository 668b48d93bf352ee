// The match through the example's match scene, then the rules it rests on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NiftyServer;
using TMPro;
using UnityEngine;
using Xunit;
using M = MainGameManager;

public class MatchTests
{
	static M Game => Host.Get<M>();
	static M.GameState State => Game.GetGameState();
	static bool On(string _name) => Host.Find(_name)?.activeInHierarchy == true;
	static string Text(string _name) => Host.Find(_name).GetComponent<TMP_Text>().text;
	static GameObject Bat => Host.Find("BatAnchor").transform.GetChild(0).gameObject;

	/// <summary>A match in that mode, past the play help, at its first pitch (4 s).</summary>
	static void Play(string _mode, int _innings = 3)
	{
		Host.Start("MAIN_GAME", _mode, _innings);
		PlayerPrefs.SetInt("PREF_FIRST_HELP", 1);
		Host.Do("wait 4.1");
	}

	/// <summary>A half inning ends as the game ends it: the offence's runs, 3 outs, "OUT", the hit effect state for 2 s.</summary>
	static void EndHalf(int _runs = 0)
	{
		if(_runs > 0) Host.Do($"click ScoreManager AddScore {Game.GetNowOffencePlayerNo()} {_runs}");
		Host.Do("click BallCountManager AddOutCount 3", "click MainTextUI ShowTextEffect OUT", "click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 2.05");
	}

	/// <summary>Half innings with these runs ("1,0*3" = 1,0,0,0), each interim report waited out, until the game ends.</summary>
	static void Halves(string _runs)
	{
		foreach(var r in _runs.Split(',').SelectMany(h => Enumerable.Repeat(h.Split('*')[0], h.Contains('*') ? int.Parse(h.Split('*')[1]) : 1))) {
			if(State == M.GameState.RESULT) return;
			EndHalf(int.Parse(r));
			if(State == M.GameState.INTERIM_REPORT) Host.Do("wait 5.3");
		}
	}

	/// <summary>A NETWORK match ended offline, 2.6 s on.</summary>
	static void FailOnline()
	{
		Play("NETWORK");
		Halves("1");
		Host.Do("net off");
		EndHalf();
		Host.Do("wait 2.6");
	}

	static void HomeHit() => Host.Do("click ScoreManager AddScore 1 1", "click MainTextUI ShowTextEffect ONE_BASE_HIT", "click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 2.05");

	static void Near(Vector3 _expected, Vector3 _actual) => Assert.True(Vector3.Distance(_expected, _actual) < 0.001f, $"{_expected} != {_actual}");

	/// <summary>SINGLE: the play help first, then "PLAY BALL", bat and ball at 1.5 s, pitching at 4 s; the next match starts straight away.</summary>
	[Fact]
	public void SingleShowsThePlayHelpOnlyOnTheFirstMatch()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "match-tests.prefs");
		File.Delete(prefs);
		Host.Start("MAIN_GAME", "SINGLE", 3, prefs);
		Host.Do("wait 1");
		Assert.Equal(M.GameState.FIRST_HELP, State);
		Assert.True(On("PlayDescPage0"));
		Host.Do("click Scene_Help ClickCloseBtn", "wait 1.45");
		Assert.False(On("Ball") || Host.Find("BatAnchor").transform.childCount > 0);
		Host.Do("wait 0.1");
		Assert.True(On("Ball"));
		Assert.Equal("1P 1番 選手1", Text("BatterName"));
		Host.Do("wait 0.5");
		Assert.True(On("Text_PLAY_BALL(Clone)"));
		Assert.Equal(M.CameraType.SINGLE_BATTER, Game.GetCameraType());
		Host.Do("wait 2");
		Assert.Equal(M.GameState.BALL_PITCH, State);
		Assert.False(On("Chair"));
		PlayerPrefs.Save();
		Host.Start("MAIN_GAME", "SINGLE", 3, prefs);
		Host.Do("wait 0.1");
		File.Delete(prefs);
		Assert.Equal(M.GameState.START, State);
		Assert.False(On("HelpRoot"));
	}

	/// <summary>SINGLE, first time on defence: the play help over the pitcher's start.</summary>
	[Fact]
	public void FirstPlayHelpOnDefenceShowsThePitcherStart()
	{
		Host.Start("MAIN_GAME", "SINGLE");
		GameSaveData.SetFirstPlayerFirstAttack(false);
		Host.Do("wait 0.1");
		Assert.Equal(M.GameState.FIRST_HELP, State);
		Assert.Equal(M.CameraType.PITCHER_START, Game.GetCameraType());
	}

	/// <summary>MULTI, NETWORK, TOURNAMENT: no help, stage, the defence's uniform on the fielders, the mode's camera, first pitch at 4 s.</summary>
	[Theory]
	[InlineData("MULTI", M.CameraType.MULTI_PLAYER0_BATTER)]
	[InlineData("NETWORK", M.CameraType.SINGLE_BATTER)]
	[InlineData("TOURNAMENT", M.CameraType.SINGLE_BATTER)]
	public void OtherModesStartWithTheirCamera(string _mode, M.CameraType _camera)
	{
		Host.Start("MAIN_GAME", _mode);
		Host.Do("wait 0.1");
		Assert.Equal(M.GameState.START, State);
		Assert.False(On("HelpRoot"));
		Assert.Equal(_camera, Game.GetCameraType());
		Assert.Equal(1, Host.Find("StageManager").transform.childCount);
		Assert.Equal("uniform_1", Host.Find("Fielder0").GetComponent<Renderer>().material.name);
		Assert.Equal("1回表", Text("Inning"));
		Host.Do("wait 4");
		Assert.Equal(M.GameState.BALL_PITCH, State);
		Assert.True(On("Ball"));
	}

	/// <summary>NETWORK: a one-inning match; player 0 attacks on the very first play, later the side is drawn.</summary>
	[Fact]
	public void NetworkFirstAttackIsPlayerZeroOnlyOnTheFirstPlay()
	{
		var seen = new HashSet<M.TurnType>();
		for(int seed = 0; seed < 6; seed++) {
			Host.Start("MAIN_GAME", "NETWORK");
			if(seed > 0) PlayerPrefs.SetInt(TurnOrderRouletteManager.FIRST_PLAY, 1);
			Random.InitState(seed);
			Host.Do("wait 0.1");
			Assert.Equal(1, GameSaveData.GetSelectInningNum());
			Assert.Equal(GameSaveData.IsFirstPlayerFirstAttack(), Game.GetPlayerTurn(0) == M.TurnType.OFFENSE);
			if(seed == 0) Assert.Equal(M.TurnType.OFFENSE, Game.GetPlayerTurn(0));
			else seen.Add(Game.GetPlayerTurn(0));
			Assert.Equal(1, PlayerPrefs.GetInt(TurnOrderRouletteManager.FIRST_PLAY));
		}
		Assert.Equal(2, seen.Count);
	}

	/// <summary>Each change: the interim report 2.2 s later for 3 s, then the other side's batter; the 6th half: GAME SET, result panel 2.5 s later.</summary>
	[Fact]
	public void WholeMatchGoesThroughInterimReportsToTheResult()
	{
		Play("MULTI");
		for(int half = 1; half <= 5; half++) {
			EndHalf(half == 1 ? 1 : 0);
			Assert.Equal(M.GameState.INTERIM_REPORT, State);
			Assert.Equal(half / 2 + 1, Game.GetInningNum());
			Assert.Equal(half % 2 == 1 ? M.InningType.BOTTOM : M.InningType.TOP, Game.GetNowInningType());
			Host.Do("wait 2.1");
			Assert.False(On("InterimReport"));
			Host.Do("wait 0.1");
			Assert.True(On("InterimReport") && Game.IsShowInterimReport());
			Host.Do("wait 2.9");
			Assert.True(On("InterimReport"));
			Host.Do("wait 0.15");
			Assert.False(On("InterimReport") || Game.IsShowInterimReport());
			Assert.Equal(M.GameState.BALL_PITCH, State);
			Assert.Equal($"{(half % 2 == 1 ? 2 : 1)}P {half / 2 + 1}番 選手{half / 2 + 1}", Text("BatterName"));
		}
		Assert.Equal("1", Text("Top1"));
		EndHalf();
		Assert.Equal(M.GameState.RESULT, State);
		Assert.True(On("Text_GAME_SET(Clone)"));
		Host.Do("wait 2.4");
		Assert.False(On("ResultPanel"));
		Host.Do("wait 0.2");
		Assert.True(On("ResultPanel"));
		Assert.Equal("1Pの勝ち", Text("ResultText"));
	}

	/// <summary>Walk-off: home ahead after the top of the last inning ends it; a last-inning hit taking the lead ends it at once (teammates run, GAME SET 3 s later); earlier, not.</summary>
	[Fact]
	public void WalkOffEndsTheMatchOnlyInTheLastInning()
	{
		Play("MULTI", 1);
		Host.Do("click ScoreManager AddScore 1 1");
		EndHalf();
		Assert.Equal(M.GameState.RESULT, State);
		Assert.True(Game.IsXwin());

		Play("MULTI", 3);
		Halves("0");
		HomeHit();
		Assert.Equal(M.GameState.BALL_PITCH, State);
		Assert.Equal("2P 2番 選手2", Text("BatterName"));

		Play("MULTI", 1);
		Halves("0");
		var bat = Bat;
		HomeHit();
		Assert.Equal(M.GameState.RESULT, State);
		Assert.Same(bat, Bat);
		Assert.True(On("WalkOffTeammate0"));
		Host.Do("wait 2.9");
		Assert.False(On("Text_GAME_SET(Clone)"));
		Host.Do("wait 0.2");
		Assert.True(On("Text_GAME_SET(Clone)"));
		Host.Do("wait 2.5");
		Assert.True(On("ResultPanel"));
	}

	/// <summary>Called game: 10 runs ahead before the last inning (9 innings: either side); not 9 runs, nor in the last inning.</summary>
	[Theory]
	[InlineData(3, "10,0", true)]
	[InlineData(5, "10,0", true)]
	[InlineData(9, "0,10,0", true)]
	[InlineData(9, "9,0", false)]
	[InlineData(3, "0,0,10,0", false)]
	public void CalledGameAtTenRuns(int _innings, string _runs, bool _called)
	{
		Play("MULTI", _innings);
		Halves(_runs);
		Assert.Equal(_called ? M.GameState.RESULT : M.GameState.BALL_PITCH, State);
		Assert.Equal(_called, Game.IsCalledGame());
	}

	/// <summary>Tournament (3 innings, up to the 6th) and 9 innings (up to the 12th): a tie goes on; a lead after an extra inning ends it.</summary>
	[Theory]
	[InlineData("TOURNAMENT", 3, "1,0*5", 4, true)]
	[InlineData("TOURNAMENT", 3, "0*6", 4, false)]
	[InlineData("TOURNAMENT", 3, "0*6,1", 4, false)]
	[InlineData("TOURNAMENT", 3, "0*6,1,0", 5, true)]
	[InlineData("TOURNAMENT", 3, "0*12", 7, true)]
	[InlineData("MULTI", 9, "0*18", 10, false)]
	[InlineData("MULTI", 9, "0*18,1", 10, false)]
	[InlineData("MULTI", 9, "0*18,1,0", 11, true)]
	[InlineData("MULTI", 9, "0*24", 13, true)]
	public void ExtraInningsUpToTheLimit(string _mode, int _innings, string _runs, int _inning, bool _ended)
	{
		Play(_mode, _innings);
		Halves(_runs);
		Assert.Equal(_inning, Game.GetInningNum());
		Assert.Equal(_ended ? M.GameState.RESULT : M.GameState.BALL_PITCH, State);
	}

	/// <summary>NETWORK: the result from player 0's side goes to the ranking server, then the result panel.</summary>
	[Theory]
	[InlineData(2, 1, "WIN")]
	[InlineData(0, 1, "LOSE")]
	[InlineData(1, 1, "DRAW")]
	public void OnlineResultIsSentToTheRankingServer(int _p0, int _p1, string _result)
	{
		RankingServer.Results.Clear();
		Play("NETWORK");
		Host.Do("click ScoreManager AddRecord 0 HOMERUN");
		Halves(_p0 + "," + _p1);
		Host.Do("wait 2.6");
		var record = Assert.Single(RankingServer.Results);
		Assert.Equal(_result, record.Result);
		Assert.Equal(1, record.HomerunNum);
		Assert.True(On("ResultPanel"));
		Assert.False(On("OnlineResultBack"));
	}

	/// <summary>NETWORK offline: タイトル / リトライ; a retry fails again offline, succeeds online; タイトル loads the title.</summary>
	[Fact]
	public void OnlineFailureOffersTitleOrRetry()
	{
		RankingServer.Results.Clear();
		FailOnline();
		Assert.True(On("DialogRoot") && On("OnlineResultBack"));
		Assert.Equal("タイトル", Text("DialogBtn0Text"));
		Assert.Equal("リトライ", Text("DialogBtn1Text"));
		Assert.False(On("ResultPanel"));
		Host.Do("click DM ClickButton 1", "wait 0.1");
		Assert.True(On("DialogRoot"));
		Assert.Empty(RankingServer.Results);
		Host.Do("net on", "click DM ClickButton 1", "wait 0.1");
		Assert.Single(RankingServer.Results);
		Assert.True(On("ResultPanel"));
		Assert.False(On("DialogRoot") || On("OnlineResultBack"));

		FailOnline();
		Host.Do("click DM ClickButton 0", "wait 0.6");
		Assert.NotNull(Host.Get<Scene_Title>());
		Assert.Null(Host.Get<M>());
	}

	/// <summary>2 s after a homerun, the next batter with his bat, the homerun UI back, teammates hidden, audience calm, the next pitch.</summary>
	[Fact]
	public void HomerunEffectEndsWithTheNextBatter()
	{
		Play("MULTI");
		PlayerPrefs.SetInt("PREF_SCHOOL_BAT_NO_0_1", 2);
		Host.Do("click ScoreManager AddScore 0 1", "click LayoutManager SetActiveWhenHomerunUI false", "click HomerunTeammateChara ShowChara false",
			"click AudienceManager ChangePeopleAnim EXCITE", "click MainTextUI ShowTextEffect HOMERUN", "click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 1.9");
		Assert.Equal(1, Game.GetBattingOrder());
		Assert.False(On("ScoreBoard"));
		Assert.True(On("HomerunTeammate0"));
		Host.Do("wait 0.2");
		Assert.Equal(M.GameState.BALL_PITCH, State);
		Assert.Equal("1P 2番 選手2", Text("BatterName"));
		Assert.Equal("Bat2(Clone)", Bat.name);
		Assert.True(On("ScoreBoard") && On("CountBoard"));
		Assert.False(On("HomerunTeammate0") || On("AddScore") || On("Text_HOMERUN(Clone)"));
		Host.Do("wait 0.2");
		Assert.Equal(0f, Host.Find("People0").transform.localPosition.y);
	}

	/// <summary>A 4th ball or 3rd strike waits; a 3rd ball goes on to the next pitch, same batter.</summary>
	[Theory]
	[InlineData(MainTextUI.TextType.BALL, 4, 0, true)]
	[InlineData(MainTextUI.TextType.STRIKE, 0, 3, true)]
	[InlineData(MainTextUI.TextType.BALL, 3, 0, false)]
	public void FourthBallAndThirdStrikeWait(MainTextUI.TextType _text, int _balls, int _strikes, bool _waits)
	{
		Play("MULTI");
		Host.Do($"click BallCountManager SetBallStrikeCount {_balls} {_strikes}", $"click MainTextUI ShowTextEffect {_text}", "click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 5");
		Assert.Equal(_waits ? M.GameState.HIT_EFFECT_SHOW : M.GameState.BALL_PITCH, State);
		Assert.Equal(1, Game.GetBattingOrder());
	}

	/// <summary>The camera rig moves and turns to each type, its field of view tweened to the stage's or 60.</summary>
	[Theory]
	[InlineData(M.CameraType.BATTER_START, 18f, 0f, 90f, 0f, 50f)]
	[InlineData(M.CameraType.SINGLE_PITCHER, 8.359985f, -0.258f, 36.91f, 180f, 60f)]
	[InlineData(M.CameraType.BATTER_BALL_HIT, 13.2f, -2.9f, 70.688f, 0f, 60f)]
	[InlineData(M.CameraType.PITCHER_INTERVAL, 15.75f, 0.09f, 90f, 180f, 60f)]
	public void CameraMovesToEachType(M.CameraType _type, float _y, float _z, float _pitch, float _yaw, float _fov)
	{
		Host.Start("MAIN_GAME", "MULTI");
		PlayerPrefs.SetInt("DEBUG_SELECT_STAGE", 0);
		Host.Do("wait 5", $"click MainGameManager MoveCamera {_type} 0 1");
		var rig = Host.Find("CameraRoot").transform;
		var camera = Host.Find("Main Camera").GetComponent<Camera>();
		Assert.Equal(50f, camera.fieldOfView, 2);
		Host.Do("wait 0.5");
		Assert.InRange(rig.localPosition.y, Mathf.Min(9.97f, _y + 0.01f), Mathf.Max(9.95f, _y - 0.01f));
		Host.Do("wait 0.6");
		Near(new Vector3(0f, _y, _z), rig.localPosition);
		Near(Quaternion.Euler(_pitch, _yaw, 0f) * Vector3.forward, rig.localRotation * Vector3.forward);
		Assert.Equal(_fov, camera.fieldOfView, 2);
	}

	/// <summary>Each out or hit moves the offence's order on, 9th to 1st; the other side keeps its own.</summary>
	[Fact]
	public void BattingOrderWrapsAfterNinePerSide()
	{
		Play("MULTI");
		for(int i = 0; i < 8; i++) {
			Host.Do("click MainTextUI ShowTextEffect ONE_BASE_HIT", "click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 2.05");
		}
		Assert.Equal("1P 9番 選手9", Text("BatterName"));
		Halves("0");
		Assert.Equal("2P 1番 選手1", Text("BatterName"));
		Halves("0");
		Assert.Equal(1, Game.GetBattingOrder());
		Assert.Equal("1P 1番 選手1", Text("BatterName"));
	}

	/// <summary>Debug change: 3 outs and "OUT"; stage dialog open/closed; a stage choice is kept and the match reloads on it.</summary>
	[Fact]
	public void DebugChangeTurnAndStageSelect()
	{
		Play("MULTI");
		Host.Do("click MainGameManager DebugChangeTurn");
		Assert.Equal(3, Host.Get<BallCountManager>().GetOutCount());
		Assert.True(On("Text_OUT(Clone)"));
		Host.Do("click MainGameManager SetGameState HIT_EFFECT_SHOW", "wait 2.05");
		Assert.Equal(M.GameState.INTERIM_REPORT, State);
		Host.Do("click MainGameManager DebugChangeStage");
		Assert.True(On("DebugStageDialog"));
		Host.Do("click MainGameManager DebugCloseStageSelect");
		Assert.False(On("DebugStageDialog"));
		var old = Game;
		foreach(int stage in new[] { 2, 0 }) {
			Host.Do($"click MainGameManager DebugStageSelect {stage}", "wait 0.6");
			Assert.Equal(stage, PlayerPrefs.GetInt("DEBUG_SELECT_STAGE"));
			Assert.NotSame(old, Game);
			Assert.NotNull(Host.Find($"Stage{stage}(Clone)"));
			Assert.Equal(M.GameState.START, State);
			old = Game;
			Host.Do("wait 1");
		}
	}
}
