/*
 * Answers touch questions for two screen halves, indexed by TouchType, on top of TouchManager and
 * Input. CheckTouchDown and CheckTouchUp return false during a game pause; in the SINGLE,
 * TUTORIAL, NETWORK and TOURNAMENT modes any touch counts, otherwise a touch is assigned to a half
 * by where it went down. Update runs a per-half double-tap timer from CheckTouchDown, and
 * CheckDoubleTouch reports and clears its result, so Awake must have built the arrays first.
 */
using UnityEngine;

/// <summary>	タッチ用クラス.	</summary>
public class TouchHelper : SingletonCustom<TouchHelper> 
{
	/// <summary> タッチ判定.	</summary>
	public enum TouchType
	{
		BOTTOM,
		TOP,
	}

	/// <summary>	各種値取得.	</summary>
	private Vector2 screenSize = Vector2.zero;
	/// <summary>
	/// These three arrays are indexed by the TouchType value, 0 for BOTTOM and 1 for TOP, since
	/// Update casts its loop index to TouchType; their length is TOUCH_MAX.
	/// </summary>
	private float[] arrayPrevTouchTime = null;
	private bool[] arrayStartDoubleTap = null;
	private bool[] arrayIsDoubleTap = null;

	private readonly int 	TOUCH_MAX			 = 2;
	private readonly float 	DOUBLE_TAP_CHECK_TIME = 0.2f;
	
	/// <summary>	判定.	</summary>
	public bool IsTouchInput()
	{
		return Input.touchCount > 0;
	}

	public int GetTouchCount()
	{
		return Input.touchCount;
	}
	
	public Vector3 GetTouchPos(TouchType _type)
	{
		for (int i = 0; i < GetTouchCount(); ++i)
		{
			switch (_type)
			{
				case TouchType.BOTTOM:
					// screenSize is taken once in Awake; a touch exactly on the middle line
					// matches neither BOTTOM nor TOP.
					if (Input.touches[i].position.y < screenSize.y / 2)
					{
						return Input.touches[i].position;
					}
					break;

				case TouchType.TOP:
					if (Input.touches[i].position.y > screenSize.y / 2)
					{
						return Input.touches[i].position;
					}
					break;
			}
		}

		// With no match the first touch is returned, which needs at least one active touch.
		return Input.touches[0].position;
	}

	/// <summary>	タッチ判定.	</summary>
	public bool CheckTouchDown(TouchType _type)
	{
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) return false;

		for(int i = 0; i < TOUCH_MAX; ++i)
		{
			// In these modes the half is ignored and a touch down at index 0 or 1 anywhere returns
			// true.
			if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)
			 || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL)
			 || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)
			 || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
			{
				if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(i))
				{
					return true;
				}
			}

			switch(_type)
			{
				case TouchType.BOTTOM:
					if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(i))
					{
						if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y < SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight / 2f)
						{
							return true;
						}
					}
					break;
					
				case TouchType.TOP:
					if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(i))
					{
						if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y >= SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight / 2f)
						{
						return true;
						}
					}
					break;
			}
		}

		return false;
	}

	/// <summary>	タッチ判定.	</summary>
	public bool CheckTouchUp(TouchType _type)
	{
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) return false;

		for(int i = 0; i < TOUCH_MAX; ++i)
		{
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)
			|| GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL)
			|| GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)
			|| GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
			{
				if (SingletonCustom<TouchManager>.Instance.CheckTouchUp(i))
				{
					return true;
				}
			}
			switch(_type)
			{
			case TouchType.BOTTOM:
				if (SingletonCustom<TouchManager>.Instance.CheckTouchUp(i))
				{
					// The side is judged by the touch's DOWN position, so a release counts for the
					// half where the touch began.
					if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y < SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight / 2f)
					{
						return true;
					}
				}
				break;

			case TouchType.TOP:
				if (SingletonCustom<TouchManager>.Instance.CheckTouchUp(i))
				{
					if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i).y >= SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight / 2f)
					{
						return true;
					}
				}
				break;
			}
		}

		return false;
	}
	
	public bool CheckDoubleTouch(TouchType _type)
	{
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) return false;

		// The flag is consumed: a double tap is reported to one call only.
		if (arrayIsDoubleTap[(int)_type])
		{
			arrayIsDoubleTap[(int)_type] = false;
			return true;
		}
		
		return false;
	}

	//--------------------------------------------------
	// 更新
	//--------------------------------------------------
	private void Update()
	{
		if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)) return;
	
		for (int i = 0; i < TOUCH_MAX; ++i)
		{
			if (arrayStartDoubleTap[i])
			{
				// The timer grows by scaled frame time; a second touch down before 0.2 s, about 12
				// frames at 60 fps, marks a double tap.
				arrayPrevTouchTime[i] += Time.deltaTime;

				if (arrayPrevTouchTime[i] < DOUBLE_TAP_CHECK_TIME)
				{
					if (CheckTouchDown((TouchType)i))
					{
						arrayIsDoubleTap[i] = true;
						arrayStartDoubleTap[i] = false;
						arrayPrevTouchTime[i] = 0f;
					}
				}
				else
				{
					// Too late: the attempt is dropped, and a later touch down starts a new one
					// from the else branch.
					arrayIsDoubleTap[i] = false;
					arrayStartDoubleTap[i] = false;
					arrayPrevTouchTime[i] = 0f;
				}
			}
			else
			{
				if (CheckTouchDown((TouchType)i))
				{
					arrayIsDoubleTap[i] = false;
					arrayStartDoubleTap[i] = true;
				}
			}
		}
	}

	//--------------------------------------------------
	// Awake.
	//--------------------------------------------------
	private void Awake()
	{
		screenSize = new Vector2(Screen.width, Screen.height);
		arrayPrevTouchTime = new float[TOUCH_MAX];
		arrayIsDoubleTap = new bool[TOUCH_MAX];
		arrayStartDoubleTap = new bool[TOUCH_MAX];

		for (int i = 0; i < arrayPrevTouchTime.Length; ++i)
		{
			arrayPrevTouchTime[i] = 0f;
			arrayIsDoubleTap[i] = false;
			arrayStartDoubleTap[i] = false;
		}
	}
}
