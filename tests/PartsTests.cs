/*
 * Boots the example's match or title scene through Host and checks the character, gauges, tk2d
 * animation adapter, thumbnail capture, transition fade, touch helper and train. Time advances
 * through typed "wait" lines or single frames with UnityHost.Step, and results are read from
 * sprite names, colours, active flags and, by reflection, private fields. Match must run before
 * any test that uses chara, since it reloads the scene and fetches the new CharacterManager. Each
 * test starts from its own scene load, so none relies on another's state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The character, gauge, tk2d adapter, thumbnail, transition fade, touch helper and train.</summary>
public class PartsTests
{
	/// <summary>
	/// Set by Match after the first frame; until then it still points at the previous scene's
	/// manager.
	/// </summary>
	static CharacterManager chara;
	/// <summary>
	/// Looked up on every use, so it follows whatever object is named Chara after a reload.
	/// </summary>
	static tk2dSprite Body => Host.Find("Chara").GetComponent<tk2dSprite>();
	static string Face => Host.Find("Face").GetComponent<tk2dSprite>().CurrentSprite.name;
	/// <summary>
	/// Reads the object's own flag rather than activeInHierarchy, so an object under a hidden
	/// parent can still count as active.
	/// </summary>
	static bool Active(string _name) => Host.Find(_name).activeSelf;

	/// <summary>
	/// The seed is set after the scene starts loading but before the first frame runs, so random
	/// draws made on those frames repeat from run to run.
	/// </summary>
	static void Match(string _mode = "SINGLE", int _seed = 1)
	{
		Host.Start("MAIN_GAME", _mode);
		Random.InitState(_seed);
		Host.Do("wait 0.1");
		chara = Host.Get<CharacterManager>();
	}

	/// <summary>Records, after every Update, whether the thumbnail's hidden objects are on screen.</summary>
	class Probe : MonoBehaviour
	{
		public System.Collections.Generic.List<bool> seen = new System.Collections.Generic.List<bool>();
		/// <summary>
		/// Called once at the end of each frame; true means at least one of the three objects was
		/// visible in that frame.
		/// </summary>
		void LateUpdate() { seen.Add(Host.Find("ScoreBoard").activeSelf || Host.Find("CountBoard").activeSelf || Host.Find("PitcherUI").activeSelf); }
	}

	// ---- one test a part ----

	[Fact]
	public void TitleCharacterFadesInThenSettles()
	{
		Host.Start("TITLE");
		Host.Do("wait 0.2");
		// Taken 0.2 s into the fade, so the alpha lies strictly between transparent and opaque.
		Assert.InRange(Body.color.a, 0.05f, 0.95f);
		Assert.EndsWith("_face_sp_01", Face);
		// The login bonus dialog and the help page are closed first; the character only settles
		// once they are gone.
		Host.Do("wait 2", "click RoginBonusDialog(Clone) ClickCloseBtn", "click Scene_Help ClickCloseBtn", "wait 4");
		Assert.Equal(1f, Body.color.a);
		// The character is picked at random, so the checks branch on the body sprite: a girl shows
		// both hands, a boy shows the boy's hand.
		bool girl = Body.CurrentSprite.name == "chara00_body_title";
		Assert.True(girl || Body.CurrentSprite.name == "chara01_body", Body.CurrentSprite.name);
		Assert.Matches(girl ? "chara00_face_0[012]" : "chara01_face_0[012]", Face);
		Assert.Equal(girl, Active("GirlHand0"));
		Assert.Equal(!girl, Active("BoyHand"));
		Assert.DoesNotContain(UnityHost.AllObjects, o => o.name.StartsWith("Clothes") && o.activeSelf);
	}

	/// <summary>
	/// Player 0's value is 0.3 and player 1's is 0.7, so the gauge reads 60 or 140 (of 200),
	/// depending on which side defends after the change.
	/// </summary>
	[Fact]
	public void GaugeShowsTheDefencePitcherOnTurnChange()
	{
		Match();
		Host.Get<PitcherUI>().SetPitcherParam(0, 0.3f);
		Host.Get<PitcherUI>().SetPitcherParam(1, 0.7f);
		Host.Do("click BallCountManager AddOutCount 3", "click MainGameManager ChangePlayerTurn");
		int defence = Host.Get<MainGameManager>().GetNowDiffencePlayerNo();
		Assert.Equal(defence == 0 ? 60f : 140f, Host.Find("Gauge").GetComponent<tk2dSlicedSprite>().dimensions.x, 3);
	}

	[Fact]
	public void AdapterRebuildsAnAnimatedSpriteAndCommitsItsText()
	{
		Match();
		var label = Host.Find("AnimatedLabel");
		var sprite = label.GetComponent<tk2dSprite>();
		// an animation clip writes the serialized fields, not the properties
		typeof(tk2dBaseSprite).GetField("_color", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sprite, new Color(1, 0, 0, 1));
		typeof(tk2dBaseSprite).GetField("_scale", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sprite, new Vector3(2, 2, 1));
		var adapter = label.GetComponent<tk2dAnimationAdapter>();
		adapter.textColor = new Color(0, 0, 1, 1);
		adapter.textScale = new Vector3(3, 3, 1);
		// Writing the fields alone does not rebuild the sprite; the new values appear only after a
		// frame runs the adapter.
		Assert.Equal(Color.white, sprite.BuiltColor);
		UnityHost.Step();
		Assert.Equal(new Color(1, 0, 0, 1), sprite.BuiltColor);
		Assert.Equal(new Vector3(2, 2, 1), sprite.BuiltScale);
		var text = label.GetComponent<tk2dTextMesh>();
		Assert.Equal(new Color(0, 0, 1, 1), text.color);
		Assert.Equal(new Color(0, 0, 1, 1), text.CommittedColor);
		Assert.Equal(new Vector3(3, 3, 1), text.CommittedScale);
	}

	/// <summary>
	/// The file is deleted first, so the bytes read afterwards come from this capture.
	/// </summary>
	[Fact]
	public void KeyKSavesThe95PercentThumbnailWithTheListedObjectsHidden()
	{
		Match();
		string path = Path.Combine(Application.persistentDataPath, "img_TTOD.jpg");
		if (File.Exists(path)) File.Delete(path);
		var probe = Host.Find("Train").AddComponent<Probe>();
		Host.Do("key K");
		// Exactly one frame ran for the key press, and at its end all three objects were hidden.
		Assert.Equal(new[] { false }, probe.seen);
		Assert.True(Active("ScoreBoard") && Active("CountBoard") && Active("PitcherUI"));
		string log = Host.Log.ToString();
		// The before-capture log line comes first, then the file path, then the after-capture
		// line.
		Assert.True(log.IndexOf("撮影前") < log.IndexOf("img_TTOD.jpg") && log.IndexOf("img_TTOD.jpg") < log.IndexOf("撮影後"));
		byte[] b = File.ReadAllBytes(path);
		// Walks the JPEG segments from just past the start marker. Each segment's two-byte
		// big-endian length counts its own length bytes, so the walk skips 2 + length until it
		// reaches the 0xC0 frame header.
		int i = 2;
		while (b[i + 1] != 0xC0) i += 2 + (b[i + 2] << 8 | b[i + 3]);
		// In that header, height sits at offsets 5–6 and width at 7–8; 1824 × 1026 is 95% of 1920
		// × 1080.
		Assert.Equal((1824, 1026), (b[i + 5] << 8 | b[i + 6], b[i + 7] << 8 | b[i + 8]));
	}

	[Fact]
	public void TransFadeOpensTheSceneThenFadesInWithTouchBlocked()
	{
		Match();
		var fade = Host.Get<TransFade>();
		var image = Host.Field<Image>(fade, "transImage");
		Host.Do("wait 0.15");
		// 0.15 s into the opening transition the fill is about half, so the opening takes roughly
		// 0.3 s and is over by 0.45 s.
		Assert.InRange(image.fillAmount, 0.4f, 0.6f);
		Host.Do("wait 0.3");
		Assert.Equal(0f, image.fillAmount);
		// A 1 s fade-in: the fill jumps back to full, and the shader value and alpha climb while
		// touch stays blocked until it ends.
		fade.FadeIn(1f);
		Host.Do("wait 0.5");
		Assert.True(Active("TouchBlock"));
		Assert.Equal(1f, image.fillAmount);
		Assert.InRange(image.material.GetFloat("_TransValue"), 0.4f, 0.6f);
		Assert.InRange(image.color.a, 0.4f, 0.6f);
		Host.Do("wait 0.6");
		Assert.False(Active("TouchBlock"));
		Assert.Equal(1f, image.material.GetFloat("_TransValue"));
	}

	/// <summary>A typed time is read the same on a machine whose language writes 0,15.</summary>
	[Fact]
	public void TypedWaitIsReadAlikeInEveryLanguage()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so "0.15" would be misread if parsed with the
		// current culture. The finally block restores the culture for later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Match();
			Host.Do("wait 0.15");
			// The same halfway check as the transition test, so a misread wait would show up here.
			Assert.InRange(Host.Field<Image>(Host.Get<TransFade>(), "transImage").fillAmount, 0.4f, 0.6f);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Theory]
	[InlineData("SINGLE", true)]
	[InlineData("MULTI", false)]
	public void DoubleTapOnAHalfCountsForThatHalfOrAnyInSingle(string _mode, bool _any)
	{
		Match(_mode);
		var touch = Host.Get<TouchHelper>();
		// A tap at y 1800 falls in the TOP half and one at y 100 in the BOTTOM half.
		Host.Do("tap 500 1800", "tap 500 1800");
		Assert.True(touch.CheckDoubleTouch(TouchHelper.TouchType.TOP));
		// The first check consumes the double tap, so an immediate second check is false.
		Assert.False(touch.CheckDoubleTouch(TouchHelper.TouchType.TOP));
		Assert.Equal(_any, touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
		// A direct tap followed by one frame: it reads as a touch down on that frame and as a
		// touch up on the next.
		UnityHost.Tap(new Vector2(500, 100));
		UnityHost.Step();
		Assert.True(touch.CheckTouchDown(TouchHelper.TouchType.BOTTOM));
		Assert.Equal(_any, touch.CheckTouchDown(TouchHelper.TouchType.TOP));
		UnityHost.Step();
		Assert.False(touch.CheckTouchDown(TouchHelper.TouchType.BOTTOM));
		Assert.True(touch.CheckTouchUp(TouchHelper.TouchType.BOTTOM));
		Assert.Equal(_any, touch.CheckTouchUp(TouchHelper.TouchType.TOP));
	}

	[Fact]
	public void TrainSetsOffFromASideThenSoundsAndWaitsLongerNextTime()
	{
		Match();
		var train = Host.Find("Train").transform;
		int wait = Host.Field<int>(Host.Get<TrainScript>(), "intervalTime");
		Assert.InRange(wait, 5, 10);
		float z = train.localPosition.z;
		Assert.Equal(6f, Mathf.Abs(z));
		// 0.3 s before the interval ends, the train is still parked at ±6.
		Host.Do("wait " + (wait - 0.3f));
		Assert.Equal(z, train.localPosition.z);
		Host.Do("wait 0.5");
		Assert.InRange(Mathf.Abs(train.localPosition.z), 5.5f, 5.9f);
		Host.Do("wait 1.5");
		// The sound is not due 1.7 s after departure but has played by 2.2 s.
		Assert.DoesNotContain("se_train", Host.Log.ToString());
		Host.Do("wait 0.5");
		Assert.Contains("sound: se_train", Host.Log.ToString());
		Host.Do("wait 10");
		Assert.Equal(6f, Mathf.Abs(train.localPosition.z));
		// After the first run, the next interval is drawn from a longer range.
		Assert.InRange(Host.Field<int>(Host.Get<TrainScript>(), "intervalTime"), 10, 20);
		Assert.Contains(Host.Find("TrainCar0").GetComponent<MeshRenderer>().material.name, new[] { "train_normal", "train_other_color" });
	}

	// ---- the rules they rest on ----

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void CharacterHandsAndFaceFollowTheFaceType(int _chara)
	{
		Match();
		for (var face = CharacterManager.FaceType.SP_0; face < CharacterManager.FaceType.MAX; face++)
		{
			chara.Show(_chara, Vector3.zero, face);
			// Only the SP_2 and SP_3 faces hide the hands.
			bool hands = face != CharacterManager.FaceType.SP_2 && face != CharacterManager.FaceType.SP_3;
			Assert.Equal($"chara0{_chara}_body", Body.CurrentSprite.name);
			// The special face sprites carry the enum's integer value, for example SP_2 on
			// character 1 gives chara01_face_sp_02; NORMAL uses face_00.
			Assert.Equal(face == CharacterManager.FaceType.NORMAL ? $"chara0{_chara}_face_00" : $"chara0{_chara}_face_sp_0{(int)face}", Face);
			Assert.Equal(hands && _chara == 0, Active("GirlHand0") && Active("GirlHand1"));
			Assert.Equal(hands && _chara == 1, Active("BoyHand"));
		}
	}

	[Fact]
	public void RandomCharacterIsTheOneDrawn()
	{
		Match();
		for (int i = 0; i < 6; i++)
		{
			chara.SetRandomChara();
			// Index 2 shows whichever character SetRandomChara last stored in randomChara.
			chara.Show(2, Vector3.zero);
			Assert.Equal($"chara0{Host.Field<int>(chara, "randomChara")}_body", Body.CurrentSprite.name);
		}
	}

	[Fact]
	public void CharacterClothesColourFadeAndEffects()
	{
		Match();
		// With colour set 3, clothes part 1 takes the listed colour and part 4 stays white; this
		// face brings up the fog effect, not the shine.
		chara.Show(1, Vector3.zero, CharacterManager.FaceType.SP_3, 2f, false, 0f, 3);
		var clothes = Enumerable.Range(0, 5).Select(i => Host.Find("Clothes1_" + i).GetComponent<tk2dSprite>()).ToArray();
		Assert.Equal((Color)new Color32(41, 81, 174, 255), clothes[1].color);
		Assert.Equal(Color.white, clothes[4].color);
		Assert.True(clothes.All(c => c.gameObject.activeSelf));
		Assert.True(Active("FoggyEffect") && !Active("ShineEffect"));
		Assert.Equal(180f, Host.Find("Foggy").GetComponent<ParticleSystem>().startSize);
		chara.SetEffectVisible(false);
		Assert.False(Active("FoggyEffect"));
		chara.SetEffectVisible(true);
		Assert.True(Active("FoggyEffect"));

		// Fading in over 1 s, the clothes start transparent and track the body's alpha; the shine
		// appears only once the fade is done.
		chara.Show(0, Vector3.zero, CharacterManager.FaceType.SP_0, 1f, true, 1f, 0);
		Assert.Equal(0f, Host.Find("Clothes0_2").GetComponent<tk2dSprite>().color.a);
		Host.Do("wait 0.5");
		Assert.InRange(Body.color.a, 0.4f, 0.6f);
		Assert.InRange(Host.Find("Clothes0_2").GetComponent<tk2dSprite>().color.a, 0.4f, 0.6f);
		Assert.False(Active("ShineEffect"));
		Host.Do("wait 0.6");
		Assert.Equal(1f, Body.color.a);
		Assert.True(Active("ShineEffect"));
		Assert.Equal((Color)new Color32(252, 214, 60, 255), Host.Find("Clothes0_2").GetComponent<tk2dSprite>().color);
	}

	[Fact]
	public void CharacterBlinksOnlyWithTheNormalFace()
	{
		Match();
		chara.Show(0, Vector3.zero, CharacterManager.FaceType.SP_2);
		var seen = new System.Collections.Generic.HashSet<string>();
		// 600 frames on the SP_2 face never change the sprite, so blinking is off for special
		// faces.
		for (int i = 0; i < 600; i++) { UnityHost.Step(); seen.Add(Face); }
		Assert.Equal(new[] { "chara00_face_sp_02" }, seen);
		chara.Show(0, Vector3.zero);
		// With the normal face, 1200 frames show the open, half-closed and closed sprites.
		for (int i = 0; i < 1200; i++) { UnityHost.Step(); seen.Add(Face); }
		Assert.Superset(new System.Collections.Generic.HashSet<string> { "chara00_face_00", "chara00_face_01", "chara00_face_02" }, seen);
		chara.Hide();
		seen.Clear();
		// After Hide the face keeps a single sprite throughout.
		for (int i = 0; i < 600; i++) { UnityHost.Step(); seen.Add(Face); }
		Assert.Single(seen);
	}

	[Fact]
	public void CharacterMovesSpeaksAndHides()
	{
		Match();
		chara.Show(0, new Vector3(10, 20, 0), CharacterManager.FaceType.SP_0);
		// A linear move from x 10 to 110 over 1 s reaches about 60 halfway through.
		chara.MoveTo(new Vector3(110, 20, 0), 1f, 0f, iTween.EaseType.linear, true, 0f, 1f, 1f);
		Host.Do("wait 0.5");
		Assert.InRange(Body.transform.position.x, 50f, 70f);
		Assert.InRange(Body.color.a, 0.9f, 0.99f);
		Host.Do("wait 0.6");
		Assert.Equal(110f, Body.transform.position.x);
		chara.SetPosition(new Vector3(200, 300, 0));

		chara.ShowWord("ab\ncd", 0.5f);
		var word = Host.Find("Word");
		// The two-line text "ab\ncd" gives a bubble 115 wide.
		Assert.Equal(115f, word.GetComponent<tk2dSlicedSprite>().dimensions.x);
		Host.Do("wait 0.4");
		Assert.False(word.activeSelf);
		Host.Do("wait 0.2");
		Assert.True(word.activeSelf);
		// With the character at (200, 300), the bubble sits at (80, 250), offset by (−120, −50),
		// once its 0.5 s delay has passed.
		Assert.Equal(new Vector3(80, 250, 0), word.transform.position);
		Host.Do("wait 0.4");
		Assert.Equal(1f, word.transform.localScale.x);
		chara.ShowWord("x", 0.5f);
		Host.Do("click CharacterManager HideWord", "wait 1");
		Assert.False(word.activeSelf);

		chara.ChangeTitleVer();
		Assert.Equal("chara00_body_title", Body.CurrentSprite.name);
		Assert.Equal("chara00_hand_title", Host.Find("GirlHand0").GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.False(Active("Clothes0_0"));

		chara.SetExclamationNum(3);
		Assert.Equal(3, Host.Field<int>(chara, "exclamationNum"));
		chara.SetExclamationNum(4);
		// 3 is kept, but 4 is stored as 1.
		Assert.Equal(1, Host.Field<int>(chara, "exclamationNum"));

		// Nothing happens during the 0.5 s delay; the 1 s fade is half done at 1.0 s, and the body
		// is deactivated by 1.6 s.
		chara.Hide(0.5f, true, 1f);
		Host.Do("wait 0.4");
		Assert.True(Body.gameObject.activeSelf && Body.color.a == 1f);
		Host.Do("wait 0.6");
		Assert.InRange(Body.color.a, 0.4f, 0.6f);
		Assert.False(Active("ShineEffect"));
		Host.Do("wait 0.6");
		Assert.False(Body.gameObject.activeSelf);

		Host.Do("click CharacterManager SetVisible true");
		Assert.True(Body.gameObject.activeSelf && Active("Clothes0_0") && Body.color.a == 1f);
		Host.Do("click CharacterManager SetVisible false");
		Assert.False(Body.gameObject.activeSelf || Active("Clothes0_0"));
		// The fading form of SetVisible turns the objects on at once and is at half alpha after
		// 0.5 s.
		chara.SetVisible(true, true, 1f);
		Host.Do("wait 0.5");
		Assert.True(Body.gameObject.activeSelf && Active("Clothes0_0"));
		Assert.InRange(Body.color.a, 0.4f, 0.6f);
		chara.Show(1, Vector3.zero);
		chara.Hide();
		Assert.False(Body.gameObject.activeSelf || Active("Clothes1_0"));
	}

	/// <summary>
	/// The length is the value times 200, held between 10 and 200: 0.5 gives 100, 0.01 gives 10
	/// (not 2), and 2 gives 200 (not 400).
	/// </summary>
	[Theory]
	[InlineData(0.5f, 100f)]
	[InlineData(0.01f, 10f)]
	[InlineData(2f, 200f)]
	public void GaugeLengthIsClampedBetween10AndItsMaximum(float _value, float _length)
	{
		Match();
		Host.Get<ParamGauge>().SetData(_value);
		Assert.Equal(_length, Host.Find("Gauge").GetComponent<tk2dSlicedSprite>().dimensions.x);
	}

	[Fact]
	public void TapsFurtherApartThan02SecondsAreNoDoubleTap()
	{
		Match("MULTI");
		var touch = Host.Get<TouchHelper>();
		Host.Do("tap 500 100", "wait 0.1", "tap 500 100");
		Assert.True(touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
		// The 0.5 s wait clears the earlier taps; taps 0.25 s apart fall outside the window.
		Host.Do("wait 0.5", "tap 500 100", "wait 0.25", "tap 500 100");
		Assert.False(touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
	}

	[Fact]
	public void NothingCountsWhileTheGameIsPaused()
	{
		Match();
		var touch = Host.Get<TouchHelper>();
		StateBaseClass.SetPauseLevel(StateBaseClass.PAUSE_LEVEL.GAME);
		Host.Do("tap 500 100", "tap 500 100");
		UnityHost.Tap(new Vector2(500, 100));
		UnityHost.Step();
		Assert.False(touch.CheckTouchDown(TouchHelper.TouchType.BOTTOM));
		UnityHost.Step();
		Assert.False(touch.CheckTouchUp(TouchHelper.TouchType.BOTTOM));
		Assert.False(touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
		StateBaseClass.SetPauseLevel(StateBaseClass.PAUSE_LEVEL.NONE);
		// Taps made during the pause leave no double tap pending once play resumes.
		Assert.False(touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
		// the double-tap window does not run down during a pause
		Host.Do("tap 500 100");
		StateBaseClass.SetPauseLevel(StateBaseClass.PAUSE_LEVEL.GAME);
		Host.Do("wait 1");
		StateBaseClass.SetPauseLevel(StateBaseClass.PAUSE_LEVEL.NONE);
		Host.Do("tap 500 100");
		Assert.True(touch.CheckDoubleTouch(TouchHelper.TouchType.BOTTOM));
	}

	[Fact]
	public void TrainIsTheOtherColourAboutOneInTenButNeverTwiceRunning()
	{
		Match();
		var train = Host.Get<TrainScript>();
		var car = Host.Find("TrainCar0").GetComponent<MeshRenderer>();
		var other = new System.Collections.Generic.List<bool>();
		for (int i = 0; i < 300; i++)
		{
			// Forcing the interval counter high makes the train leave on the next frame.
			typeof(TrainScript).GetField("intervalCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(train, 30f);
			UnityHost.Step();
			other.Add(car.material.name == "train_other_color");
			// Moves the train to 7 on the opposite side from where it is, so the next frame treats
			// the run as finished.
			train.transform.SetLocalPositionZ(train.transform.localPosition.z > 0 ? -7f : 7f);
			UnityHost.Step();
		}
		// Of 300 runs, about 1 in 10 (about 30) are expected in the other colour; the range allows
		// for chance.
		Assert.InRange(other.Count(o => o), 12, 50);
		Assert.DoesNotContain(Enumerable.Range(1, 299), i => other[i] && other[i - 1]);
	}
}
