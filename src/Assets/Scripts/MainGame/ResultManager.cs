/*
 * Hides the result panel at start. ShowResult fills both total-score texts from ScoreManager and
 * writes the verdict: a draw, the winning side in multiplayer mode, or win or lose from player 1's
 * side. Then it shows the panel.
 */
using UnityEngine;

/// <summary>
/// 試合結果の表示
/// </summary>
public class ResultManager : SingletonCustom<ResultManager> {

	[SerializeField, Header("結果パネル")]
	private GameObject resultObj = null;
	[SerializeField, Header("勝敗テキスト")]
	private TMPro.TextMeshPro resultText = null;
	[SerializeField, Header("合計得点テキスト(1P,2P)")]
	private TMPro.TextMeshPro[] scoreText = null;

	private void Start() {
		resultObj.SetActive(false);
	}

	/// <summary>
	/// 結果パネルに勝敗(1Pから見て、2人対戦なら勝った側)と両者の合計得点を出す
	/// </summary>
	public void ShowResult() {
		int[] score = new int[scoreText.Length];
		for(int i = 0; i < scoreText.Length; i++) {
			score[i] = SingletonCustom<ScoreManager>.Instance.GetTotalScore(i);
			scoreText[i].text = score[i].ToString();
		}
		bool isMulti = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
		// Only the first two scores are compared, so scoreText needs at least two entries. Equal
		// scores give a draw in every mode.
		if(score[0] == score[1]) {
			resultText.text = "引き分け";
		} else if(isMulti) {
			resultText.text = (score[0] > score[1] ? "1P" : "2P") + "の勝ち";
		} else {
			resultText.text = score[0] > score[1] ? "勝ち" : "負け";
		}
		resultObj.SetActive(true);
	}
}
