/// <summary>	ステート基底クラス(ポーズ状態の管理).	</summary>
public class StateBaseClass
{
	/// <summary>	ポーズの段階.	</summary>
	public enum PAUSE_LEVEL
	{
		NONE,
		GAME,
	}

	/// <summary>	現在のポーズ段階.	</summary>
	private static PAUSE_LEVEL pauseLevel = PAUSE_LEVEL.NONE;

	/// <summary>	ポーズ段階を設定する(NONEで解除).	</summary>
	public static void SetPauseLevel(PAUSE_LEVEL _level)
	{
		pauseLevel = _level;
	}

	/// <summary>	指定段階以上のポーズ中か.	</summary>
	public static bool CheckPauseFlg(PAUSE_LEVEL _level)
	{
		return pauseLevel != PAUSE_LEVEL.NONE && pauseLevel >= _level;
	}
}
