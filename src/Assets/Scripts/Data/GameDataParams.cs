/// <summary>
/// ゲームの設定値.
/// </summary>
public static class GameDataParams {

	/// <summary>
	/// CPUの強さ.
	/// </summary>
	public enum AiStrength {
		COMMON	// ふつう
	}

	/// <summary>
	/// CPUの戦法タイプ.
	/// </summary>
	public enum AiTacticsType {
		BALANCE	// バランス
	}
}
