/*
 * Shows the mid-game score report for a fixed time, then hides it and runs the caller's callback.
 * Start builds the score panel from a Resources prefab chosen by inning count. ShowInterimReport
 * refreshes and shows the panel, swaps the banner for a native ad and schedules HideInterimReport.
 * HideInterimReport reverses those steps and clears the report flag in MainGameManager.
 */
using UnityEngine;

/// <summary>
/// 途中経過マネージャー.
/// </summary>
public class InterimReportManager : SingletonCustom<InterimReportManager> {

    #region メンバ変数
    /// <summary>
    /// 途中経過オブジェクト.
    /// </summary>
    [SerializeField, Header("途中経過オブジェクト")]
    private GameObject InterimReportObj;

    /// <summary>
    /// 途中経過テキスト.
    /// </summary>
    [SerializeField, Header("途中経過テキスト")]
    private GameObject InterimReportText;

    /// <summary>
    /// イニングスコア.
    /// </summary>
    private InterimReportScore inningScoreObj;


    /// <summary>
    /// Callback.
    /// </summary>
    private System.Action callBackMethod;
    #endregion


    #region 定数.
    /// <summary>
    /// Seconds the report stays up before HideInterimReport runs.
    /// </summary>
    private const float SHOW_DIALOG_TIME = 3f;
    #endregion

    void Start()
    {
        // 途中経過非表示
        InterimReportObj.SetActive(false);

        // 初期化.
        if (inningScoreObj == null)
        {
            // The prefab name begins with the selected inning count, so each inning count needs
            // its own InterimReportScore prefab under Resources.
            inningScoreObj = Instantiate(Resources.Load<InterimReportScore>(GameSaveData.GetSelectInningNum(false) + "InningInterimReport"), InterimReportObj.transform);
            inningScoreObj.transform.SetLocalPosition(0f, 0f, -1f);
            inningScoreObj.InitScore();
        }
    }

    #region Public関数
    /// <summary>
    /// 途中経過報告表示.
    /// </summary>
    public void ShowInterimReport(System.Action _callback)
    {
        // ダイアログ親オブジェクト変更.
        inningScoreObj.transform.parent = InterimReportObj.transform;
        // GetScoreObj hands the panel out, so on each showing it is put back under the report at z
        // −1, as set up in Start.
        inningScoreObj.transform.SetLocalPosition(0f, 0f, -1f);

        // スコアの更新.
        inningScoreObj.UpdateInterimReportScore();

        // 途中経過表示.
        InterimReportObj.SetActive(true);

        // コールバックメソッドを取得.
        callBackMethod = _callback;

        // 表示時間後に非表示.
        Invoke("HideInterimReport", SHOW_DIALOG_TIME);

        // Inning counts 1, 3 and 5 place the heading at y 487.2; any other count places it at 571.
        if (GameSaveData.GetSelectInningNum(false) == 1 || GameSaveData.GetSelectInningNum(false) == 3 || GameSaveData.GetSelectInningNum(false) == 5)
        {
            InterimReportText.transform.SetLocalPositionY(487.2f);
        }
        else
        {
            InterimReportText.transform.SetLocalPositionY(571f);
        }

        // Native広告表示.
        AdManager.Instance.ShowNativeAd(2, true);

        // The bottom banner is hidden only outside multiplayer; HideInterimReport restores it
        // under the same test.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // バナー広告非表示.
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
        }
    }

    /// <summary>
    /// 途中経過報告非表示.
    /// </summary>
    private void HideInterimReport()
    {
        // 途中経過非表示.
        InterimReportObj.SetActive(false);

        // メソッドが呼び出されているなら実行＆初期化.
        if (callBackMethod != null)
        {
            // The callback is cleared after it runs, so a later hide without a new
            // ShowInterimReport does not repeat it. It runs before the MainGameManager flag is
            // reset below.
            callBackMethod();
            callBackMethod = null;
        }

        // Native広告非表示.
        AdManager.Instance.ShowNativeAd(2, false);

        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // バナー広告表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        }

        // 途中経過表示フラグを戻す.
        SingletonCustom<MainGameManager>.Instance.SetShowInterimReport(false);
    }

    public InterimReportScore GetScoreObj()
    {
        return inningScoreObj;
    }
    #endregion
}
