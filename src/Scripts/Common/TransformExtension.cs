/*
 * Extension methods that change one or two parts of a Transform's local or world position, local
 * Euler angles or local scale. Transform returns these as Vector3 values. Each method reads the
 * current vector, builds a new one with the chosen part replaced, and assigns the whole vector
 * back.
 */
using UnityEngine;

/// <summary>
/// Transform拡張メソッド.
/// </summary>
public static class TransformExtension {

	/// <summary>
	/// ローカル座標X設定.
	/// </summary>
	public static void SetLocalPositionX(this Transform _transform, float _x) {
		// A part of localPosition can't be assigned directly, because the property returns a
		// struct copy, so a whole Vector3 is written.
		_transform.localPosition = new Vector3(_x, _transform.localPosition.y, _transform.localPosition.z);
	}

	/// <summary>
	/// ローカル座標Y設定.
	/// </summary>
	public static void SetLocalPositionY(this Transform _transform, float _y) {
		_transform.localPosition = new Vector3(_transform.localPosition.x, _y, _transform.localPosition.z);
	}

	/// <summary>
	/// ローカル座標Z設定.
	/// </summary>
	public static void SetLocalPositionZ(this Transform _transform, float _z) {
		_transform.localPosition = new Vector3(_transform.localPosition.x, _transform.localPosition.y, _z);
	}

	/// <summary>
	/// ローカル座標設定.
	/// </summary>
	public static void SetLocalPosition(this Transform _transform, float _x, float _y, float _z) {
		_transform.localPosition = new Vector3(_x, _y, _z);
	}

	/// <summary>
	/// ローカル座標Y加算.
	/// </summary>
	public static void AddLocalPositionY(this Transform _transform, float _y) {
		// Adds to the current value, for example y of 2 plus 0.5 gives 2.5, with x and z
		// unchanged.
		_transform.SetLocalPositionY(_transform.localPosition.y + _y);
	}

	/// <summary>
	/// ワールド座標X設定.
	/// </summary>
	public static void SetPositionX(this Transform _transform, float _x) {
		// This works in world space. Under a rotated or scaled parent, changing one world axis can
		// change several local axes.
		_transform.position = new Vector3(_x, _transform.position.y, _transform.position.z);
	}

	/// <summary>
	/// ワールド座標Y設定.
	/// </summary>
	public static void SetPositionY(this Transform _transform, float _y) {
		_transform.position = new Vector3(_transform.position.x, _y, _transform.position.z);
	}

	/// <summary>
	/// ローカル角度X設定.
	/// </summary>
	public static void SetLocalEulerAnglesX(this Transform _transform, float _x) {
		// The kept axes are read back from localEulerAngles, which Unity returns as 0 to 360
		// values derived from the rotation. They may therefore come back as equivalent angles,
		// such as -90 read as 270.
		_transform.localEulerAngles = new Vector3(_x, _transform.localEulerAngles.y, _transform.localEulerAngles.z);
	}

	/// <summary>
	/// ローカル角度Y設定.
	/// </summary>
	public static void SetLocalEulerAnglesY(this Transform _transform, float _y) {
		_transform.localEulerAngles = new Vector3(_transform.localEulerAngles.x, _y, _transform.localEulerAngles.z);
	}

	/// <summary>
	/// ローカル角度Z設定.
	/// </summary>
	public static void SetLocalEulerAnglesZ(this Transform _transform, float _z) {
		_transform.localEulerAngles = new Vector3(_transform.localEulerAngles.x, _transform.localEulerAngles.y, _z);
	}

	/// <summary>
	/// ローカルスケール設定.
	/// </summary>
	public static void SetLocalScale(this Transform _transform, float _x, float _y, float _z) {
		_transform.localScale = new Vector3(_x, _y, _z);
	}

	/// <summary>
	/// ローカルスケールXY設定.
	/// </summary>
	public static void SetLocalScale(this Transform _transform, float _x, float _y) {
		// Keeps the current z, so only x and y change. PointGetProduction and NativeAdManager call
		// this with 0, 0 before scaling up to 1.
		_transform.SetLocalScale(_x, _y, _transform.localScale.z);
	}

	/// <summary>
	/// ローカルスケールX設定.
	/// </summary>
	public static void SetLocalScaleX(this Transform _transform, float _x) {
		_transform.localScale = new Vector3(_x, _transform.localScale.y, _transform.localScale.z);
	}

	/// <summary>
	/// ローカルスケールY設定.
	/// </summary>
	public static void SetLocalScaleY(this Transform _transform, float _y) {
		_transform.localScale = new Vector3(_transform.localScale.x, _y, _transform.localScale.z);
	}
}
