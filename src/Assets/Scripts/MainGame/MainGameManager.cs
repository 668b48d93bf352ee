/*
 * Runs one baseball match scene as a state machine that advances once per frame. Init builds the
 * stage, assigns attack and defence for the selected game mode, and sets the opening camera.
 * Update then calls ProcessGameState, which runs a state's Init method on the first frame after
 * entry and its per-frame method on later frames, while stateElapsedTime counts seconds since
 * entry. States change only through SetGameState. After three outs or a walk-off, ChangePlayerTurn
 * flips the half-inning and checks the scores against the selected inning count to choose between
 * an interim report and RESULT. MoveCamera tweens the camera rig and field of view to fixed
 * presets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// 試合メインシーンのマネージャー
/// </summary>
public class MainGameManager : SingletonCustom<MainGameManager> {

	/// <summary>
	/// Only the parent transform of this camera is moved and rotated by MoveCamera; the camera
	/// itself only receives field-of-view changes through OnUpdateCameraFOV.
	/// </summary>
	[SerializeField][Header("カメラ")]
	private Camera mainCamera = null;

	/// <summary>
	/// ShowResult shows this backing in NETWORK mode before the result is sent, and only a
	/// successful reply hides it again, so it stays behind the failure dialog.
	/// </summary>
	[SerializeField][Header("全国遠征用リザルト用の黒背景(通信失敗のときのため)")]
	private GameObject onlineResultBack = null;

	/// <summary>
	/// 攻守タイプ
	/// </summary>
	public enum TurnType : int {
		OFFENSE = 0,
		DEFENSE = 1,
	}

	/// <summary>
	/// Index 0 is player 1 and index 1 is player 2; the two entries are always opposite, because
	/// Init sets them together and ChangePlayerTurn swaps both.
	/// </summary>
	private TurnType[] playerTurn = new TurnType[2];					// プレイヤーの攻守タイプ
	/// <summary>
	/// Starts at 1 and is incremented only when a BOTTOM half ends, so it counts whole innings, not
	/// halves.
	/// </summary>
	private int inningNum = 1;											// イニング数
	/// <summary>
	/// 表裏タイプ
	/// </summary>
	public enum InningType : int {
		TOP = 0,
		BOTTOM = 1,
	}

	private InningType inningType = InningType.TOP;						// イニングの表裏タイプ

	[SerializeField][Header("デバッグ_試合ステート")]
	private TMPro.TextMeshPro debugGameStateText = null;	// デバッグ用の試合ステートテキスト
	[SerializeField][Header("デバッグ_打順")]
	private TMPro.TextMeshPro debugBattingOrderText = null;	// デバッグ用の打順テキスト
	[SerializeField][Header("デバッグ_投球情報")]
	private TMPro.TextMeshPro debugPitchInfoText = null;	// デバッグ用の投球情報テキスト

	/// <summary>
	/// カメラタイプ
	/// </summary>
	public enum CameraType : int {
		BATTER_START					= 0,
		PITCHER_START					= 1,
		SINGLE_BATTER					= 2,
		SINGLE_PITCHER					= 3,
		MULTI_PLAYER0_BATTER			= 4,
		MULTI_PLAYER0_PITCHER			= 5,
		BATTER_BALL_HIT					= 6,
		PITCHER_BALL_HIT				= 7,
		MULTI_PLAYER0_BALL_HIT			= 8,
		MULTI_PLAYER1_BALL_HIT			= 9,
		BATTER_INTERVAL					= 10,
		PITCHER_INTERVAL				= 11,
	};
	/// <summary>
	/// Records the preset last passed to MoveCamera, even while that move's tween is still delayed
	/// or running.
	/// </summary>
	private CameraType cameraType = CameraType.BATTER_START;			// カメラタイプ
	/// <summary>
	/// Set and read only through StopGame, ResumeGame and IsStopGame; the start states and turn
	/// changes set it, and StateStart and CloseInterimReport clear it.
	/// </summary>
	private bool isStopGame = false;									// 試合中断フラグ
	/// <summary>
	/// False means the current state's Init method has not run yet; SetGameState clears it and
	/// ProcessGameState sets it after calling Init.
	/// </summary>
	private bool initGameState = false;									// 試合ステートの初期化フラグ
	/// <summary>
	/// Zeroed on a state's Init frame and then increased by Time.deltaTime every frame, so timed
	/// states compare against seconds since entry.
	/// </summary>
	private float stateElapsedTime = 0f;								// ステートの経過時間

	/// <summary>
	/// ゲームステートのタイプ
	/// </summary>
	public enum GameState : int {
		FIRST_HELP = 0,
		START = 1,
		BALL_PITCH = 2,
		HIT_CHECK = 3,
		HIT_EFFECT_SHOW = 4,
		RUNNER_MOVE = 5,
		ROULETTE = 6,
		INTERIM_REPORT = 7,
		RESULT = 8,
	};
	/// <summary>
	/// Init replaces this with FIRST_HELP or START.
	/// </summary>
	private GameState gameState = GameState.START;						// ゲームステート
	/// <summary>
	/// One 1-based batting position per player, kept in the range 1 to 9 by AddBattingOrder.
	/// </summary>
	private int[] nowBattingOrder = new int[2];							// 現在の打順
	public Vector2 TouchScale { get; set; }								// タッチ位置のスケール
	public bool IsWait { get; set; }									// アニメーションを伴わない演出等足止めさせるとき用のフラグ
	public int ServeRacketNo { get; set; }								// サーブ用のラケット1P側はマイナス、2P側はプラス
	public int SingleAreaNum { get; set; }								// 1本釣り用の投球エリアの座標
	/// <summary>
	/// Set by ChangePlayerTurn when the game ends with the bottom side ahead, including a
	/// nine-inning ten-run lead; other code reads it through IsXwin.
	/// </summary>
	private bool isXwin = false;										// サヨナラフラグ
	private bool isCalledGame = false;									// コールドゲームフラグ
	private bool isShowInterimReport = false;							// 中間報告が開かれているかのフラグ

	public const int THREE_INNING_CALLED_INNING_NUM = 2;	// 表1回裏→ここの値（ただしここが試合回数、ここまでに10点差ならコールド）
	public const int FIVE_INNING_CALLED_INNING_NUM = 3;		// 表1回裏→ここの値（ただしここが試合回数、ここまでに10点差ならコールド）
	public const int NINE_INNING_CALLED_INNING_NUM_0 = 5;	// 表1回裏→ここの値（ただしここが試合回数、ここまでに10点差ならコールド）
	public const int NINE_INNING_CALLED_INNING_NUM_1 = 7;	// 表1回表せめ→ここの値

	[SerializeField][Header("デバッグ_チェンジボタン")]
	private GameObject debugChangeButton = null;
	[SerializeField][Header("デバッグ_ステージ変更ボタン")]
	private GameObject debugChangeStageButton = null;
	[SerializeField][Header("デバッグ_ステージ変更ダイアログ")]
	private GameObject debugChangeStageDialog = null;

	/// <summary>
	/// PlayerPrefs key whose default 0 means the first-play help has not been completed;
	/// CallBackFirstHelp stores 1.
	/// </summary>
	private const string PREF_FIRST_HELP		= "PREF_FIRST_HELP";

	/// <summary>
	/// The FOV that the last MoveCamera tween ends at; the next tween starts from this value rather
	/// than from the camera's live value.
	/// </summary>
	float beforeCameraFOV = 60f;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// The stage is created first because MoveCamera reads the stage FOV for the batter
		// presets.
		SingletonCustom<StageManager>.Instance.CreateStage();

		// The first-play help appears only in SINGLE mode while the key is still 0; the camera
		// jumps to the start view and the match waits in FIRST_HELP.
		if(PlayerPrefs.GetInt(PREF_FIRST_HELP, 0) == 0 && GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
			if(GameSaveData.IsFirstPlayerFirstAttack()){
				MoveCamera(CameraType.BATTER_START);
			}else{
				MoveCamera(CameraType.PITCHER_START);
			}
			
			SetGameState(GameState.FIRST_HELP);
		}else{
			SetGameState(GameState.START);
		}

		// Both sides start from the first batter.
		for(int i = 0; i < nowBattingOrder.Length; i++) {
			nowBattingOrder[i] = 1;
		}
		// Player 1 attacks first exactly when the saved first-attack flag is set, and player 2
		// always gets the opposite.
		playerTurn[0] = (GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.OFFENSE : TurnType.DEFENSE);
		playerTurn[1] = (GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.DEFENSE : TurnType.OFFENSE);

		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
			SchoolData.CreateEnemyData();

			// A returning player gets the start view and then a 0.6 s sweep to their side after a
			// 1.5 s delay; a first-time player gets the help screen instead, and CallBackFirstHelp
			// makes that sweep once the help closes.
			if(PlayerPrefs.GetInt(PREF_FIRST_HELP, 0) == 1){
				// 攻守に応じてカメラを動かす
				if(playerTurn[0] == TurnType.OFFENSE){
					MoveCamera(CameraType.BATTER_START, 0f);
					MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
				}else{
					MoveCamera(CameraType.PITCHER_START, 0f);
					MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
				}

			}else{
				SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, CallBackFirstHelp, true);
			}

		} else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
			
			// 攻守に応じてカメラを動かす
			if(playerTurn[0] == TurnType.OFFENSE){
				// Two-player mode places the camera at the shared overhead view with no delay or
				// tween.
				MoveCamera(CameraType.BATTER_START, 0f);
				MoveCamera(CameraType.MULTI_PLAYER0_BATTER, 0f);
			}else{
				MoveCamera(CameraType.PITCHER_START, 0f);
				MoveCamera(CameraType.MULTI_PLAYER0_PITCHER, 0f);
			}

		} else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
			// In network matches the inning selection index is forced to 0 and the attack order is
			// decided here, replacing the turns set above.
			GameSaveData.SetSelectInningIndex(0);
		
			// 攻守をランダムで決める
			int firstAttackNo = 0;
			// The first network match on this device always has player 1 attacking first; later
			// matches use Random.Range(0, 2), which yields 0 or 1 with equal chance.
			if(PlayerPrefs.GetInt(TurnOrderRouletteManager.FIRST_PLAY, 0) == 0){
				firstAttackNo = 0;
				PlayerPrefs.SetInt(TurnOrderRouletteManager.FIRST_PLAY, 1);
			}else{
				firstAttackNo = UnityEngine.Random.Range(0, 2);
			}
			GameSaveData.SetFirstPlayerFirstAttack(firstAttackNo == 0);
			// Recomputed because the saved flag has just changed, so the values assigned above
			// could be stale.
			playerTurn[0] = (GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.OFFENSE : TurnType.DEFENSE);
			playerTurn[1] = (GameSaveData.IsFirstPlayerFirstAttack() ? TurnType.DEFENSE : TurnType.OFFENSE);

			if(playerTurn[0] == TurnType.OFFENSE){
				MoveCamera(CameraType.BATTER_START, 0f);
				MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
			}else{
				MoveCamera(CameraType.PITCHER_START, 0f);
				MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
			}

		} else {
			
			// 攻守に応じてカメラを動かす
			if(playerTurn[0] == TurnType.OFFENSE){
				// All remaining modes use the same start view and delayed sweep as single play.
				MoveCamera(CameraType.BATTER_START, 0f);
				MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
			}else{
				MoveCamera(CameraType.PITCHER_START, 0f);
				MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
			}
		}
		
		// Both sides' uniforms are taken from SchoolData's common uniform numbers.
		GameSaveData.SetSelectUniformNo(SchoolData.GetCommonUniformNo(0), 0, true);
		GameSaveData.SetSelectUniformNo(SchoolData.GetCommonUniformNo(1), 1, true);

		// These singletons are initialised after the turns are known; the ball stays hidden until
		// DelayCreateBatAndBall shows it during START.
		SingletonCustom<CpuArtificialIntelligence>.Instance.Init();
		SingletonCustom<StageManager>.Instance.ChangeLightDir();
		SingletonCustom<MoveChangeAnim>.Instance.Init();
		SingletonCustom<MoveChangeAnim>.Instance.MoveFromBench(1f);
		SingletonCustom<BallManager>.Instance.SetBallActice(false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		// This is the only place the state machine is driven: one state step per frame.
		ProcessGameState();
	}

	/// <summary>
	/// Completion callback for the help shown in Init: moves to START, stores that the help has
	/// been seen, and sweeps the camera from the start view to the player's side.
	/// </summary>
	private void CallBackFirstHelp(){
		SetGameState(GameState.START);
		PlayerPrefs.SetInt(PREF_FIRST_HELP, 1);
		if(playerTurn[0] == TurnType.OFFENSE){
			MoveCamera(CameraType.SINGLE_BATTER, 1.5f, 0.6f);
		}else{
			MoveCamera(CameraType.SINGLE_PITCHER, 1.5f, 0.6f);
		}
	}


	/// <summary>
	/// 試合ステートの処理
	/// </summary>
	private void ProcessGameState() {
		// Every case follows the same pattern: the first frame after SetGameState runs the Init
		// method and zeroes the timer, and later frames run the per-frame method. A SetGameState
		// call inside a per-frame method therefore takes effect on the next frame.
		switch(gameState) {
		case GameState.FIRST_HELP:
			if(initGameState == false) {
				StateFirstHelpInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateFirstHelp();
			}
			break;
		case GameState.START:
			if(initGameState == false) {
				StateStartInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateStart();
			}
			break;
		case GameState.BALL_PITCH:
			if(initGameState == false) {
				StateBallPitchInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateBallPitch();
			}
			break;
		case GameState.HIT_CHECK:
			if(initGameState == false) {
				StateHitCheckInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateHitCheck();
			}
			break;
		case GameState.HIT_EFFECT_SHOW:
			if(initGameState == false) {
				StateHitEffectInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateHitEffect();
			}
			break;
		case GameState.RUNNER_MOVE:
			if(initGameState == false) {
				StateRunnerMoveInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateRunnerMove();
			}
			break;
		case GameState.ROULETTE:
			if(initGameState == false) {
				StateRouletteInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateRoulette();
			}
			break;
		case GameState.INTERIM_REPORT:
			if(initGameState == false) {
				StateInterimReportInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateInterimReport();
			}
			break;
		case GameState.RESULT:
			if(initGameState == false) {
				StateResultInit();

				initGameState = true;
				stateElapsedTime = 0f;
			} else {
				StateResult();
			}
			break;
		}

		// Runs after the state step on every frame, including the Init frame, so a state's first
		// per-frame call already sees one frame of elapsed time.
		CheckElapsedTime();
	}





	#region 試合ステート処理

	/// <summary>
	/// ファーストヘルプステートの初期化
	/// </summary>
	private void StateFirstHelpInit() {
		// FIRST_HELP does nothing per frame; it is left only when CallBackFirstHelp calls
		// SetGameState.
		StopGame();
	}

	/// <summary>
	/// ファーストヘルプステート
	/// </summary>
	private void StateFirstHelp(){
	}

	/// <summary>
	/// スタートステートの初期化
	/// </summary>
	private void StateStartInit() {
		// The play-ball text lasts 2 s, the bat and ball appear at 1.5 s through Invoke, and the
		// match stays paused until StateStart reaches 4 s.
		SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.PLAY_BALL, 2f);
		Invoke(nameof(DelayCreateBatAndBall), 1.5f);
		StopGame();
	}
	
	/// <summary>
	/// スタートステート
	/// </summary>
	private void StateStart() {
		// At 60 fps this fires about 240 frames after entry; the game is then resumed and the
		// chairs are hidden.
		if(stateElapsedTime >= 4f) {
			SetGameState(GameState.BALL_PITCH);
			ResumeGame();
			SingletonCustom<StageManager>.Instance.SetChairActive(false);
		}
	}
	
	/// <summary>
	/// ボール配置ステートの初期化
	/// </summary>
	private void StateBallPitchInit() {
		// Every pitch resets the ball and, after a 0.2 s delay, sweeps the camera over 0.7 s
		// toward player 1's side for the current mode.
		SingletonCustom<BallManager>.Instance.InitBall();

		// 攻守に応じてカメラを動かす
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
			if(GetPlayerTurn(0) == TurnType.OFFENSE) {
				MoveCamera(CameraType.SINGLE_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			} else {
				MoveCamera(CameraType.SINGLE_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			}
		} else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
			if(GetPlayerTurn(0) == TurnType.OFFENSE) {
				MoveCamera(CameraType.MULTI_PLAYER0_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			} else {
				MoveCamera(CameraType.MULTI_PLAYER0_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			}
		} else {
			if(GetPlayerTurn(0) == TurnType.OFFENSE) {
				MoveCamera(CameraType.SINGLE_BATTER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			} else {
				MoveCamera(CameraType.SINGLE_PITCHER, 0.2f, 0.7f, iTween.EaseType.easeOutQuad);
			}
		}

		// 切り替わり時に色を変える
		SingletonCustom<ScoreManager>.Instance.SetChangeScoreColorFlg(false);
	}
	
	/// <summary>
	/// ボール配置ステート
	/// </summary>
	private void StateBallPitch() {
	}
	
	/// <summary>
	/// 当たり判定ステートの初期化
	/// </summary>
	private void StateHitCheckInit() {
	}

	/// <summary>
	/// 当たり判定ステート
	/// </summary>
	private void StateHitCheck() {
	}
	
	/// <summary>
	/// ヒットエフェクト表示ステートの初期化
	/// </summary>
	private void StateHitEffectInit() {
	}
	
	/// <summary>
	/// ヒットエフェクト表示ステート
	/// </summary>
	private void StateHitEffect() {

		// Because && binds tighter than ||, this reads (BALL with 4 or more balls) or (STRIKE with
		// 3 or more strikes); in those cases the state waits, returning before the timer check
		// while elapsed time keeps growing.
		if(SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.BALL && SingletonCustom<BallCountManager>.Instance.GetBallCount() >= 4
			|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.STRIKE && SingletonCustom<BallCountManager>.Instance.GetStrikeCount() >= 3) {
			return;
		}

		// Home runs, hits and walks keep their text up for twice the runner move time, so a 1.5 s
		// move shows for 3 s; every other text shows for 2 s.
		float showTextEffectTime = 0f;
		if(SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.HOMERUN
			|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT
			|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT
			|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT
			|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.FOUR_BALL) {
			showTextEffectTime = 2 * SingletonCustom<RunnerManager>.Instance.GetRunnerMoveTime();
		} else {
			showTextEffectTime = 2f;
		}
		if(stateElapsedTime >= showTextEffectTime) {
			SingletonCustom<MainTextUI>.Instance.HideTextEffect();

			// Only outcomes that end a plate appearance advance the batting order. A new bat is
			// created only while fewer than 3 outs are recorded and no walk-off has happened,
			// because otherwise ChangePlayerTurn follows.
			if(SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.HOMERUN
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.FOUR_BALL
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.OUT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.BATTER_OUT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.DOUBLE_PLAY) {
				SingletonCustom<MainGameManager>.Instance.AddBattingOrder();
				// 守備側の時は出さない
				if(SingletonCustom<BallCountManager>.Instance.GetOutCount() < 3 && !SingletonCustom<ScoreManager>.Instance.IsWalkOffGame(0)) {
					// GetBattingOrder is 1-based, so subtracting 1 gives the 0-based index for the
					// bat lookup.
					SingletonCustom<BatManager>.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
					SingletonCustom<CharacterNameManager>.Instance.SetBatterNameData();
				}
			}

			// Three outs or a walk-off hand control to ChangePlayerTurn; otherwise play returns to
			// the next pitch.
			if(SingletonCustom<BallCountManager>.Instance.GetOutCount() >= 3) {
				ChangePlayerTurn();
			} else if(SingletonCustom<ScoreManager>.Instance.IsWalkOffGame(0)) {
				ChangePlayerTurn();
			} else {
				SetGameState(GameState.BALL_PITCH);
			}

			// This cleanup runs for every outcome once the text time has passed.
			SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
			SingletonCustom<ScoreManager>.Instance.HideAddScoreObj();
			SingletonCustom<LayoutManager>.Instance.SetActiveWhenHomerunUI(true);
			SingletonCustom<HomerunTeammateChara>.Instance.HideChara();
		}
	}
	
	/// <summary>
	/// ランナー移動ステートの初期化
	/// </summary>
	private void StateRunnerMoveInit() {
	}
	
	/// <summary>
	/// ランナー移動ステート
	/// </summary>
	private void StateRunnerMove() {
	}

	/// <summary>
	/// ルーレットステートの初期化
	/// </summary>
	private void StateRouletteInit() {
	}

	/// <summary>
	/// ルーレットステート
	/// </summary>
	private void StateRoulette() {
	}

	/// <summary>
	/// 中間報告ステートの初期化
	/// </summary>
	private void StateInterimReportInit() {
	}

	/// <summary>
	/// 中間報告ステート
	/// </summary>
	private void StateInterimReport() {
	}

	/// <summary>
	/// リザルトステートの初期化
	/// </summary>
	private void StateResultInit() {
		// ChangePlayerTurn has already flipped the half before RESULT, so TOP here means a bottom
		// half just ended. A walk-off on a one- to three-base hit adds 3 s: GAME_SET then shows at
		// 3 s and the result and text hide at 5.5 s, instead of 0 s and 2.5 s.
		float beforeDelayTime = 0f;
		// サヨナラのとき
		if(GetNowInningType() == InningType.TOP && SingletonCustom<ScoreManager>.Instance.GetTotalScore(GetInningTypePlayerNo(InningType.BOTTOM)) > SingletonCustom<ScoreManager>.Instance.GetTotalScore(GetInningTypePlayerNo(InningType.TOP))) {
			if(SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT
				|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT) {
				// サヨナラの移動時間分待つ
				beforeDelayTime = 3f;
			}
		}
		StartCoroutine(ShowResult(2.5f + beforeDelayTime));
		SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.GAME_SET, beforeDelayTime);
		Invoke(nameof(DelayHideTextEffect), (2.5f + beforeDelayTime));
	}

	/// <summary>
	/// リザルトステート
	/// </summary>
	private void StateResult() {
	}

	#endregion





	#region ゲームステート処理

	/// <summary>
	/// 試合ステートを初期化する
	/// </summary>
	/// <param name="_state">ゲームステートenum</param>
	public void SetGameState(GameState _state) {
		// Only marks the state; its Init runs on the next Update, so calls made later in the same
		// frame run before the new state's Init.
		initGameState = false;
		gameState = _state;
	}

	/// <summary>
	/// ゲームステートを返す
	/// </summary>
	/// <returns>ゲームステートのenum</returns>
	public GameState GetGameState() {
		return gameState;
	}

	/// <summary>
	/// ゲームステートの経過時間を積算する
	/// </summary>
	private void CheckElapsedTime() {
		stateElapsedTime += Time.deltaTime;
	}

	/// <summary>
	/// バットとボールの生成を遅らせる
	/// </summary>
	private void DelayCreateBatAndBall() {
		// Invoked 1.5 s into START; creates the bat for the current attacker's batter and then
		// makes the ball visible.
		SingletonCustom<BatManager>.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
		SingletonCustom<CharacterNameManager>.Instance.SetBatterNameData();

		SingletonCustom<BallManager>.Instance.SetBallActice(true);
	}

	/// <summary>
	/// ゲームステートの再スタート
	/// </summary>
	public void ChangePlayerTurn() {
		// After the flip below, inningNum and inningType describe the half about to be played. For
		// example, the end of top 1 gives BOTTOM 1, and the end of bottom 1 gives TOP 2.
		StopGame();

		// 裏の状態であればインクリメント
		if(inningType == InningType.BOTTOM) {
			inningNum++;
		}

		inningType = (inningType == InningType.TOP ? InningType.BOTTOM : InningType.TOP);

		int selectInningNum = GameSaveData.GetSelectInningNum();

		int topScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(GetInningTypePlayerNo(InningType.TOP));
		int bottomScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(GetInningTypePlayerNo(InningType.BOTTOM));

		// サヨナラゲーム or 決着
		// 裏 && イニング数が選択イニング数を超えた && 裏の得点数が表の得点数を越えた
		if(GetInningNum() >= selectInningNum && GetNowInningType() == InningType.BOTTOM && topScore < bottomScore) {
			isXwin = true;
			SetGameState(GameState.RESULT);
			Debug.Log("result_0");
		} else if(
			(GameSaveData.GetSelectInningNum() == 3 && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP && GetInningNum() < selectInningNum)
			|| (GameSaveData.GetSelectInningNum() == 5 && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP && GetInningNum() < selectInningNum)
			|| (GameSaveData.GetSelectInningNum() == 9 && topScore - bottomScore >= 10 && GetNowInningType() == InningType.TOP && GetInningNum() < selectInningNum)) {	// 全国遠征ルール追加
			// A called game when the top side leads by 10 or more as a new inning begins before
			// the last one. For example, with 5 innings and a 12-2 lead after bottom 3, the next
			// half is TOP 4 and 4 < 5, so the game is called.
			isCalledGame = true;
			SetGameState(GameState.RESULT);
			Debug.Log("result_1");
		} else if(GameSaveData.GetSelectInningNum() == 9 && bottomScore - topScore >= 10 && GetNowInningType() == InningType.BOTTOM) {	// 全国遠征ルール追加
			// In nine-inning games, a bottom-side lead of 10 or more when its half is about to
			// start ends the game as both a walk-off and a called game.
			isXwin = true;
			isCalledGame = true;
			SetGameState(GameState.RESULT);
			Debug.Log("result_2");
		} else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && topScore > bottomScore && GetInningNum() >= 4 && GetInningNum() <= 6 && GetNowInningType() == InningType.TOP) {
			// In tournament mode the top side ends the game by leading at the start of innings 4
			// to 6.
			SetGameState(GameState.RESULT);
			Debug.Log("result_3");
		} else if(GetInningNum() <= selectInningNum && SingletonCustom<BallCountManager>.Instance.GetOutCount() >= 3
			|| ( GameSaveData.GetSelectInningNum() == 9 && topScore == bottomScore && GetInningNum() <= 12)
			|| ( GameSaveData.GetSelectInningNum() == 9 && GetInningNum() >= 9 && GetNowInningType() == InningType.BOTTOM)	// 全国遠征ルール追加
			|| ( GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && topScore == bottomScore && GetInningNum() <= 6)
			|| (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && topScore > bottomScore && GetInningNum() >= 4 && GetInningNum() <= 6)) {
			// Play continues when one of these holds: three outs within the selected innings; a
			// nine-inning tie up to inning 12; nine-inning bottom halves from inning 9; or the
			// tournament tie and lead rules up to inning 6. The turns then swap, CHANGE shows for
			// 2 s, and the interim report opens after 2.2 s.
			SetGameState(GameState.INTERIM_REPORT);

			Debug.Log("inningNum " + GetInningNum());
			for(int i = 0; i < playerTurn.Length; i++) {
				if(playerTurn[i] == TurnType.OFFENSE) {
					playerTurn[i] = TurnType.DEFENSE;
				} else {
					playerTurn[i] = TurnType.OFFENSE;
				}
			}
			SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.CHANGE, 0f);
			Invoke(nameof(DelayHideTextEffect), 2f);

			// ScoreManagerを先にFadeOutさせるとちらつく
			SingletonCustom<ScoreManager>.Instance.UpdateScoreDisplay();
			// 移動させる
			SingletonCustom<LayoutManager>.Instance.AdjustUI();

			SingletonCustom<PitcherUI>.Instance.SetActivePitcherArrow(false);
			SingletonCustom<PitcherUI>.Instance.SetParameterGauge();

			// カメラを動かす
			if(playerTurn[0] == TurnType.DEFENSE) {
				MoveCamera(CameraType.BATTER_INTERVAL, 0f, 0.5f, iTween.EaseType.easeOutQuad);
			} else {
				MoveCamera(CameraType.PITCHER_INTERVAL, 0f, 0.5f, iTween.EaseType.easeOutQuad);
			}

			StartCoroutine(ShowInterimReport(2.2f));
			isShowInterimReport = true;

			// バトルベンチから交代時の移動アニメーション
			SingletonCustom<MoveChangeAnim>.Instance.MoveToBench(0.5f, 1.5f);

			Debug.Log("result_4");
		} else {
			// ウォークオフゲーム
			if(GetNowInningType() == InningType.TOP && bottomScore > topScore) {
				if(SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.ONE_BASE_HIT
					|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.TWO_BASE_HIT
					|| SingletonCustom<MainTextUI>.Instance.GetTextType() == MainTextUI.TextType.THREE_BASE_HIT) {
					SingletonCustom<WalkOffTeammateChara>.Instance.MoveChara();
				}
			}
			SetGameState(GameState.RESULT);
			Debug.Log("result_5");
		}

		// Ball, strike and out counts are reset whichever branch ran.
		SingletonCustom<BallCountManager>.Instance.InitAllCount();
		SingletonCustom<BallCountManager>.Instance.UpdateCountDisplay();
	}

	/// <summary>
	/// 任意の時間だけ待つ
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator ShowInterimReport(float _delay = 0f) {
		// Waits out the CHANGE text and camera move, then opens the report with CloseInterimReport
		// as its close callback.
		yield return new WaitForSeconds(_delay);

		SingletonCustom<InterimReportManager>.Instance.ShowInterimReport(CloseInterimReport);
	}

	private void DelayHideTextEffect(){
		SingletonCustom<MainTextUI>.Instance.HideTextEffect();
	}

	/// <summary>
	/// 中間報告を閉じる
	/// </summary>
	private void CloseInterimReport() {
		// Resumes the game, snaps the camera to the interval view, and re-enters BALL_PITCH, whose
		// Init then sweeps the camera to the pitch view.
		ResumeGame();

		// カメラを動かす
		if(GetPlayerTurn(0) == TurnType.OFFENSE) {
			MoveCamera(CameraType.BATTER_INTERVAL);
		} else {
			MoveCamera(CameraType.PITCHER_INTERVAL);
		}

		SetGameState(GameState.BALL_PITCH);

		SingletonCustom<StageManager>.Instance.ChangeLightDir();

		// バットとボールを生成する
		SingletonCustom<BatManager>.Instance.CreateBat(SchoolData.GetCommonCharacterBatNo(SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo(), GetBattingOrder() - 1));
		SingletonCustom<CharacterNameManager>.Instance.SetBatterNameData();
		SingletonCustom<BallManager>.Instance.SetBallActice(true);
	}

	/// <summary>
	/// 任意時間だけ待つコルーチン
	/// </summary>
	/// <param name="_delay">秒数</param>
	/// <returns>遅延用のコルーチン</returns>
	private IEnumerator ShowResult(float _delay = 0f) {
		yield return new WaitForSeconds(_delay);

		// Offline modes show the result directly; NETWORK mode first shows the black backing and
		// reports the result through OnlineResult.
		if(!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
			SingletonCustom<ResultManager>.Instance.ShowResult();
		} else {
			OnlineResult();
			onlineResultBack.SetActive(true);
		}
	}

	/// <summary>
	/// オンライン用のリザルト
	/// </summary>
	private void OnlineResult() {
		// The outcome is judged from player 1's side: more runs is WIN, fewer is LOSE, and equal
		// is DRAW. Home runs, hits and strikeouts are sent twice, once with the true flag and once
		// with the false flag.
		var result = NiftyNetwork.BATTLE_RESULT.WIN;
		if(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) > SingletonCustom<ScoreManager>.Instance.GetTotalScore(1)) {
			result = NiftyNetwork.BATTLE_RESULT.WIN;
		} else if(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) < SingletonCustom<ScoreManager>.Instance.GetTotalScore(1)) {
			result = NiftyNetwork.BATTLE_RESULT.LOSE;
		} else {
			result = NiftyNetwork.BATTLE_RESULT.DRAW;
		}
		SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(result,
			SingletonCustom<ScoreManager>.Instance.GetHomerunNum(true), SingletonCustom<ScoreManager>.Instance.GetHitNum(true), SingletonCustom<ScoreManager>.Instance.GetStruckOutNum(true),
			SingletonCustom<ScoreManager>.Instance.GetHomerunNum(false), SingletonCustom<ScoreManager>.Instance.GetHitNum(false), SingletonCustom<ScoreManager>.Instance.GetStruckOutNum(false),
			new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) => {
				bool isError = false;
				// On a FALSE result, a dialog offers the title scene or a retry, and retry calls
				// OnlineResult again to resend everything. The return leaves the backing up, and
				// only a non-FALSE reply reaches ShowResult.
				if(_data.result == NiftyNetwork.RESULT.FALSE && !isError) {
					SingletonCustom<DM>.Instance.OpenDialog(
						DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました" + System.Environment.NewLine + "通信環境のよい場所" + System.Environment.NewLine + "でお試しください",
						DM.PARAM_LIST.BUTTON_TEXT, DM.List("タイトル", "リトライ"),
						DM.PARAM_LIST.CALL_BACK, DM.List(new Action(() => {
							SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
						}), new Action(() => {
							OnlineResult();
						}))
						, DM.PARAM_LIST.SHOW_BACK_FADE, true
					);
					isError = true;
				}

				if(isError) {
					return;
				}
				onlineResultBack.SetActive(false);
				SingletonCustom<ResultManager>.Instance.ShowResult();
				Debug.Log("ヒットなどデータ送信");
			})
		);
	}

	#endregion





	#region 試合情報

	/// <summary>
	/// プレイヤーの攻守タイプを返す
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <returns>1P,2Pの攻守タイプのenum</returns>
	public TurnType GetPlayerTurn(int _playerNo) {
		// There is no range check; _playerNo must be 0 or 1.
		return playerTurn[_playerNo];
	}

	/// <summary>
	/// イニングの数値を返す
	/// </summary>
	/// <returns>イニング数</returns>
	public int GetInningNum() {
		return inningNum;
	}

	/// <summary>
	/// 試合イニング数を含めて、最終回かフラグを返す
	/// </summary>
	/// <returns>最終回かフラグ</returns>
	public bool IsFinalInning() {
		// With 3 innings selected this is true from inning 3 onward, extra innings included.
		return inningNum >= GameSaveData.GetSelectInningNum();
	}

	/// <summary>
	/// 試合の表裏タイプを返す
	/// </summary>
	/// <returns>表裏タイプのenum</returns>
	public InningType GetNowInningType() {
		return inningType;
	}

	/// <summary>
	/// プレイヤーに割り当てられた表裏タイプを返す
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <returns>プレイヤーに割り当てられた表裏タイプのenum</returns>
	public InningType GetPlayerInningType(int _playerNo) {
		// The player who attacks first bats in the TOP half.
		if(GameSaveData.IsFirstPlayerFirstAttack()) {
			return _playerNo == 0 ? InningType.TOP : InningType.BOTTOM;
		} else {
			return _playerNo == 1 ? InningType.TOP : InningType.BOTTOM;
		}
	}

	/// <summary>
	/// 表裏タイプのenumからプレイヤーナンバーを返す
	/// </summary>
	/// <param name="_inningType">表裏タイプのenum</param>
	/// <returns>プレイヤーナンバー</returns>
	public int GetInningTypePlayerNo(InningType _inningType) {
		// Inverse of GetPlayerInningType: returns whichever player is assigned the given half.
		if(GetPlayerInningType(0) == _inningType) {
			return 0;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// 今の攻撃側のプレイヤーナンバーを返す
	/// </summary>
	/// <returns>今の攻撃側のプレイヤーナンバー</returns>
	public int GetNowOffencePlayerNo() {
		// The attacker is the player assigned to the half now being played.
		if(GetInningTypePlayerNo(GetNowInningType()) == 0){
			return 0;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// 今の守備側のプレイヤーナンバーを返す
	/// </summary>
	/// <returns>今の守備側のプレイヤーナンバー</returns>
	public int GetNowDiffencePlayerNo() {
		if(GetInningTypePlayerNo(GetNowInningType()) == 0) {
			return 1;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// サヨナラゲームかを返す
	/// </summary>
	/// <returns>サヨナラゲームかのフラグ</returns>
	public bool IsXwin() {
		return isXwin;
	}

	/// <summary>
	/// サヨナラゲームかのフラグを変更する
	/// </summary>
	/// <param name="_value">サヨナラゲームかのフラグ</param>
	public void SetXwin(bool _value) {
		isXwin = _value;
	}

	/// <summary>
	/// コールドゲームかを返す
	/// </summary>
	/// <returns>コールドゲームかのフラグ</returns>
	public bool IsCalledGame() {
		return isCalledGame;
	}

	/// <summary>
	/// コールドゲームかのフラグを変更する
	/// </summary>
	/// <param name="_value">コールドゲームかのフラグ</param>
	public void SetCalledGame(bool _value) {
		isCalledGame = _value;
	}

	#endregion





	#region 試合継続

	/// <summary>
	/// ゲームステートを中断する
	/// </summary>
	public void StopGame() {
		// Only sets the flag; nothing in this class reads it except IsStopGame.
		isStopGame = true;
	}

	/// <summary>
	/// ゲームステートを再開する
	/// </summary>
	public void ResumeGame() {
		isStopGame = false;
	}

	/// <summary>
	/// ゲームステートが中断しているかを返す
	/// </summary>
	/// <returns>ゲームステートが中断しているかのフラグ</returns>
	public bool IsStopGame() {
		return isStopGame;
	}

	#endregion





	#region カメラ和

	/// <summary>
	/// カメラタイプのenum返す
	/// </summary>
	/// <returns>カメラタイプのenum</returns>
	public CameraType GetCameraType() {
		return cameraType;
	}

	/// <summary>
	/// カメラを動かす
	/// </summary>
	/// <param name="_type">移動させたいカメラタイプ</param>
	public void MoveCamera(CameraType _type, float _delayTime = 0f, float _moveTime = 0f, iTween.EaseType _easeType = iTween.EaseType.linear, Vector3? _rot = null) {
		// The three batter-side start presets keep the stage FOV and all other presets zoom to 60.
		// _rot replaces the whole preset rotation, but only its x and y are used.
		cameraType = _type;

		Vector3 newPos = Vector3.zero;
		Vector3 newEuler = Vector3.zero;
		float moveToFOV = 60f;

		float firstFOV = SingletonCustom<StageManager>.Instance.GetCameraFOV();

		switch(_type) {
		case CameraType.BATTER_START:
			newPos = new Vector3(0f, 18f, 0f);
			newEuler = _rot ?? new Vector3(90f, 0f, 0f);
			moveToFOV = firstFOV;
			break;
		case CameraType.PITCHER_START:
			newPos = new Vector3(0f, 18f, 0f);
			newEuler = _rot ?? new Vector3(90f, 180f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.SINGLE_BATTER:
			newPos = new Vector3(0f, 9.27f, -4.5f);
			newEuler = _rot ?? new Vector3(39.706f, 0f, 0f);
			moveToFOV = firstFOV;
			break;
		case CameraType.SINGLE_PITCHER:
			newPos = new Vector3(0f, 8.359985f, -0.258f);
			newEuler = _rot ?? new Vector3(36.91f, 180f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.MULTI_PLAYER0_BATTER:
			newPos = new Vector3(0f, 9.96f, -2.02f);
			newEuler = _rot ?? new Vector3(90f, 0f, 0f);
			moveToFOV = firstFOV;
			break;
		case CameraType.MULTI_PLAYER0_PITCHER:
			newPos = new Vector3(0f, 9.96f, -2.02f);
			newEuler = _rot ?? new Vector3(90f, 180f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.BATTER_BALL_HIT:
			newPos = new Vector3(0f, 13.2f, -2.9f);
			newEuler = _rot ?? new Vector3(70.688f, 0f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.PITCHER_BALL_HIT:
			newPos = new Vector3(0f, 14.31f, 0.46f);
			newEuler = _rot ?? new Vector3(90f, 180f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.MULTI_PLAYER0_BALL_HIT:
			newPos = new Vector3(0f, 14.14f, -0.21f);
			newEuler = _rot ?? new Vector3(90f, 0f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.MULTI_PLAYER1_BALL_HIT:
			newPos = new Vector3(0f, 14.14f, 0.48f);
			newEuler = _rot ?? new Vector3(90f, 180f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.BATTER_INTERVAL:
			newPos = new Vector3(0f, 15.75f, -0.42f);
			newEuler = _rot ?? new Vector3(90f, 0f, 0f);
			moveToFOV = 60f;
			break;
		case CameraType.PITCHER_INTERVAL:
			newPos = new Vector3(0f, 15.75f, 0.09f);
			newEuler = _rot ?? new Vector3(90f, 180f, 0f);
			moveToFOV = 60f;
			break;
		}

		// The rig is moved in local space, using the delay, duration and easing given by the
		// caller.
		iTween.MoveTo(mainCamera.transform.parent.gameObject, iTween.Hash(
			"position", newPos
			, "delay", _delayTime
			, "time", _moveTime
			, "islocal", true
			, "easetype", _easeType
		));
		// Yaw is set at once and only pitch is tweened, so switching sides turns the view between
		// 0 and 180 degrees instantly.
		mainCamera.transform.parent.SetLocalEulerAnglesY(newEuler.y);
		iTween.RotateTo(mainCamera.transform.parent.gameObject, iTween.Hash(
			"x", newEuler.x
			, "delay", _delayTime
			, "time", _moveTime
			, "islocal", true
			, "easetype", _easeType
		));
		// 画角の移動(Zoom)
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", beforeCameraFOV
			, "to", moveToFOV
			, "delay", _delayTime
			, "time", _moveTime
			, "easetype", _easeType
			, "onupdate", "OnUpdateCameraFOV"
			, "onupdatetarget", gameObject
		));
		// Stored as the target, not the value reached, so the next zoom starts from here even if
		// this tween is cut short.
		beforeCameraFOV = moveToFOV;

	}

	/// <summary>
	/// カメラのFOV(画角)を更新する
	/// </summary>
	/// <param name="_value"></param>
	void OnUpdateCameraFOV(float _value) {
		// Called by iTween through the "OnUpdateCameraFOV" name string in MoveCamera, so renaming
		// this method stops the zoom from being applied.
		mainCamera.fieldOfView = _value;
	}
	#endregion

	/// <summary>
	/// 試合用のカメラを返す
	/// </summary>
	/// <returns>試合用のカメラ</returns>
	public Camera GetStageCamera() {
		return mainCamera;
	}

	/// <summary>
	/// 打順を進める
	/// </summary>
	public void AddBattingOrder() {
		// The attacking player is found from player 1's turn. The order wraps from 9 to 1, so 9
		// becomes 10 and is reset to 1.
		int playerNo = GetPlayerTurn(0) == TurnType.OFFENSE ? 0 : 1;
		nowBattingOrder[playerNo]++;
		if(nowBattingOrder[playerNo] > 9) {
			nowBattingOrder[playerNo] = 1;
		}
	}

	/// <summary>
	/// 現在の打順を返す
	/// </summary>
	/// <returns>現在の打順</returns>
	public int GetBattingOrder() {
		// Returns the 1-based position of whichever side is attacking now.
		int playerNo = GetPlayerTurn(0) == TurnType.OFFENSE ? 0 : 1;
		return nowBattingOrder[playerNo];
	}

	/// <summary>
	/// 中間報告が開かれているかの確認用のフラグを返す
	/// </summary>
	/// <returns>中間報告が開かれているかの確認用のフラグ</returns>
	public bool IsShowInterimReport() {
		return isShowInterimReport;
	}

	/// <summary>
	/// 中間報告が開かれているかの確認用のフラグを変更する
	/// </summary>
	/// <param name="_value">中間報告が開かれているかの確認用のフラグ</param>
	public void SetShowInterimReport(bool _value) {
		isShowInterimReport = _value;
	}

	public void OnPointEnter() {
	}

	private void CompleteVideoAd(bool _success) {
	}

	#region リセット
	/// <summary>
	/// 再生の再開に該当するか
	/// </summary>
	/// <returns>中断できるならtrue</returns>
	public bool IsSuspendTiming() {
		// Always returns false here.
		return false;
	}

	/// <summary>
	/// 初期状態に戻す
	/// </summary>
	public void Reset() {
	}

	public void CreateSuspendData() {
	}
	#endregion

	#region デバッグ用

	public void DebugChangeTurn(){
		// Forces three outs with the OUT text; while in HIT_EFFECT_SHOW, this leads through the
		// normal path to ChangePlayerTurn.
		SingletonCustom<BallCountManager>.Instance.AddOutCount(3);
		SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.OUT);
	}

	public void DebugChangeStage(){
		debugChangeStageDialog.SetActive(true);
	}

	public void DebugStageSelect(int _no){
		// Stores the chosen stage under a debug PlayerPrefs key and reloads the main game scene.
		PlayerPrefs.SetInt("DEBUG_SELECT_STAGE", _no);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	public void DebugCloseStageSelect(){
		debugChangeStageDialog.SetActive(false);
	}

	#endregion
}
