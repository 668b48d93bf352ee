/*
 * Hides chosen UI during the home run scene, and in MULTI mode turns chosen UI 180 degrees to face
 * the attacking player. AdjustUI runs once at Start and has to be called again whenever the sides
 * change.
 */
using UnityEngine;

/// <summary>
/// 試合UIの配置マネージャー
/// </summary>
public class LayoutManager : SingletonCustom<LayoutManager> {

	[SerializeField, Header("ホームラン演出中に隠すUI")]
	private GameObject[] hideWhenHomerunUI = null;
	[SerializeField, Header("2人対戦で攻撃側に向けるUI")]
	private Transform[] offenceSideUI = null;

	private void Start() {
		AdjustUI();
	}

	/// <summary>
	/// ホームラン演出中に隠すUIの表示を切り替える
	/// </summary>
	/// <param name="_active">表示するか</param>
	public void SetActiveWhenHomerunUI(bool _active) {
		for(int i = 0; i < hideWhenHomerunUI.Length; i++) {
			hideWhenHomerunUI[i].SetActive(_active);
		}
	}

	/// <summary>
	/// 2人対戦ではUIを攻撃側のプレイヤーに向ける(2Pの攻撃なら180度回す)
	/// </summary>
	public void AdjustUI() {
		// The UI is turned only in MULTI mode when player 0 is defending, so player 1 is
		// attacking; in every other mode the angle is 0.
		bool isTurn = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)
			&& SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0;
		for(int i = 0; i < offenceSideUI.Length; i++) {
			offenceSideUI[i].SetLocalEulerAnglesZ(isTurn ? 180f : 0f);
		}
	}
}
