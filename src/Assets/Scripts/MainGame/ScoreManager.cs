/*
 * Keeps each player's runs as a list per inning, plus a table counting homeruns, hits and
 * strikeouts, and shows the totals and the current inning on screen. AddScore writes into the
 * inning MainGameManager reports as current, shows the added amount and highlights the totals.
 * Totals are summed from the lists on every call rather than cached. IsWalkOffGame compares these
 * sums to decide whether runs about to be added end the game.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 得点マネージャー(プレイヤーごと・イニングごとの得点と打撃記録)
/// </summary>
public class ScoreManager : SingletonCustom<ScoreManager> {

	/// <summary>
	/// 打撃記録のタイプ
	/// </summary>
	public enum RecordType : int {
		/// <summary>
		/// These values serve as the second index of recordNum, so they must stay within 0 to 2 to
		/// fit its size.
		/// </summary>
		HOMERUN = 0,
		HIT = 1,
		STRUCK_OUT = 2,
	}

	[SerializeField, Header("合計得点テキスト(1P,2P)")]
	private TMPro.TextMeshPro[] totalScoreText = null;
	[SerializeField, Header("イニングテキスト")]
	private TMPro.TextMeshPro inningText = null;
	[SerializeField, Header("加算得点オブジェクト")]
	private GameObject addScoreObj = null;
	[SerializeField, Header("加算得点テキスト")]
	private TMPro.TextMeshPro addScoreText = null;
	[SerializeField, Header("得点が入った時の色")]
	private Color changeScoreColor = Color.yellow;

	/// <summary>
	/// Entry n-1 holds inning n. A list shorter than the inning number means the missing innings
	/// scored nothing.
	/// </summary>
	private List<int>[] inningScore = { new List<int>(), new List<int>() };	// イニングごとの得点(プレイヤー順)
	/// <summary>
	/// The first index is the player (0 or 1). The second is a RecordType cast to int.
	/// </summary>
	private int[,] recordNum = new int[2, 3];								// 打撃記録の数(プレイヤー, RecordType)

	private void Start() {
		UpdateScoreDisplay();
	}

	/// <summary>
	/// 今のイニングに得点を加える
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <param name="_score">得点</param>
	public void AddScore(int _playerNo, int _score) {
		int inningNum = SingletonCustom<MainGameManager>.Instance.GetInningNum();
		// Pads with zeros so each inning keeps its position. For example, in inning 3 with an
		// empty list, three zeros are added and index 2 then receives the runs.
		while(inningScore[_playerNo].Count < inningNum) {
			inningScore[_playerNo].Add(0);
		}
		// inningNum must be at least 1 for this index to be valid.
		inningScore[_playerNo][inningNum - 1] += _score;

		addScoreText.text = "+" + _score;
		addScoreObj.SetActive(true);
		// The highlight stays until SetChangeScoreColorFlg(false) is called, and the "+n" popup
		// stays until HideAddScoreObj is called.
		SetChangeScoreColorFlg(true);
		UpdateScoreDisplay();
	}

	/// <summary>
	/// 打撃記録を加える
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <param name="_type">記録のタイプ</param>
	public void AddRecord(int _playerNo, RecordType _type) {
		recordNum[_playerNo, (int)_type]++;
	}

	/// <summary>
	/// イニングの得点を返す
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <param name="_inningNum">イニング数(1から)</param>
	/// <returns>得点</returns>
	public int GetInningScore(int _playerNo, int _inningNum) {
		// An inning past the end of the list reads as 0 runs. _inningNum must be at least 1.
		return _inningNum <= inningScore[_playerNo].Count ? inningScore[_playerNo][_inningNum - 1] : 0;
	}

	/// <summary>
	/// 合計得点を返す
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <returns>合計得点</returns>
	public int GetTotalScore(int _playerNo) {
		int total = 0;
		foreach(int score in inningScore[_playerNo]) {
			total += score;
		}
		return total;
	}

	/// <summary>
	/// 最終回以降の裏で、得点を加えると後攻が勝ち越すか(サヨナラ)を返す
	/// </summary>
	/// <param name="_addScore">これから入る得点</param>
	/// <returns>サヨナラか</returns>
	public bool IsWalkOffGame(int _addScore) {
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		// Only a bottom half for which IsFinalInning is true can end the game this way. Every
		// other half returns false.
		if(mainGameManager.GetNowInningType() != MainGameManager.InningType.BOTTOM || !mainGameManager.IsFinalInning()) {
			return false;
		}
		// The test is strictly greater, so tying runs don't count. For example, with the bottom
		// side on 3 and the top on 4, adding 1 gives 4 > 4, which is false, and adding 2 gives 5 >
		// 4, which is true.
		return GetTotalScore(mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)) + _addScore
			> GetTotalScore(mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.TOP));
	}

	/// <summary>
	/// 得点とイニングの表示を更新する
	/// </summary>
	public void UpdateScoreDisplay() {
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		for(int i = 0; i < totalScoreText.Length; i++) {
			totalScoreText[i].text = GetTotalScore(i).ToString();
		}
		// Writes the inning number, then a top or bottom suffix taken from the current inning
		// type.
		inningText.text = mainGameManager.GetInningNum() + "回" + (mainGameManager.GetNowInningType() == MainGameManager.InningType.TOP ? "表" : "裏");
	}

	/// <summary>
	/// 加算得点の表示を消す
	/// </summary>
	public void HideAddScoreObj() {
		addScoreObj.SetActive(false);
	}

	/// <summary>
	/// 得点の色を変えるか切り替える
	/// </summary>
	/// <param name="_flg">得点が入った時の色にするか</param>
	public void SetChangeScoreColorFlg(bool _flg) {
		for(int i = 0; i < totalScoreText.Length; i++) {
			totalScoreText[i].color = _flg ? changeScoreColor : Color.white;
		}
	}

	/// <summary>
	/// ホームラン数を返す
	/// </summary>
	/// <param name="_isPlayer">1Pか(falseなら2P)</param>
	public int GetHomerunNum(bool _isPlayer) {
		// true reads row 0 (1P) and false reads row 1 (2P). The same mapping is used by the two
		// getters below.
		return recordNum[_isPlayer ? 0 : 1, (int)RecordType.HOMERUN];
	}

	/// <summary>
	/// ヒット数を返す
	/// </summary>
	/// <param name="_isPlayer">1Pか(falseなら2P)</param>
	public int GetHitNum(bool _isPlayer) {
		return recordNum[_isPlayer ? 0 : 1, (int)RecordType.HIT];
	}

	/// <summary>
	/// 三振数を返す
	/// </summary>
	/// <param name="_isPlayer">1Pか(falseなら2P)</param>
	public int GetStruckOutNum(bool _isPlayer) {
		return recordNum[_isPlayer ? 0 : 1, (int)RecordType.STRUCK_OUT];
	}
}
