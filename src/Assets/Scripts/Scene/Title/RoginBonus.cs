/*
 * Grants bonusPoint once per local calendar day. Start compares today's yyyyMMdd string with the
 * one stored in PlayerPrefs. If they differ, it stores today, adds the points, and pushes a
 * back-key callback. Closing by button or back key pops that entry, plays a sound, runs the end
 * callback and destroys the dialog.
 */
using UnityEngine;
using System;

/// <summary>
/// ログインボーナスダイアログ(1日1回ポイント付与)
/// </summary>
public class RoginBonus : MonoBehaviour
{
	[SerializeField, Header("1日のボーナスポイント")]
	private int bonusPoint = 100;

	[SerializeField, Header("ボーナスポイントテキスト")]
	private TMPro.TextMeshPro pointText;

	// 最後にボーナスを付与した日
	private readonly string PREF_ROGIN_BONUS_DATE = "PREF_ROGIN_BONUS_DATE";

	private Action callBackEndProcess;
	private bool isEnd;


	/// <summary>
	/// 終了時のコールバック設定
	/// </summary>
	public void SetCallBackEndProcess(Action _callBack)
	{
		// Must be set before Start runs, because on an already-claimed day Start ends and destroys
		// the dialog at once.
		callBackEndProcess = _callBack;
	}


	void Start()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		
		// 今日は付与済み
		if(PlayerPrefs.GetString(PREF_ROGIN_BONUS_DATE, "") == today)
		{
			// This path goes straight to EndProcess, which pops nothing, matching the fact that no
			// layer callback was pushed.
			EndProcess();
			return;
		}
		
		PlayerPrefs.SetString(PREF_ROGIN_BONUS_DATE, today);
		GameSaveData.AddHavePoint(bonusPoint, true);
		
		pointText.text = bonusPoint.ToString();
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}


	// バックキーで閉じる
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickCloseBtn();
	}


	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void ClickCloseBtn()
	{
		if(isEnd) return;
		SingletonCustom<SceneManager>.Instance.RemoveNowLayerCloseCallBack();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		EndProcess();
	}


	// コールバックを呼んで破棄
	private void EndProcess()
	{
		isEnd = true;
		if(callBackEndProcess != null) callBackEndProcess();
		Destroy(gameObject);
	}
}
