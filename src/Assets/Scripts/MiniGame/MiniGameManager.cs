/// <summary>
/// お楽しみ(ミニゲーム)管理.
/// </summary>
public static class MiniGameManager {

	/// <summary>
	/// ミニゲームを再び遊べるまでの秒数.
	/// </summary>
	public const int PREF_MINIGAME_TIME_SPAN = 60 * 60;

	/// <summary>
	/// 最後に遊んだ時刻(DateTime.ToBinary()の文字列)のPlayerPrefsキー.
	/// </summary>
	public const string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
}
