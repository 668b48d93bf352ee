/*
 * Instantiates one stage prefab under this object. The stage comes from a debug PlayerPrefs key
 * when it holds a valid index, and is random otherwise. Its index is kept so GetCameraFOV returns
 * the matching angle. Also turns the light to its original angle, or 180 degrees from it,
 * depending on whether player 1 is attacking.
 */
using UnityEngine;

/// <summary>
/// ステージマネージャー
/// </summary>
public class StageManager : SingletonCustom<StageManager> {

	[SerializeField, Header("ステージのプレハブ(ステージ番号順、子に椅子\"Chair\")")]
	private GameObject[] stagePrefab = null;
	[SerializeField, Header("ステージごとのカメラの画角")]
	private float[] cameraFOV = null;
	[SerializeField, Header("ライト")]
	private Transform lightObj = null;

	private const string DEBUG_SELECT_STAGE = "DEBUG_SELECT_STAGE";	// デバッグで選んだステージ番号

	private int stageNo = 0;					// ステージ番号
	private GameObject stageObj = null;			// 生成したステージ
	private float defLightAngleY = 0f;			// ライトの初期角度

	private void Awake() {
		// Captured once so each ChangeLightDir call offsets from the original angle instead of
		// stacking turns.
		defLightAngleY = lightObj.localEulerAngles.y;
	}

	/// <summary>
	/// ステージを生成する(デバッグで選んだステージがあればそれ、なければランダム)
	/// </summary>
	public void CreateStage() {
		stageNo = PlayerPrefs.GetInt(DEBUG_SELECT_STAGE, -1);
		// The default -1, or any stored number out of range, falls back to a random pick.
		// Random.Range with int arguments excludes the upper bound.
		if(stageNo < 0 || stageNo >= stagePrefab.Length) {
			stageNo = Random.Range(0, stagePrefab.Length);
		}
		if(stageObj != null) {
			Destroy(stageObj);
		}
		stageObj = Instantiate(stagePrefab[stageNo], transform);
		Debug.Log("ステージ " + stageNo);
	}

	/// <summary>
	/// ライトの向きを1Pの攻守(カメラの向き)に合わせる
	/// </summary>
	public void ChangeLightDir() {
		bool isOffence = SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE;
		lightObj.SetLocalEulerAnglesY(defLightAngleY + (isOffence ? 0f : 180f));
	}

	/// <summary>
	/// ステージの椅子の表示を切り替える
	/// </summary>
	/// <param name="_active">表示するか</param>
	public void SetChairActive(bool _active) {
		// CreateStage must have run first so that stageObj exists.
		Transform chair = stageObj.transform.Find("Chair");
		if(chair != null) {
			chair.gameObject.SetActive(_active);
		}
	}

	/// <summary>
	/// ステージのカメラの画角を返す
	/// </summary>
	/// <returns>画角</returns>
	public float GetCameraFOV() {
		// Indexed by the same stage number as stagePrefab, so cameraFOV needs at least as many
		// entries.
		return cameraFOV[stageNo];
	}
}
