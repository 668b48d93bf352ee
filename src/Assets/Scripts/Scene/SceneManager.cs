/*
 * Loads scenes by the name of a SceneType value, either at once or after a fade to black, and
 * fades in when a scene starts. While a fade runs, isFade blocks new transitions. It also keeps a
 * stack of close callbacks for open layers. A layer pushes its callback on opening and pops it on
 * closing, and Update hands the Escape key to the top entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン管理(フェード付きシーン遷移・レイヤーを閉じるコールバック・バックキー).
/// </summary>
public class SceneManager : SingletonCustom<SceneManager> {

	/// <summary>
	/// シーンの種類(シーン名と同じ).
	/// </summary>
	public enum SceneType {
		/// <summary>
		/// Each name goes to LoadScene through ToString, so it must match a scene name exactly.
		/// </summary>
		TITLE,
		MAIN_GAME,
		INNING_SELECT,
		EVENT_SELECT,
		SCHOOL_EDIT_SELECT,
		ONLINE_BATTLE,
		GACHA,
		MINI_GAME,
		TUTORIAL
	}

	/// <summary>
	/// レイヤーを閉じるきっかけ.
	/// </summary>
	public enum LayerCloseType {
		BACK_KEY	// バックキー
	}

	/// <summary>
	/// レイヤーを閉じる時のコールバック.
	/// </summary>
	public delegate void LayerClose(LayerCloseType _closeType);

	[SerializeField, Header("シーン遷移用フェード(無ければフェードなし)")]
	private TransFade transFade = null;

	private const float FADE_TIME = 0.5f;

	/// <summary>
	/// 開いているレイヤーの閉じるコールバック(末尾が一番上).
	/// </summary>
	private List<LayerClose> layerCloseCallBackList = new List<LayerClose>();

	/// <summary>
	/// Set during both fades. _FadeClose never clears it, so on this instance every NextScene call
	/// after a faded transition is ignored.
	/// </summary>
	private bool isFade = false;

	/// <summary>
	/// 開始時は暗転から明ける.
	/// </summary>
	private void Start() {
		if(transFade != null) {
			StartCoroutine(_FadeOpen());
		}
	}

	/// <summary>
	/// バックキーで一番上のレイヤーを閉じる.
	/// </summary>
	private void Update() {
		// Only the most recent callback runs, and it is not popped here. The layer's own close
		// path must call RemoveNowLayerCloseCallBack.
		if(Input.GetKeyDown(KeyCode.Escape) && GetNowLayerCloseCallBack() != null) {
			GetNowLayerCloseCallBack()(LayerCloseType.BACK_KEY);
		}
	}

	/// <summary>
	/// シーン遷移(遷移中は受け付けない).
	/// </summary>
	/// <param name="_sceneType">遷移先</param>
	/// <param name="_fadeType">フェードの種類</param>
	public void NextScene(SceneType _sceneType, LoadingManager.FADE_TYPE _fadeType) {
		if(isFade) {
			return;
		}
		// With no TransFade assigned, an OUT request falls back to an immediate load.
		if(_fadeType == LoadingManager.FADE_TYPE.OUT && transFade != null) {
			StartCoroutine(_FadeClose(_sceneType));
		} else {
			UnityEngine.SceneManagement.SceneManager.LoadScene(_sceneType.ToString());
		}
	}

	/// <summary>
	/// 暗転してからシーンを読み込む.
	/// </summary>
	private IEnumerator _FadeClose(SceneType _sceneType) {
		isFade = true;
		transFade.FadeIn(FADE_TIME);
		// Waits the same FADE_TIME given to the fade, so the screen is fully dark before loading.
		yield return new WaitForSeconds(FADE_TIME);
		UnityEngine.SceneManagement.SceneManager.LoadScene(_sceneType.ToString());
	}

	/// <summary>
	/// 暗転を明ける.
	/// </summary>
	private IEnumerator _FadeOpen() {
		isFade = true;
		transFade.FadeOut(FADE_TIME);
		yield return new WaitForSeconds(FADE_TIME);
		isFade = false;
	}

	/// <summary>
	/// フェード中かどうか.
	/// </summary>
	public bool GetFadeFlg() {
		return isFade;
	}

	/// <summary>
	/// 現在のシーンかどうか.
	/// </summary>
	public bool CheckNowScene(SceneType _sceneType) {
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == _sceneType.ToString();
	}

	/// <summary>
	/// レイヤーを開いた時に閉じるコールバックを積む.
	/// </summary>
	public void AddNowLayerCloseCallBack(LayerClose _close) {
		layerCloseCallBackList.Add(_close);
	}

	/// <summary>
	/// 一番上のレイヤーの閉じるコールバックを取り除く(レイヤーを閉じた時).
	/// </summary>
	public void RemoveNowLayerCloseCallBack() {
		// Removing from an empty stack does nothing.
		if(layerCloseCallBackList.Count > 0) {
			layerCloseCallBackList.RemoveAt(layerCloseCallBackList.Count - 1);
		}
	}

	/// <summary>
	/// 一番上のレイヤーの閉じるコールバック(無ければnull).
	/// </summary>
	public LayerClose GetNowLayerCloseCallBack() {
		return layerCloseCallBackList.Count > 0 ? layerCloseCallBackList[layerCloseCallBackList.Count - 1] : null;
	}
}
