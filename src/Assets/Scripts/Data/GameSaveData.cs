/*
 * Keeps match settings and owned items as PlayerPrefs ints under fixed keys, and some keys get a
 * player or uniform number appended. The match-setting setters only write to PlayerPrefs in
 * memory. The methods that take _isSave call PlayerPrefs.Save only when that flag is true. Getters
 * supply defaults when a key is missing: mode NONE, not against the CPU, player 1 attacking first,
 * inning index 0, and no points or uniforms. Booleans are stored as 1 or 0.
 */
using UnityEngine;

/// <summary>
/// セーブデータ(PlayerPrefsに保存).
/// </summary>
public static class GameSaveData {

	/// <summary>
	/// メインゲームモード.
	/// </summary>
	public enum MainGameMode {
		/// <summary>
		/// Saved as the enum's int value, so reordering these members changes what already-saved
		/// values mean.
		/// </summary>
		NONE,
		SINGLE,			// CPU対戦
		MULTI,			// 2人対戦
		NETWORK,		// オンライン対戦
		TOURNAMENT,		// 大会
		TUTORIAL,		// チュートリアル
		SCHOOL_EDIT,	// 学校編集
		MINI_GAME		// お楽しみ
	}

	private const string PREF_SELECT_MAIN_GAME_MODE = "PREF_SELECT_MAIN_GAME_MODE";
	private const string PREF_IS_VS_CPU = "PREF_IS_VS_CPU";
	private const string PREF_CPU_STRENGTH = "PREF_CPU_STRENGTH";
	private const string PREF_CPU_TACTICS_TYPE = "PREF_CPU_TACTICS_TYPE";
	private const string PREF_FIRST_PLAYER_FIRST_ATTACK = "PREF_FIRST_PLAYER_FIRST_ATTACK";
	private const string PREF_SELECT_INNING_INDEX = "PREF_SELECT_INNING_INDEX";
	/// <summary>
	/// The trailing underscore takes the player number, giving for example
	/// "PREF_SELECT_UNIFORM_NO_1".
	/// </summary>
	private const string PREF_SELECT_UNIFORM_NO = "PREF_SELECT_UNIFORM_NO_";
	private const string PREF_HAVE_POINT = "PREF_HAVE_POINT";
	/// <summary>
	/// The uniform number is appended, so each uniform has its own count.
	/// </summary>
	private const string PREF_UNIFORM_HAVE_NUM = "PREF_UNIFORM_HAVE_NUM_";

	/// <summary>
	/// 選択できるイニング数(インデックス順).
	/// </summary>
	private static readonly int[] SELECT_INNING_NUM = { 1, 3, 5, 9 };

	/// <summary>
	/// 大会の規定イニング数(同点なら6回まで延長).
	/// </summary>
	private const int TOURNAMENT_INNING_NUM = 3;

	/// <summary>
	/// 保存フラグが立っていれば書き込む.
	/// </summary>
	private static void Save(bool _isSave) {
		// Without the flag, the value stays in PlayerPrefs memory until a later Save or until the
		// app quits.
		if(_isSave) {
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// メインゲームモードを設定.
	/// </summary>
	public static void SetSelectMainGameMode(MainGameMode _mode) {
		PlayerPrefs.SetInt(PREF_SELECT_MAIN_GAME_MODE, (int)_mode);
	}

	/// <summary>
	/// 選択中のメインゲームモード.
	/// </summary>
	public static MainGameMode GetSelectMainGameMode() {
		return (MainGameMode)PlayerPrefs.GetInt(PREF_SELECT_MAIN_GAME_MODE, (int)MainGameMode.NONE);
	}

	/// <summary>
	/// 選択中のメインゲームモードかどうか.
	/// </summary>
	public static bool CheckSelectMainGameMode(MainGameMode _mode) {
		return GetSelectMainGameMode() == _mode;
	}

	/// <summary>
	/// CPUと対戦するかどうか.
	/// </summary>
	public static bool IsVsCpu() {
		// Only a stored 1 reads as true; any other value, or a missing key, means not against the
		// CPU.
		return PlayerPrefs.GetInt(PREF_IS_VS_CPU, 0) == 1;
	}

	/// <summary>
	/// CPUと対戦するかを設定.
	/// </summary>
	public static void SetIsVsCpu(bool _isVsCpu) {
		PlayerPrefs.SetInt(PREF_IS_VS_CPU, _isVsCpu ? 1 : 0);
	}

	/// <summary>
	/// CPUの強さ.
	/// </summary>
	public static GameDataParams.AiStrength GetCpuStrength() {
		return (GameDataParams.AiStrength)PlayerPrefs.GetInt(PREF_CPU_STRENGTH, (int)GameDataParams.AiStrength.COMMON);
	}

	/// <summary>
	/// CPUの強さを設定.
	/// </summary>
	public static void SetCpuStrength(GameDataParams.AiStrength _strength) {
		PlayerPrefs.SetInt(PREF_CPU_STRENGTH, (int)_strength);
	}

	/// <summary>
	/// CPUの戦法タイプ.
	/// </summary>
	public static GameDataParams.AiTacticsType GetCpuTacticsType() {
		return (GameDataParams.AiTacticsType)PlayerPrefs.GetInt(PREF_CPU_TACTICS_TYPE, (int)GameDataParams.AiTacticsType.BALANCE);
	}

	/// <summary>
	/// CPUの戦法タイプを設定.
	/// </summary>
	public static void SetCpuTacticsType(GameDataParams.AiTacticsType _tacticsType) {
		PlayerPrefs.SetInt(PREF_CPU_TACTICS_TYPE, (int)_tacticsType);
	}

	/// <summary>
	/// 1Pが先攻かどうか.
	/// </summary>
	public static bool IsFirstPlayerFirstAttack() {
		// A missing key defaults to 1, so the first player attacks first until this is set.
		return PlayerPrefs.GetInt(PREF_FIRST_PLAYER_FIRST_ATTACK, 1) == 1;
	}

	/// <summary>
	/// 1Pが先攻かを設定.
	/// </summary>
	public static void SetFirstPlayerFirstAttack(bool _isFirstAttack) {
		PlayerPrefs.SetInt(PREF_FIRST_PLAYER_FIRST_ATTACK, _isFirstAttack ? 1 : 0);
	}

	/// <summary>
	/// イニング数の選択(0:1回 1:3回 2:5回 3:9回).
	/// </summary>
	public static void SetSelectInningIndex(int _index) {
		// The clamp keeps the stored index between 0 and 3. For example, -1 stores 0 and 7 stores
		// 3, so the lookup in GetSelectInningNum stays in range.
		PlayerPrefs.SetInt(PREF_SELECT_INNING_INDEX, Mathf.Clamp(_index, 0, SELECT_INNING_NUM.Length - 1));
	}

	/// <summary>
	/// 試合のイニング数.
	/// </summary>
	/// <param name="_isTournamentRule">大会なら大会の規定イニング数を返すか(falseなら選択したイニング数)</param>
	public static int GetSelectInningNum(bool _isTournamentRule = true) {
		// In tournament mode the fixed count of 3 wins over the chosen index, unless the caller
		// passes false to get the chosen setting.
		if(_isTournamentRule && CheckSelectMainGameMode(MainGameMode.TOURNAMENT)) {
			return TOURNAMENT_INNING_NUM;
		}
		// The index is not checked here; it depends on every write having gone through
		// SetSelectInningIndex.
		return SELECT_INNING_NUM[PlayerPrefs.GetInt(PREF_SELECT_INNING_INDEX, 0)];
	}

	/// <summary>
	/// プレイヤーの着るユニフォーム番号.
	/// </summary>
	public static int GetSelectUniformNo(int _playerNo) {
		return PlayerPrefs.GetInt(PREF_SELECT_UNIFORM_NO + _playerNo, 0);
	}

	/// <summary>
	/// プレイヤーの着るユニフォーム番号を設定.
	/// </summary>
	public static void SetSelectUniformNo(int _uniformNo, int _playerNo, bool _isSave) {
		PlayerPrefs.SetInt(PREF_SELECT_UNIFORM_NO + _playerNo, _uniformNo);
		Save(_isSave);
	}

	/// <summary>
	/// 選択キャラクター(0:女の子 1:男の子 2:ランダム).
	/// </summary>
	public static int GetSelectCharacter() {
		// Reads the key that Scene_Title defines, with 0 as the default.
		return PlayerPrefs.GetInt(Scene_Title.PREF_SELECT_CHARA_NO, 0);
	}

	/// <summary>
	/// 所持ポロリ.
	/// </summary>
	public static int GetHavePoint() {
		return PlayerPrefs.GetInt(PREF_HAVE_POINT, 0);
	}

	/// <summary>
	/// 所持ポロリを加える.
	/// </summary>
	public static void AddHavePoint(int _point, bool _isSave) {
		// Read, add, then write: a negative _point takes points away.
		PlayerPrefs.SetInt(PREF_HAVE_POINT, GetHavePoint() + _point);
		Save(_isSave);
	}

	/// <summary>
	/// ユニフォームの所持数.
	/// </summary>
	public static int GetUniformHaveNum(int _uniformNo) {
		return PlayerPrefs.GetInt(PREF_UNIFORM_HAVE_NUM + _uniformNo, 0);
	}

	/// <summary>
	/// ユニフォームの所持数を加える.
	/// </summary>
	public static void AddUniformHaveNum(int _uniformNo, int _num, bool _isSave) {
		// Same read-add-write as points, kept separately for each uniform number.
		PlayerPrefs.SetInt(PREF_UNIFORM_HAVE_NUM + _uniformNo, GetUniformHaveNum(_uniformNo) + _num);
		Save(_isSave);
	}
}
