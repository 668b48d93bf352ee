using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match scene's pieces (roulette, interim report, teammates, homerun text).</summary>
public class PiecesTests
{
	static MainGameManager Game => Host.Get<MainGameManager>();

	/// <summary>The match started (play help closed, PLAY BALL over); matches played before this one.</summary>
	static void StartMatch(string _mode = "SINGLE", int _innings = 3, int _matchCnt = 3)
	{
		Host.Start("MAIN_GAME", _mode, _innings);
		// The count is set after the scene starts and before any roulette, which reads it to pick
		// its table.
		PlayerPrefs.SetInt("PREF_MATCH_CNT", _matchCnt);
		// After the help dialog is closed, the remaining 5 s cover the PLAY BALL display.
		Host.Do("wait 1", "click Scene_Help ClickCloseBtn", "wait 5");
	}

	/// <summary>The half inning ends (3 outs), the interim report passes, play resumes.</summary>
	static void NextHalf() => Host.Do("click BallCountManager AddOutCount 3", "click MainGameManager ChangePlayerTurn", "wait 6");

	static void Runners(int _num)
	{
		// Bases 1 to _num get runners 0 to _num-1. 1.1 s lets them reach their bases.
		for (int i = 1; i <= _num; i++) Host.Get<RunnerManager>().SetOnBaseRunner(i, i - 1);
		Host.Do("wait 1.1");
	}

	static HitCheckRouletteManager Roulette(int _matchCnt, int _runners, int _outs, bool _player, System.Action<int> _callback = null)
	{
		StartMatch("SINGLE", 3, _matchCnt);
		Runners(_runners);
		Host.Get<BallCountManager>().AddOutCount(_outs);
		var roulette = Host.Get<HitCheckRouletteManager>();
		roulette.StartRoulette(2f, _callback, _player);
		return roulette;
	}

	static string FaceName => Host.Find("Face").GetComponent<tk2dSprite>().CurrentSprite.name;

	// The character's reaction for 1P: hit, two-base, out, double play.
	static readonly string[] Face = { "sp_01", "sp_00", "sp_02", "sp_03" }, Voice = { "hit", "two_base", "out", "dounble_play" };
	static readonly string[] Words = { "wordList_Hit", "wordList_2BH", "wordList_Out", "wordList_DoublePlay" };

	/// <summary>Face, line and voice for the item: the offence's own when 1P attacks, else the CPU's item seen from 1P.</summary>
	static void AssertReaction(int _item, int _logFrom)
	{
		// The CPU's item seen from 1P is two places on: CPU hit (0) reads as out (2), and two-base
		// (1) as double play (3).
		int r = Game.GetNowOffencePlayerNo() == 0 ? _item : (_item + 2) % 4;
		Assert.Equal("chara00_face_" + Face[r], FaceName);
		// The voice clip is suffixed with the index of the line shown in its word list.
		int wordNo = System.Array.IndexOf(Host.Field<string[]>(Host.Get<HitCheckRouletteManager>(), Words[r]), Host.Find("WordText").GetComponent<TMPro.TextMeshPro>().text);
		Assert.True(wordNo >= 0);
		// Only log written since _logFrom counts, so an earlier roulette's voice cannot satisfy
		// this.
		Assert.Contains("sound: girl_roulette_" + Voice[r] + "_" + wordNo, Host.Log.ToString().Substring(_logFrom));
	}

	/// <summary>The roulette spins, slows, stops on the drawn item, calls back, the character reacts, all hidden 1.5 s later.</summary>
	[Fact]
	public void RouletteSpinsSlowsStopsCallsBackReactsAndHides()
	{
		Random.InitState(3);
		int stopNo = -1;
		var roulette = Roulette(3, 1, 0, true, _no => stopNo = _no);
		var items = Host.Field<Transform[]>(roulette, "hitCheckRoulette");
		Assert.True(Host.Find("Roulette").activeSelf);
		Assert.Equal("chara00_face_00", FaceName);
		float y0 = items[0].localPosition.y;
		Host.Do("wait 0.2");
		float fast = Host.Field<float>(roulette, "nowRouletteSpeed");
		Assert.NotEqual(y0, items[0].localPosition.y);
		Host.Do("wait 1.5");
		// By 1.7 s the spin has slowed below a third of its early speed.
		Assert.True(Host.Field<float>(roulette, "nowRouletteSpeed") < fast / 3);
		for (int i = 0; i < 300 && stopNo < 0; i++) UnityHost.Step();
		Assert.Equal(roulette.GetStopRouletteNo(), stopNo);
		// The item stopped on sits centred at y 0.
		Assert.Equal(0f, items[stopNo].localPosition.y);
		AssertReaction(stopNo, 0);
		Host.Do("wait 0.4");
		Assert.True(Host.Find("Word").activeSelf);
		// About 1.6 s after stopping, roulette, character and line are all hidden.
		Host.Do("wait 1.2");
		Assert.False(Host.Find("Roulette").activeSelf);
		Assert.False(Host.Find("Chara").activeSelf);
		Assert.False(Host.Find("WordText").activeInHierarchy);
	}

	/// <summary>Every roulette item's reaction, with 1P or the CPU on offence.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RouletteReactionByItemAndOffence(bool _cpuOffence)
	{
		StartMatch();
		if (_cpuOffence) NextHalf();
		Assert.Equal(_cpuOffence ? 1 : 0, Game.GetNowOffencePlayerNo());
		Runners(1);
		Random.InitState(11);
		var seen = new bool[4];
		// One runner and no outs allow all four items. Up to 60 spins are run until each has been
		// drawn.
		for (int n = 0; n < 60 && !seen.All(x => x); n++)
		{
			int from = Host.Log.ToString().Length, stopNo = -1;
			Host.Get<HitCheckRouletteManager>().StartRoulette(1f, _no => stopNo = _no, !_cpuOffence);
			for (int f = 0; f < 600 && stopNo < 0; f++) UnityHost.Step();
			AssertReaction(stopNo, from);
			seen[stopNo] = true;
			// Each roulette is allowed to hide before the next one starts.
			Host.Do("wait 1.6");
		}
		Assert.All(seen, Assert.True);
	}

	/// <summary>Roulette: the double play only with runners on and fewer than 2 outs; the first 3 matches use friendlier tables; the draw follows the table.</summary>
	[Theory]
	[InlineData(0, 0, 0, true, new[] { 60, 5, 35 })]
	[InlineData(2, 1, 1, true, new[] { 60, 8, 22, 10 })]
	[InlineData(1, 0, 0, false, new[] { 30, 5, 65 })]
	[InlineData(0, 3, 1, false, new[] { 27, 3, 52, 18 })]
	[InlineData(3, 0, 1, true, new[] { 53, 15, 32 })]
	[InlineData(3, 2, 0, true, new[] { 50, 17, 23, 10 })]
	[InlineData(4, 0, 1, false, new[] { 33, 5, 62 })]
	[InlineData(3, 3, 1, false, new[] { 30, 5, 45, 20 })]
	[InlineData(3, 3, 2, true, new[] { 53, 15, 32 })]
	[InlineData(0, 1, 2, false, new[] { 30, 5, 65 })]
	public void RouletteTableAndItemCount(int _matchCnt, int _runners, int _outs, bool _player, int[] _table)
	{
		var roulette = Roulette(_matchCnt, _runners, _outs, _player);
		Assert.Equal(_table, Host.Field<int[]>(roulette, "stopRouletteStopPerTableTemp"));
		var shown = Host.Find("Roulette").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name);
		Assert.Equal(new[] { "RouletteHit", "RouletteTwoBase", "RouletteOut", "RouletteDoublePlay" }.Take(_table.Length), shown);
		// Below 3 the match count is raised by one; from 3 on it is left alone.
		Assert.Equal(_matchCnt < 3 ? _matchCnt + 1 : _matchCnt, PlayerPrefs.GetInt("PREF_MATCH_CNT"));
		var count = new int[_table.Length];
		Random.InitState(7);
		for (int i = 0; i < 4000; i++) { roulette.StartRouletteStop(); count[roulette.GetStopRouletteNo()]++; }
		// Each item's share is the part of its cumulative range below 100; any share past 100 can
		// never be drawn. With 4000 draws, count / 40 is a percentage. For {60, 5, 35} that means
		// 2400, 200 and 1400 draws, each within ±2.5 points.
		for (int i = 0, sum = 0; i < _table.Length; sum += _table[i++])
			Assert.InRange(count[i] / 40f, System.Math.Min(sum + _table[i], 100) - System.Math.Min(sum, 100) - 2.5f, System.Math.Min(sum + _table[i], 100) - System.Math.Min(sum, 100) + 2.5f);
	}

	/// <summary>The roulette in MULTI: the face only (no line, no voice), turned to the defending player.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RouletteInMultiShowsTheFaceOnlyTurnedForTheDefence(bool _defence0)
	{
		StartMatch("MULTI");
		// Move on one half when the wrong player is defending.
		if (_defence0 == (Game.GetNowDiffencePlayerNo() != 0)) NextHalf();
		Assert.Equal(_defence0 ? 0 : 1, Game.GetNowDiffencePlayerNo());
		Host.Do("click HitCheckRouletteManager StartRoulette 1", "wait 2.5");
		Assert.Matches("chara00_face_sp_0[0-3]", FaceName);
		Assert.False(Host.Find("Word").activeSelf);
		Assert.DoesNotContain("sound: girl_roulette", Host.Log.ToString());
		// When player 0 defends, roulette and character turn 180°.
		float z = _defence0 ? 180f : 0f;
		Assert.Equal(z, Host.Find("Roulette").transform.localEulerAngles.z, 2);
		Assert.Equal(z, Host.Find("Chara").transform.localEulerAngles.z, 2);
	}

	static bool BannerShown => Host.Field<bool>(Host.Field<object>(AdManager.Instance, "adMobBannerView"), "visible");

	/// <summary>Interim report: after the change the board shows the finished half's runs for 3 s with native ad 2, banner hidden; then hidden, play resumes, flag cleared.</summary>
	[Fact]
	public void InterimReportShowsTheBoardForThreeSecondsThenResumes()
	{
		StartMatch("SINGLE", 5);
		// The top half's runs are added before the change, so the report shows them.
		int top = Game.GetInningTypePlayerNo(MainGameManager.InningType.TOP);
		Host.Get<ScoreManager>().AddScore(top, 2);
		Host.Do("click BallCountManager AddOutCount 3", "click MainGameManager ChangePlayerTurn", "wait 2.3");
		Assert.True(Game.IsShowInterimReport());
		Assert.True(Host.Find("InterimReport").activeSelf);
		Assert.Equal("2", Host.Find("Top1").GetComponent<TMPro.TextMeshPro>().text);
		// The bottom half has not batted, so its cell is blank.
		Assert.Equal("", Host.Find("Bottom1").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("2", Host.Find("Total0").GetComponent<TMPro.TextMeshPro>().text);
		Assert.NotNull(Host.Find("5InningInterimReport(Clone)"));
		string log = Host.Log.ToString();
		Assert.Contains("300x250 shown", log);
		Host.Do("wait 3");
		Assert.False(Host.Find("InterimReport").activeSelf);
		Assert.False(Game.IsShowInterimReport());
		Assert.Equal(MainGameManager.GameState.BALL_PITCH, Game.GetGameState());
		Assert.True(BannerShown);
		// Only log written after the report is checked, so this is the banner shown again on
		// resuming.
		Assert.Contains("banner 320x50 shown", Host.Log.ToString().Substring(log.Length));
	}

	/// <summary>Interim report: the text height by inning count; the report hides the banner except in MULTI.</summary>
	[Theory]
	[InlineData("SINGLE", 1, 487.2f)]
	[InlineData("SINGLE", 3, 487.2f)]
	[InlineData("MULTI", 5, 487.2f)]
	[InlineData("SINGLE", 9, 571f)]
	[InlineData("MULTI", 9, 571f)]
	public void InterimReportTextHeightByInnings(string _mode, int _innings, float _y)
	{
		StartMatch(_mode, _innings);
		int from = Host.Log.ToString().Length;
		Host.Do("click InterimReportManager ShowInterimReport");
		// Up to 5 innings the text sits at 487.2; with 9 it sits at 571.
		Assert.Equal(_y, Host.Find("InterimReportText").transform.localPosition.y);
		Assert.NotNull(Host.Find(_innings + "InningInterimReport(Clone)"));
		// AdManager logs each banner hide as a line starting "=====" (the rectangle ad hides it once itself).
		Assert.Equal(_mode != "MULTI" ? 2 : 1, Host.Log.ToString().Substring(from).Split('\n').Count(l => l.StartsWith("=====")));
	}

	static GameObject[] Teammates => Host.Field<GameObject[]>(Host.Get<HomerunTeammateChara>(), "charaObj");

	/// <summary>The homerun teammates in the offence uniform on its bench side, bouncing; hidden again; the other side after the change.</summary>
	[Fact]
	public void HomerunTeammatesBounceOnTheOffenceBenchSide()
	{
		StartMatch();
		for (int half = 0; half < 2; half++)
		{
			Runners(1);
			int offence = Game.GetNowOffencePlayerNo();
			// The bench side sets the sign. Teammates stand at ±1, ±2, ±3 and turn to 330° on the
			// minus side or 30° on the plus side.
			float side = Host.Get<MoveChangeAnim>().GetBenchNo()[offence] == 0 ? -1f : 1f;
			Host.Do("click HomerunTeammateChara ShowChara false");
			var shown = Teammates.Where(c => c.activeSelf).ToArray();
			Assert.Equal(3, shown.Length);
			Host.Do("wait 0.1");
			foreach (var c in shown)
			{
				Assert.Equal("teammate_uniform_" + GameSaveData.GetSelectUniformNo(offence), c.GetComponent<Renderer>().material.name);
				// The child shares its parent's material, so both wear the uniform.
				Assert.Equal(c.GetComponent<Renderer>().material, c.transform.GetChild(0).GetComponent<Renderer>().material);
				Assert.Equal(side * (1 + System.Array.IndexOf(Teammates, c)), c.transform.localPosition.x, 3);
				Assert.Equal(side < 0 ? 330f : 30f, c.transform.localEulerAngles.y, 2);
				Assert.InRange(c.transform.localPosition.y, 0.01f, 0.3f);
			}
			Host.Do("click HomerunTeammateChara HideChara");
			Assert.All(Teammates, c => { Assert.False(c.activeSelf); Assert.Equal(0f, c.transform.localPosition.y); });
			// Bases are cleared so the next half starts from the single runner that Runners
			// places.
			for (int i = 1; i <= 3; i++) Host.Get<RunnerManager>().SetOnBaseRunner(i, -1);
			NextHalf();
		}
		// The two sides wear different uniforms, so the second half really checks the other
		// material.
		Assert.NotEqual(GameSaveData.GetSelectUniformNo(0), GameSaveData.GetSelectUniformNo(1));
	}

	/// <summary>2-5 homerun teammates by runners on base, 5 on a walk-off.</summary>
	[Theory]
	[InlineData(0, false, 2)]
	[InlineData(1, false, 3)]
	[InlineData(2, false, 4)]
	[InlineData(3, false, 5)]
	[InlineData(0, true, 5)]
	public void HomerunTeammateCountByRunners(int _runners, bool _walkOff, int _num)
	{
		StartMatch();
		Runners(_runners);
		Host.Get<HomerunTeammateChara>().ShowChara(_walkOff);
		Assert.Equal(_num, Teammates.Count(c => c.activeSelf));
		Assert.Equal(_num, Host.Get<HomerunTeammateChara>().GetCharaNum());
	}

	/// <summary>Walk-off: the runner bounces; every teammate in the bottom side's uniform runs to him, faces him, bounces; hidden again.</summary>
	[Fact]
	public void WalkOffTeammatesRunToTheRunnerAndFaceHim()
	{
		StartMatch();
		Host.Get<RunnerManager>().SetOnBaseRunner(2, 0);
		Host.Do("wait 1.1");
		var runner = Host.Find("Runner0").transform;
		// The target is taken before the runner starts bouncing.
		Vector3 target = runner.position;
		Random.InitState(5);
		Host.Do("click WalkOffTeammateChara MoveChara", "wait 0.15");
		Assert.True(runner.localPosition.y > target.y + 0.01f);
		var walkOff = Host.Get<WalkOffTeammateChara>();
		var charas = Host.Field<GameObject[]>(walkOff, "charaObj");
		var offset = Host.Field<Vector3[]>(walkOff, "targetPosOffset");
		string uniform = "teammate_uniform_" + GameSaveData.GetSelectUniformNo(Game.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM));
		Assert.All(charas, c => Assert.Equal(uniform, c.transform.Find("Object").GetComponent<Renderer>().material.name));
		// The first to arrive bounces; the others still on their way keep bouncing as they run.
		while (charas.All(c => c.transform.localPosition.y == 0f)) UnityHost.Step();
		var running = charas.Where(c => c.transform.localPosition.y == 0f).Select(c => c.transform.Find("Object")).ToArray();
		Assert.NotEmpty(running);
		// Within 12 frames, a teammate still running lifts its inner object above 0.05.
		Assert.True(Enumerable.Range(0, 12).Max(f => { UnityHost.Step(); return running.Max(m => m.localPosition.y); }) > 0.05f);
		Host.Do("wait 1.5");
		for (int i = 0; i < charas.Length; i++)
		{
			var t = charas[i].transform;
			Assert.True(t.gameObject.activeSelf);
			Assert.Equal(target.x + offset[i].x, t.position.x, 3);
			Assert.Equal(target.z + offset[i].z, t.position.z, 3);
			float look = Mathf.Atan2(target.x - t.position.x, target.z - t.position.z) * Mathf.Rad2Deg;
			// The difference is wrapped into -180 to 180. For example, -350 becomes 10, so a full
			// turn is not counted as an error.
			Assert.Equal(0f, ((t.eulerAngles.y - look) % 360f + 540f) % 360f - 180f, 1);
		}
		var ys = Enumerable.Range(0, 15).SelectMany(f => { UnityHost.Step(); return charas.Select(c => c.transform.localPosition.y); }).ToArray();
		// Bounces stay at or below 0.1 in height.
		Assert.All(ys, y => Assert.InRange(y, 0f, 0.1001f));
		Assert.True(ys.Max() > 0.05f);
		Host.Do("click WalkOffTeammateChara HideChara");
		Assert.All(charas, c => { Assert.False(c.activeSelf); Assert.Equal(0f, c.transform.localPosition.y); });
	}

	/// <summary>Each HOMERUN letter slides 900 left, 0.075 s after the one before.</summary>
	[Fact]
	public void HomerunLettersSlideInOneAfterAnother()
	{
		StartMatch();
		Host.Do("click MainTextUI ShowTextEffect HOMERUN", "wait 0.2");
		var letters = Host.Find("Text_HOMERUN(Clone)").transform.Cast<Transform>().ToArray();
		Assert.Equal(7, letters.Length);
		Assert.Equal(0f, letters[0].localPosition.x, 1);
		// At 0.2 s letter 0 is home at 0. Letter 1 is mid-slide between 60 and 960. Letter 3 is
		// due at 0.225 s, so it still waits at 3 × 60 + 900 = 1080.
		Assert.InRange(letters[1].localPosition.x, 60.5f, 959.5f);
		Assert.Equal(1080f, letters[3].localPosition.x, 1);
		Host.Do("wait 0.5");
		// Each letter ends at 60 times its index.
		for (int i = 0; i < letters.Length; i++) Assert.Equal(i * 60f, letters[i].localPosition.x, 1);
	}
}
