/*
 * Runs one shared dialog with up to buttonObj.Length buttons. OpenDialog reads key and value
 * pairs, fills in the text and buttons, and shows the dialog. ClickButton hides it and runs the
 * callback for the pressed button. callBackList carries the callbacks from the open call to the
 * click.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ダイアログマネージャー
/// </summary>
public class DM : SingletonCustom<DM> {

	/// <summary>
	/// OpenDialogに渡す引数の種類(種類, 値 の順で並べる)
	/// </summary>
	public enum PARAM_LIST {
		/// <summary>
		/// Each key is followed by a value of the type noted; any other type makes the cast in
		/// OpenDialog throw an InvalidCastException.
		/// </summary>
		DIALOG_TEXT,		// string : 本文
		BUTTON_TEXT,		// List<string> : ボタンの文字
		CALL_BACK,			// List<Action> : ボタンごとのコールバック
		SHOW_BACK_FADE,		// bool : 背景を暗くするか
	}

	[SerializeField, Header("ダイアログのルート")]
	private GameObject dialogRoot = null;
	[SerializeField, Header("本文テキスト")]
	private TMPro.TextMeshPro dialogText = null;
	[SerializeField, Header("ボタン(左から)")]
	private GameObject[] buttonObj = null;
	[SerializeField, Header("ボタンのテキスト(ボタンと同じ順)")]
	private TMPro.TextMeshPro[] buttonText = null;
	[SerializeField, Header("背景の黒フェード")]
	private GameObject backFade = null;

	private List<Action> callBackList = new List<Action>();

	/// <summary>
	/// 引数をリストにまとめる
	/// </summary>
	public static List<T> List<T>(params T[] _items) {
		return new List<T>(_items);
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	/// <param name="_params">PARAM_LISTと値の組</param>
	public void OpenDialog(params object[] _params) {
		string text = "";
		List<string> buttons = new List<string>();
		// Reset on every open, so a dialog passed no callbacks cannot fire an earlier dialog's
		// callbacks.
		callBackList = new List<Action>();
		bool showBackFade = false;
		// Steps two entries at a time; a final key without a value is skipped, and an unlisted key
		// is ignored.
		for(int i = 0; i + 1 < _params.Length; i += 2) {
			switch((PARAM_LIST)_params[i]) {
			case PARAM_LIST.DIALOG_TEXT:
				text = (string)_params[i + 1];
				break;
			case PARAM_LIST.BUTTON_TEXT:
				buttons = (List<string>)_params[i + 1];
				break;
			case PARAM_LIST.CALL_BACK:
				callBackList = (List<Action>)_params[i + 1];
				break;
			case PARAM_LIST.SHOW_BACK_FADE:
				showBackFade = (bool)_params[i + 1];
				break;
			}
		}

		dialogText.text = text;
		for(int i = 0; i < buttonObj.Length; i++) {
			// Buttons past the end of the text list are hidden, and texts beyond the number of
			// buttons are never shown.
			buttonObj[i].SetActive(i < buttons.Count);
			if(i < buttons.Count) {
				buttonText[i].text = buttons[i];
			}
		}
		if(backFade != null) {
			backFade.SetActive(showBackFade);
		}
		dialogRoot.SetActive(true);
	}

	/// <summary>
	/// ボタン押下:ダイアログを閉じてそのボタンのコールバックを呼ぶ
	/// </summary>
	/// <param name="_no">ボタン番号(左から0)</param>
	public void ClickButton(int _no) {
		// A click while the dialog is closed does nothing, so a second tap cannot run a callback
		// twice.
		if(!dialogRoot.activeSelf) {
			return;
		}
		// Hidden before the callback runs, so a callback that opens another dialog leaves that new
		// dialog visible.
		dialogRoot.SetActive(false);
		if(backFade != null) {
			backFade.SetActive(false);
		}
		// A button with no callback entry, or a null one, only closes the dialog.
		if(_no < callBackList.Count && callBackList[_no] != null) {
			callBackList[_no]();
		}
	}
}
