/*
 * Toggles the saved sound setting from a button, and shows the OFF marker while sound is off.
 */
using UnityEngine;

/// <summary>
/// サウンド設定ボタン.
/// </summary>
public class SoundManager : MonoBehaviour {

	[SerializeField, Header("サウンドOFF表示")]
	private GameObject soundOffObj = null;

	private void Start() {
		soundOffObj.SetActive(!SingletonCustom<AudioManager>.Instance.IsSound());
	}

	/// <summary>
	/// サウンドON/OFF切り替え(ONならメニューBGMを流す).
	/// </summary>
	public void ClickConfigBtn() {
		AudioManager audioManager = SingletonCustom<AudioManager>.Instance;
		audioManager.SetSound(!audioManager.IsSound());
		if(audioManager.IsSound()) {
			// Starts the looping menu BGM when sound comes back on. SetSound(true) itself plays
			// nothing.
			audioManager.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, 0.85f);
		}
		soundOffObj.SetActive(!audioManager.IsSound());
	}
}
