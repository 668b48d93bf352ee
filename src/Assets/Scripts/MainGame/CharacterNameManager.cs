/*
 * Writes the current batter's player, batting order and name into one text, taken from
 * MainGameManager.
 */
using UnityEngine;

/// <summary>
/// 打者の名前表示
/// </summary>
public class CharacterNameManager : SingletonCustom<CharacterNameManager> {

	[SerializeField, Header("打者名テキスト")]
	private TMPro.TextMeshPro batterNameText = null;
	[SerializeField, Header("選手の名前(打順順)")]
	private string[] characterName = null;

	/// <summary>
	/// 今の打者の打順と名前を表示する
	/// </summary>
	public void SetBatterNameData() {
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		int order = mainGameManager.GetBattingOrder();
		// The order starts at 1, so the name index is order-1. For example, player 0 batting 3rd
		// shows "1P 3番 " plus characterName[2].
		batterNameText.text = (mainGameManager.GetNowOffencePlayerNo() + 1) + "P " + order + "番 " + characterName[order - 1];
	}
}
