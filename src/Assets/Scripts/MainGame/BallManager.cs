using UnityEngine;

/// <summary>
/// ボールマネージャー
/// </summary>
public class BallManager : SingletonCustom<BallManager> {

	[SerializeField, Header("ボール(投球開始位置に置く)")]
	private GameObject ballObj = null;

	private Vector3 defBallPos = Vector3.zero;	// 投球開始位置

	private void Awake() {
		defBallPos = ballObj.transform.localPosition;
	}

	/// <summary>
	/// ボールの表示を切り替える
	/// </summary>
	/// <param name="_active">表示するか</param>
	public void SetBallActice(bool _active) {
		ballObj.SetActive(_active);
	}

	/// <summary>
	/// ボールを投球開始位置に戻す
	/// </summary>
	public void InitBall() {
		iTween.Stop(ballObj);
		ballObj.transform.localPosition = defBallPos;
	}
}
