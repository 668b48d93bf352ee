/*
 * Tracks up to two touches: for each slot, whether it began or ended this frame and where it
 * began, scaled to the tk2d camera's native height. Update and every query call UpdateTouch, and
 * the frame check lets only the first call in a frame read input.
 */
using UnityEngine;

/// <summary>	タッチ管理クラス(座標はtk2dカメラの基準解像度).	</summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	/// <summary>	座標の種類.	</summary>
	public enum TOUCH_TYPE
	{
		DOWN,
	}

	[Header("座標変換に使うtk2dカメラ")]
	public tk2dCamera mTk2dCamera = null;

	private readonly int TOUCH_MAX = 2;

	/// <summary>	指ごとの押した座標.	</summary>
	private Vector2[] arrayTouchPos = null;
	private bool[] arrayIsDown = null;
	private bool[] arrayIsUp = null;
	private int updateFrame = -1;

	/// <summary>	押した瞬間か.	</summary>
	public bool CheckTouchDown(int _no)
	{
		UpdateTouch();
		return _no < TOUCH_MAX && arrayIsDown[_no];
	}

	/// <summary>	離した瞬間か.	</summary>
	public bool CheckTouchUp(int _no)
	{
		UpdateTouch();
		return _no < TOUCH_MAX && arrayIsUp[_no];
	}

	/// <summary>	押した座標を返す(種類はDOWNのみ).	</summary>
	public Vector2 GetTouchPos(TOUCH_TYPE _type, int _no)
	{
		UpdateTouch();
		return arrayTouchPos[_no];
	}

	private void Update()
	{
		UpdateTouch();
	}

	/// <summary>	このフレームのタッチを一度だけ読み取る.	</summary>
	private void UpdateTouch()
	{
		if (arrayTouchPos == null)
		{
			arrayTouchPos = new Vector2[TOUCH_MAX];
			arrayIsDown = new bool[TOUCH_MAX];
			arrayIsUp = new bool[TOUCH_MAX];
		}
		if (updateFrame == Time.frameCount) return;
		updateFrame = Time.frameCount;

		// Native height 640 on a 1280-pixel screen gives 0.5, so a touch at (400, 900) is stored
		// as (200, 450); with no camera it stays in pixels.
		float scale = mTk2dCamera != null && Screen.height > 0 ? mTk2dCamera.nativeResolutionHeight / (float)Screen.height : 1f;
		for (int i = 0; i < TOUCH_MAX; ++i)
		{
			arrayIsDown[i] = false;
			arrayIsUp[i] = false;
			if (i >= Input.touchCount) continue;

			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				arrayIsDown[i] = true;
				// Only a press sets this, so the last press point stays after release.
				arrayTouchPos[i] = touch.position * scale;
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				arrayIsUp[i] = true;
			}
		}
	}
}
