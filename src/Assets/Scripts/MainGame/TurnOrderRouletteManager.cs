using UnityEngine;

/// <summary>
/// 先攻後攻ルーレットマネージャー
/// </summary>
public class TurnOrderRouletteManager : SingletonCustom<TurnOrderRouletteManager> {

	/// <summary>
	/// 初回プレイ済みかのPlayerPrefsキー(0:まだ 1:済み)
	/// </summary>
	public const string FIRST_PLAY = "PREF_TURN_ORDER_FIRST_PLAY";
}
