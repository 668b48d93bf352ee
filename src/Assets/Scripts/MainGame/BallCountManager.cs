using UnityEngine;

/// <summary>
/// ボール・ストライク・アウトのカウントマネージャー
/// </summary>
public class BallCountManager : SingletonCustom<BallCountManager> {

	[SerializeField, Header("ボールのランプ(3個)")]
	private GameObject[] ballLamp = null;
	[SerializeField, Header("ストライクのランプ(2個)")]
	private GameObject[] strikeLamp = null;
	[SerializeField, Header("アウトのランプ(2個)")]
	private GameObject[] outLamp = null;

	private const int MAX_OUT_COUNT = 3;	// チェンジになるアウト数

	private int ballCount = 0;		// ボール数
	private int strikeCount = 0;	// ストライク数
	private int outCount = 0;		// アウト数

	/// <summary>
	/// ボール数を返す
	/// </summary>
	public int GetBallCount() {
		return ballCount;
	}

	/// <summary>
	/// ストライク数を返す
	/// </summary>
	public int GetStrikeCount() {
		return strikeCount;
	}

	/// <summary>
	/// アウト数を返す
	/// </summary>
	public int GetOutCount() {
		return outCount;
	}

	/// <summary>
	/// 打者のボール・ストライク数を変える(投球の結果、打者交代で0に戻す)
	/// </summary>
	/// <param name="_ball">ボール数</param>
	/// <param name="_strike">ストライク数</param>
	public void SetBallStrikeCount(int _ball, int _strike) {
		ballCount = _ball;
		strikeCount = _strike;
	}

	/// <summary>
	/// アウト数を加える(3まで)
	/// </summary>
	/// <param name="_num">加えるアウト数</param>
	public void AddOutCount(int _num) {
		outCount = Mathf.Min(outCount + _num, MAX_OUT_COUNT);
	}

	/// <summary>
	/// 全てのカウントを0に戻す
	/// </summary>
	public void InitAllCount() {
		ballCount = 0;
		strikeCount = 0;
		outCount = 0;
	}

	/// <summary>
	/// カウントのランプ表示を更新する
	/// </summary>
	public void UpdateCountDisplay() {
		SetLamp(ballLamp, ballCount);
		SetLamp(strikeLamp, strikeCount);
		SetLamp(outLamp, outCount);
	}

	/// <summary>
	/// カウント数だけランプを点ける
	/// </summary>
	private void SetLamp(GameObject[] _lamp, int _count) {
		for(int i = 0; i < _lamp.Length; i++) {
			_lamp[i].SetActive(i < _count);
		}
	}
}
