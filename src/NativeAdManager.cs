/*
 * Holds the UI parts of a native ad slot and treats loading as finished once a texture appears in
 * adTex. LoadStart stores a callback, and Update fires it once, on the first frame a texture is
 * present. Show toggles the whole slot and can pop it in with a scale tween. A house-ad URL set by
 * SetHouseAdClickListener is opened by ClickAd and cleared when the slot is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ネイティブ広告の表示枠
/// </summary>
public class NativeAdManager : MonoBehaviour
{
    [Header("広告画像")]
    public RawImage adTex;

    [Header("広告タイトル")]
    public Text adTitle;

    [Header("広告説明文")]
    public Text adDescription;

    [Header("広告ボタン")]
    public Button adButton;

    [SerializeField, Header("ネイティブ広告オブジェクト(矩形ビュー表示中は非表示)")]
    private GameObject nativeObj;

    // ハウス広告のURL
    private string houseAdUrl;

    // ロード完了時のコールバック
    private System.Action loadCallBack;

    void Update()
    {
        // 広告画像が入ったらロード完了
        if (loadCallBack != null && adTex.texture != null)
        {
            // The field is cleared before the call, so the callback runs only once, and a new one
            // it sets through LoadStart is kept.
            System.Action callBack = loadCallBack;
            loadCallBack = null;
            callBack();
        }
    }

    /// <summary>
    /// 表示切替
    /// </summary>
    /// <param name="_show">表示するか</param>
    /// <param name="_isAnim">表示時に拡大アニメーションするか</param>
    public void Show(bool _show, bool _isAnim = true)
    {
        gameObject.SetActive(_show);
        if (!_show)
        {
            houseAdUrl = null;
            return;
        }
        // Showing always re-enables nativeObj, even after an earlier SetNativeObjActive(false).
        nativeObj.SetActive(true);
        if (_isAnim)
        {
            // Stops any running tween so a repeated Show restarts from scale 0.
            iTween.Stop(gameObject);
            transform.SetLocalScale(0f, 0f);
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    /// <summary>
    /// ネイティブ広告を表示中か
    /// </summary>
    public bool IsShow()
    {
        return gameObject.activeSelf && nativeObj.activeSelf;
    }

    /// <summary>
    /// ハウス広告のタップ先を設定
    /// </summary>
    /// <param name="_url">ストアのURL</param>
    public void SetHouseAdClickListener(string _url)
    {
        houseAdUrl = _url;
    }

    /// <summary>
    /// 広告タップ(ハウス広告ならストアを開く)
    /// </summary>
    public void ClickAd()
    {
        // With no URL set, a tap does nothing here.
        if (!string.IsNullOrEmpty(houseAdUrl))
        {
            Application.OpenURL(houseAdUrl);
        }
    }

    /// <summary>
    /// ネイティブ広告オブジェクトの表示切替
    /// </summary>
    public void SetNativeObjActive(bool _active)
    {
        nativeObj.SetActive(_active);
    }

    /// <summary>
    /// ロード開始(広告画像が入ったらコールバック)
    /// </summary>
    public void LoadStart(System.Action _callBack)
    {
        loadCallBack = _callBack;
    }
}
