/*
 * Tracks which runner character stands on each base and moves the character objects to match.
 * SetOnBaseRunner writes one base into the table and then updates every character. Characters with
 * no base are hidden, ones that were hidden appear at home plate, and all placed ones are tweened
 * to their base over runnerMoveTime. The query methods read the same table.
 */
using UnityEngine;

/// <summary>
/// ランナーマネージャー
/// </summary>
public class RunnerManager : SingletonCustom<RunnerManager> {

	[SerializeField, Header("ランナーキャラ")]
	private GameObject[] charaObj = null;
	[SerializeField, Header("ベース位置(0:本塁 1:一塁 2:二塁 3:三塁)")]
	private Transform[] baseAnchor = null;
	[SerializeField, Header("ランナーの移動時間")]
	private float runnerMoveTime = 1f;

	/// <summary>
	/// The index is the base number, so bases 1 to 3 map directly. Each value is an index into
	/// charaObj.
	/// </summary>
	private int[] onBaseCharaNo = { -1, -1, -1, -1 };	// ベースごとのランナーキャラ番号(-1:いない、0は本塁で未使用)

	/// <summary>
	/// ベースにランナーを置く(キャラは本塁か今の位置から走る)、-1で空ける
	/// </summary>
	/// <param name="_baseNo">ベース番号(1～3)</param>
	/// <param name="_charaNo">ランナーキャラ番号(-1:いない)</param>
	public void SetOnBaseRunner(int _baseNo, int _charaNo) {
		onBaseCharaNo[_baseNo] = _charaNo;
		for(int i = 0; i < charaObj.Length; i++) {
			// The search starts at index 1 to skip the unused home slot. If a character is listed
			// on two bases, the lowest base wins. For example, {-1, 2, -1, 0} puts character 2 on
			// base 1 and character 0 on base 3.
			int baseNo = System.Array.IndexOf(onBaseCharaNo, i, 1);
			if(baseNo < 0) {
				charaObj[i].SetActive(false);
				continue;
			}
			// Only a character that was hidden starts from home plate. One that is already visible
			// runs from wherever it stands.
			if(!charaObj[i].activeSelf) {
				charaObj[i].transform.position = baseAnchor[0].position;
				charaObj[i].SetActive(true);
			}
			iTween.MoveTo(charaObj[i], iTween.Hash("position", baseAnchor[baseNo].position, "time", runnerMoveTime, "easetype", iTween.EaseType.linear));
		}
	}

	/// <summary>
	/// 塁上のランナー数を返す
	/// </summary>
	public int GetRunnerNum() {
		int num = 0;
		// The loop starts at 1, so the home slot is never counted and the result stays between 0
		// and 3.
		for(int i = 1; i < onBaseCharaNo.Length; i++) {
			if(IsOnBaseRunner(i)) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// ベースにランナーがいるかを返す
	/// </summary>
	/// <param name="_baseNo">ベース番号(1～3)</param>
	public bool IsOnBaseRunner(int _baseNo) {
		return onBaseCharaNo[_baseNo] >= 0;
	}

	/// <summary>
	/// ベースにいるランナーのキャラ番号を返す
	/// </summary>
	/// <param name="_baseNo">ベース番号(1～3)</param>
	public int GetOnBaseCharaNo(int _baseNo) {
		return onBaseCharaNo[_baseNo];
	}

	/// <summary>
	/// ランナーキャラのオブジェクトを返す
	/// </summary>
	public GameObject GetCharaObj(int _charaNo) {
		return charaObj[_charaNo];
	}

	/// <summary>
	/// ランナーキャラのワールド座標を返す
	/// </summary>
	public Vector3 GetCharaPos(int _charaNo) {
		return charaObj[_charaNo].transform.position;
	}

	/// <summary>
	/// ランナーが1つ進塁する時間を返す
	/// </summary>
	public float GetRunnerMoveTime() {
		return runnerMoveTime;
	}
}
