/*
 * Returns the material for a uniform number, from either the teammate array or the regular array.
 * Both arrays are indexed by the same number, so they need matching order and enough entries.
 */
using UnityEngine;

/// <summary>
/// ユニフォームのマテリアル一覧
/// </summary>
public class UniformListManager : SingletonCustom<UniformListManager> {

	[SerializeField, Header("ユニフォームのマテリアル(ユニフォーム番号順)")]
	private Material[] uniformMaterial = null;

	[SerializeField, Header("チームメイト用ユニフォームのマテリアル(ユニフォーム番号順)")]
	private Material[] teammateUniformMaterial = null;

	/// <summary>
	/// ユニフォーム番号のマテリアルを返す
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <param name="_isTeammate">チームメイト用か</param>
	/// <returns>マテリアル</returns>
	public Material GetUniformMaterial(int _no, bool _isTeammate) {
		return _isTeammate ? teammateUniformMaterial[_no] : uniformMaterial[_no];
	}
}
