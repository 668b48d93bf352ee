/*
 * Shows or hides the pitch-direction arrow, and fills the parameter gauge with the stored 0 to 1
 * value of whichever player MainGameManager reports as fielding.
 */
using UnityEngine;

/// <summary>
/// 投手のUI(投球方向の矢印、パラメータゲージ)
/// </summary>
public class PitcherUI : SingletonCustom<PitcherUI> {

	[SerializeField, Header("投球方向の矢印")]
	private GameObject pitcherArrow = null;
	[SerializeField, Header("パラメータゲージ")]
	private ParamGauge paramGauge = null;
	[SerializeField, Header("投手のパラメータ(1P,2P 0～1)")]
	private float[] pitcherParam = { 1f, 1f };

	/// <summary>
	/// 投球方向の矢印の表示を切り替える
	/// </summary>
	/// <param name="_active">表示するか</param>
	public void SetActivePitcherArrow(bool _active) {
		pitcherArrow.SetActive(_active);
	}

	/// <summary>
	/// 投手のパラメータを変える
	/// </summary>
	/// <param name="_playerNo">プレイヤーナンバー</param>
	/// <param name="_value">パラメータ(0～1)</param>
	public void SetPitcherParam(int _playerNo, float _value) {
		// _playerNo must be 0 or 1 to index the two-entry array. The value is stored as given,
		// with no clamping to 0 to 1.
		pitcherParam[_playerNo] = _value;
	}

	/// <summary>
	/// 守備側の投手のパラメータをゲージに出す
	/// </summary>
	public void SetParameterGauge() {
		// The index comes from the fielding player, so a player never set through SetPitcherParam
		// shows the default of 1.
		paramGauge.SetData(pitcherParam[SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo()]);
	}
}
