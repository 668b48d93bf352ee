/*
 * Shows a quit confirmation dialog with one house ad picked at random. Show switches the object on
 * or off. On opening it registers LayerEnd as the close callback for the current layer, and on
 * closing it removes that callback, so the back key also goes through Show(false). SetHouseAdData
 * must be called before Show(true) for an ad to appear; without it the URL stays null and tapping
 * the ad does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アプリ終了確認ダイアログ(ハウス広告付き)
/// </summary>
public class AppQuitDialog : MonoBehaviour
{
    [SerializeField, Header("ハウス広告画像")]
    private RawImage houseAdTex;

    // ハウス広告の画像とURL
    private Texture2D[] houseAdTexs;
    private string[] houseAdUrls;

    // 表示中のハウス広告のURL
    private string houseAdUrl;

    private bool isOpen;

    /// <summary>
    /// ハウス広告のデータを設定
    /// </summary>
    public void SetHouseAdData(Texture2D[] _texs, string[] _urls)
    {
        houseAdTexs = _texs;
        houseAdUrls = _urls;
    }

    /// <summary>
    /// 表示切替
    /// </summary>
    public void Show(bool _show)
    {
        // Repeated calls with the same state return here, so the layer callback is never added or
        // removed twice.
        if (isOpen == _show)
        {
            return;
        }
        isOpen = _show;
        gameObject.SetActive(_show);
        if (_show)
        {
            // Cleared on every open, so a URL left from an earlier open is not used when no ad
            // data is set.
            houseAdUrl = null;
            if (houseAdTexs != null && houseAdUrls != null && houseAdTexs.Length > 0)
            {
                // The upper bound is the shorter array, so the texture and the URL stay a pair.
                // For example, 3 textures and 2 URLs give index 0 or 1, because the integer
                // Random.Range excludes its top value.
                int no = Random.Range(0, Mathf.Min(houseAdTexs.Length, houseAdUrls.Length));
                houseAdTex.texture = houseAdTexs[no];
                houseAdUrl = houseAdUrls[no];
            }
            SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.RemoveNowLayerCloseCallBack();
        }
    }

    // バックキーで閉じる
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The close type is ignored, so every layer close hides the dialog, and Show(false) also
        // removes this callback.
        Show(false);
    }

    /// <summary>
    /// 「はい」: アプリ終了
    /// </summary>
    public void ClickYesBtn()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Application.Quit();
    }

    /// <summary>
    /// 「いいえ」: 閉じる
    /// </summary>
    public void ClickNoBtn()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Show(false);
    }

    /// <summary>
    /// ハウス広告タップ: ストアを開く
    /// </summary>
    public void ClickHouseAd()
    {
        if (houseAdUrl != null)
        {
            Application.OpenURL(houseAdUrl);
        }
    }
}
