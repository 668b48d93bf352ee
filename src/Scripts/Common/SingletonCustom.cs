using UnityEngine;

/// <summary>
/// シングルトン基底クラス.
/// シーン上の T を探して保持する(シーンが変わると探し直す).
/// </summary>
public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	/// <summary>
	/// インスタンス取得.
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
