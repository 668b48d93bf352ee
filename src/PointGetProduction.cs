/*
 * Shows a "+points" popup after a delay with a scale-in tween. Depending on _isAddPoint, it first
 * adds the points to the save data. The popup closes by itself after SHOW_TIME or when Close is
 * called, and Close runs the stored callback once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ポイント獲得演出
/// </summary>
public class PointGetProduction : SingletonCustom<PointGetProduction>
{
    [SerializeField, Header("演出のルート")]
    private GameObject rootObj;

    [SerializeField, Header("獲得ポイントテキスト")]
    private TMPro.TextMeshPro pointText;

    // 自動で閉じるまでの時間
    private const float SHOW_TIME = 2f;

    private System.Action callBack;

    /// <summary>
    /// 演出開始(UnityのStartではない)
    /// </summary>
    /// <param name="_point">獲得ポイント</param>
    /// <param name="_isAddPoint">ポイントをここで加算するか</param>
    /// <param name="_callBack">閉じた時のコールバック</param>
    /// <param name="_delay">表示までの時間</param>
    /// <param name="_isAutoClose">時間で自動で閉じるか(falseならタップで閉じる)</param>
    public void Start(int _point, bool _isAddPoint, System.Action _callBack, float _delay, bool _isAutoClose)
    {
        // 前の演出が残っていれば閉じてから始める
        StopAllCoroutines();
        // Close acts only if the root is visible. A previous popup still waiting in its delay is
        // dropped by StopAllCoroutines, and its callback is replaced below without being called.
        Close();
        if (_isAddPoint)
        {
            // Points are added at once, before the delay, not when the popup appears.
            GameSaveData.AddHavePoint(_point, true);
        }
        callBack = _callBack;
        StartCoroutine(_Production(_point, _delay, _isAutoClose));
    }

    private IEnumerator _Production(int _point, float _delay, bool _isAutoClose)
    {
        yield return new WaitForSeconds(_delay);
        pointText.text = "+" + _point;
        rootObj.SetActive(true);
        iTween.Stop(rootObj);
        rootObj.transform.SetLocalScale(0f, 0f);
        iTween.ScaleTo(rootObj, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        if (_isAutoClose)
        {
            yield return new WaitForSeconds(SHOW_TIME);
            // Auto-close comes _delay + SHOW_TIME after the call, for example 1 + 2 = 3 seconds.
            Close();
        }
    }

    /// <summary>
    /// 閉じる(タップ)
    /// </summary>
    public void Close()
    {
        if (!rootObj.activeSelf)
        {
            return;
        }
        rootObj.SetActive(false);
        if (callBack != null)
        {
            System.Action end = callBack;
            callBack = null;
            end();
        }
    }
}
