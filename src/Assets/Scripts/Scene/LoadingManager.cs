/// <summary>
/// シーン遷移時のロード演出.
/// </summary>
public static class LoadingManager {

	/// <summary>
	/// 遷移時のフェードの種類.
	/// </summary>
	public enum FADE_TYPE {
		NONE,	// フェードなしで即遷移
		OUT		// 暗転してから遷移
	}
}
