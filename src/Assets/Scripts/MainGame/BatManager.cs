/*
 * Keeps a single bat under batAnchor. CreateBat destroys the previous bat and instantiates the
 * prefab at the given bat number, so that number must be an index inside batPrefab.
 */
using UnityEngine;

/// <summary>
/// バットマネージャー
/// </summary>
public class BatManager : SingletonCustom<BatManager> {

	[SerializeField, Header("バットのプレハブ(バット番号順)")]
	private GameObject[] batPrefab = null;
	[SerializeField, Header("バットの置き場所")]
	private Transform batAnchor = null;

	private GameObject batObj = null;	// 今のバット

	/// <summary>
	/// 今のバットを消して、打者のバットを生成する
	/// </summary>
	/// <param name="_batNo">バット番号</param>
	public void CreateBat(int _batNo) {
		if(batObj != null) {
			Destroy(batObj);
		}
		batObj = Instantiate(batPrefab[_batNo], batAnchor);
	}
}
