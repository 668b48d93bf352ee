/*
 * Opens a paged help panel built from the mode pages, the play pages or both. It can be limited to
 * the first time for each help type, as recorded in PlayerPrefs. ShowHelp rebuilds the page list,
 * pushes a back-key entry on SceneManager's layer stack only if the panel was closed, and shows
 * page 0. The arrow buttons step through the list. Closing pops the layer entry and runs the
 * stored callback once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ヘルプ画面
/// </summary>
public class Scene_Help : SingletonCustom<Scene_Help>
{
	/// <summary>
	/// ヘルプの種類
	/// </summary>
	public enum HelpType
	{
		MODE_DESC,	// モード説明
		PLAY_DESC,	// 遊び方説明
		ALL,		// 全ページ
	}

	[SerializeField, Header("ヘルプのルート")]
	private GameObject helpRoot;

	[SerializeField, Header("モード説明のページ")]
	private GameObject[] modeDescPages;

	[SerializeField, Header("遊び方説明のページ")]
	private GameObject[] playDescPages;

	[SerializeField, Header("次のページボタン")]
	private GameObject nextBtn;

	[SerializeField, Header("前のページボタン")]
	private GameObject prevBtn;

	// 表示済みフラグ(種類ごと)
	private readonly string PREF_HELP_SHOWED = "PREF_HELP_SHOWED_";

	private List<GameObject> pages = new List<GameObject>();
	private int pageNo;
	private Action callBack;


	/// <summary>
	/// ヘルプを開く
	/// </summary>
	/// <param name="_type">種類</param>
	/// <param name="_callBack">閉じた時のコールバック</param>
	/// <param name="_isFirstOnly">初回のみ表示(表示済みなら即コールバック)</param>
	public void ShowHelp(HelpType _type, Action _callBack = null, bool _isFirstOnly = false)
	{
		if(_isFirstOnly)
		{
			// The key is the prefix plus the enum name. Once it holds 1, later first-only calls
			// skip the panel and invoke the callback at once.
			if(PlayerPrefs.GetInt(PREF_HELP_SHOWED + _type, 0) == 1)
			{
				if(_callBack != null) _callBack();
				return;
			}
			PlayerPrefs.SetInt(PREF_HELP_SHOWED + _type, 1);
			PlayerPrefs.Save();
		}
		
		callBack = _callBack;
		pages.Clear();
		// ALL matches neither exclusion, so it gets the mode pages followed by the play pages.
		if(_type != HelpType.PLAY_DESC) pages.AddRange(modeDescPages);
		if(_type != HelpType.MODE_DESC) pages.AddRange(playDescPages);
		
		// Reopening while open replaces the pages and the callback, and the old callback is not
		// called. No second layer entry is pushed, so pushes and pops stay paired.
		if(!IsOpen())
		{
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
		helpRoot.SetActive(true);
		ShowPage(0);
	}


	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsOpen()
	{
		return helpRoot.activeSelf;
	}


	private void ShowPage(int _no)
	{
		pageNo = _no;
		// Hides every page in both arrays, since the list may have changed since the last call.
		// pages must hold at least one entry.
		foreach(GameObject page in modeDescPages) page.SetActive(false);
		foreach(GameObject page in playDescPages) page.SetActive(false);
		pages[pageNo].SetActive(true);
		nextBtn.SetActive(pageNo < pages.Count - 1);
		prevBtn.SetActive(pageNo > 0);
	}


	// バックキーで閉じる
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickCloseBtn();
	}


	#region ボタン

	/// <summary>
	/// 次のページボタン
	/// </summary>
	public void ClickNextBtn()
	{
		if(!IsOpen() || pageNo >= pages.Count - 1) return;
		ShowPage(pageNo + 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	/// <summary>
	/// 前のページボタン
	/// </summary>
	public void ClickPrevBtn()
	{
		if(!IsOpen() || pageNo <= 0) return;
		ShowPage(pageNo - 1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void ClickCloseBtn()
	{
		if(!IsOpen()) return;
		helpRoot.SetActive(false);
		SingletonCustom<SceneManager>.Instance.RemoveNowLayerCloseCallBack();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		
		if(callBack != null)
		{
			// The field is cleared before invoking, so a callback that reopens help with a new
			// callback keeps that new one.
			Action end = callBack;
			callBack = null;
			end();
		}
	}

	#endregion
}
