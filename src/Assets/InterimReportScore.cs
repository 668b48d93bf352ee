/*
 * Fills the interim scoreboard from MainGameManager and ScoreManager. An inning cell gets a score
 * only for half innings that are already finished, and both totals are always written. InitScore
 * blanks every cell.
 */
using UnityEngine;

/// <summary>
/// 途中経過のスコアボード(nInningInterimReportのプレハブに付ける).
/// </summary>
public class InterimReportScore : MonoBehaviour {

    [SerializeField, Header("先攻のイニング得点(1回から)")]
    private TMPro.TextMeshPro[] topScoreText;

    [SerializeField, Header("後攻のイニング得点(1回から)")]
    private TMPro.TextMeshPro[] bottomScoreText;

    [SerializeField, Header("合計得点(先攻、後攻)")]
    private TMPro.TextMeshPro[] totalScoreText;

    /// <summary>
    /// スコアボードを空にする.
    /// </summary>
    public void InitScore()
    {
        // bottomScoreText is indexed by topScoreText's length, so it needs at least as many
        // entries.
        for (int i = 0; i < topScoreText.Length; i++)
        {
            topScoreText[i].text = "";
            bottomScoreText[i].text = "";
        }
        for (int i = 0; i < totalScoreText.Length; i++)
        {
            totalScoreText[i].text = "";
        }
    }

    /// <summary>
    /// 終わった表裏のイニング得点と合計得点を出す.
    /// </summary>
    public void UpdateInterimReportScore()
    {
        MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
        ScoreManager scoreManager = SingletonCustom<ScoreManager>.Instance;
        // The count of half innings played before the current one. For example, inning 2 with an
        // inning type of 1 gives (2-1)*2+1 = 3.
        int nowHalfNo = (mainGameManager.GetInningNum() - 1) * 2 + (int)mainGameManager.GetNowInningType();
        TMPro.TextMeshPro[][] rowText = { topScoreText, bottomScoreText };
        for (int type = 0; type < rowText.Length; type++)
        {
            int playerNo = mainGameManager.GetInningTypePlayerNo((MainGameManager.InningType)type);
            for (int i = 0; i < rowText[type].Length; i++)
            {
                // With nowHalfNo 3, the top row shows innings 1 and 2 (0 and 2 are less than 3)
                // and the bottom row shows inning 1 only (1 is less than 3, 3 is not).
                // GetInningScore takes the inning starting from 1.
                rowText[type][i].text = (i * 2 + type < nowHalfNo) ? scoreManager.GetInningScore(playerNo, i + 1).ToString() : "";
            }
            // Index 0 is the top-half player's total and 1 is the bottom-half player's.
            totalScoreText[type].text = scoreManager.GetTotalScore(playerNo).ToString();
        }
    }
}
