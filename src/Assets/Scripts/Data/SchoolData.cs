/*
 * Gives each player's school a uniform number and a bat number for each batter. Player 1 in SINGLE
 * mode counts as the CPU school, whose values exist only in static fields filled by
 * CreateEnemyData. Every other case reads PlayerPrefs. CreateEnemyData is meant to run before a
 * match so that the CPU uniform differs from player 0's.
 */
using UnityEngine;

/// <summary>
/// 学校データ(ユニフォーム・打者ごとのバット).
/// 自分達の学校はPlayerPrefs、CPUの学校は試合ごとに作る.
/// </summary>
public static class SchoolData {

	/// <summary>
	/// ユニフォームの種類数(キャラクターのカラーパターン数と同じ).
	/// </summary>
	private const int UNIFORM_NUM = 43;

	/// <summary>
	/// バットの種類数.
	/// </summary>
	private const int BAT_NUM = 3;

	/// <summary>
	/// 打順の人数.
	/// </summary>
	private const int MEMBER_NUM = 9;

	private const string PREF_SCHOOL_UNIFORM_NO = "PREF_SCHOOL_UNIFORM_NO_";
	private const string PREF_SCHOOL_BAT_NO = "PREF_SCHOOL_BAT_NO_";

	private static int enemyUniformNo = 1;
	private static int[] enemyBatNo = new int[MEMBER_NUM];

	/// <summary>
	/// CPUの学校を作る(1Pと違うユニフォーム、打者ごとのバット).
	/// </summary>
	public static void CreateEnemyData() {
		// Random.Range(1, 43) adds 1 to 42 to player 0's uniform, modulo 43, so the result can
		// never equal it. For example, own uniform 42 with an offset of 5 gives 4. Passing NONE
		// makes sure player 0's saved uniform is read even in SINGLE mode.
		enemyUniformNo = (GetCommonUniformNo(0, GameSaveData.MainGameMode.NONE) + Random.Range(1, UNIFORM_NUM)) % UNIFORM_NUM;
		for(int i = 0; i < enemyBatNo.Length; i++) {
			enemyBatNo[i] = Random.Range(0, BAT_NUM);
		}
	}

	/// <summary>
	/// 選択中のモードでのプレイヤーの学校のユニフォーム番号.
	/// </summary>
	public static int GetCommonUniformNo(int _playerNo) {
		return GetCommonUniformNo(_playerNo, GameSaveData.GetSelectMainGameMode());
	}

	/// <summary>
	/// プレイヤーの学校のユニフォーム番号(CPU対戦の2PはCPUの学校、NONEなら常に自分達の学校).
	/// </summary>
	public static int GetCommonUniformNo(int _playerNo, GameSaveData.MainGameMode _mode) {
		if(IsEnemy(_playerNo, _mode)) {
			return enemyUniformNo;
		}
		// With no saved value, the uniform number equals the player number: player 0 gets 0 and
		// player 1 gets 1.
		return PlayerPrefs.GetInt(PREF_SCHOOL_UNIFORM_NO + _playerNo, _playerNo);
	}

	/// <summary>
	/// 打順の打者のバット番号.
	/// </summary>
	/// <param name="_playerNo">プレイヤー番号</param>
	/// <param name="_order">打順(0始まり)</param>
	public static int GetCommonCharacterBatNo(int _playerNo, int _order) {
		if(IsEnemy(_playerNo, GameSaveData.GetSelectMainGameMode())) {
			// _order must be 0 to 8, the size of enemyBatNo.
			return enemyBatNo[_order];
		}
		// The key joins player and order, for example "PREF_SCHOOL_BAT_NO_0_3", and a missing key
		// gives bat 0.
		return PlayerPrefs.GetInt(PREF_SCHOOL_BAT_NO + _playerNo + "_" + _order, 0);
	}

	private static bool IsEnemy(int _playerNo, GameSaveData.MainGameMode _mode) {
		return _playerNo == 1 && _mode == GameSaveData.MainGameMode.SINGLE;
	}
}
