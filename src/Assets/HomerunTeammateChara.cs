/*
 * Shows a row of bobbing teammate figures for a home run and hides them again. Start records each
 * figure's local position and hides it. ShowChara picks how many figures to show from the runner
 * count, dresses them in the batting player's uniform, faces them by that player's bench side and
 * starts a looping bounce. HideChara undoes all of that.
 */
using UnityEngine;

/// <summary>
/// ホームラン仲間表示.
/// </summary>
public class HomerunTeammateChara : SingletonCustom<HomerunTeammateChara> {
    
    [SerializeField, Header("キャラオブジェクト")]
    private GameObject[] charaObj;

    [SerializeField, Header("MainGameManager")]
    private MainGameManager mainGameManager;

    [SerializeField, Header("UniformListManager")]
    private UniformListManager uniformListManager;
    
    private Vector3[] defCharaPos;
    private int charaNum;

    void Start()
    {
        // Default positions are stored so that ShowChara mirrors from the original x, not from an
        // x that an earlier call already flipped.
        defCharaPos = new Vector3[charaObj.Length];
        for (int i = 0; i < charaObj.Length; i++)
        {
            defCharaPos[i] = charaObj[i].transform.localPosition;
            charaObj[i].SetActive(false);
        }
    }

    #region Public関数
    /// <summary>
    /// キャラ表示.
    /// </summary>
    /// <param name="_isWalkOffGame"></param>
    public void ShowChara(bool _isWalkOffGame)
    {
        for (int i = 0; i < charaObj.Length; i++)
        {
            charaObj[i].SetActive(false);
        }
        
        // Two figures with no runners and one more per runner, up to 5 with the bases loaded; any
        // other runner count keeps 2. A walk-off game always shows 5, so charaObj needs at least
        // five entries.
        charaNum = 2;
        switch (SingletonCustom<RunnerManager>.Instance.GetRunnerNum())
        {
            case 0:
                charaNum = 2;
                break;
            case 1:
                charaNum = 3;
                break;
            case 2:
                charaNum = 4;
                break;
            case 3:
                charaNum = 5;
                break;
        }
        if (_isWalkOffGame)
        {
            charaNum = 5;
        }
        for (int i = 0; i < charaNum; i++)
        {
            // The figure and each direct child get the batting player's uniform material, so every
            // child needs a Renderer.
            charaObj[i].GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(mainGameManager.GetNowOffencePlayerNo()), true);
            foreach (Transform childObj in charaObj[i].transform)
            {
                childObj.GetComponent<Renderer>().material = uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(mainGameManager.GetNowOffencePlayerNo()), true);
            }

            // Bench 0 mirrors the stored x and turns the figure to −30 degrees; any other bench
            // uses the stored x and 30 degrees.
            if (SingletonCustom<MoveChangeAnim>.Instance.GetBenchNo()[mainGameManager.GetNowOffencePlayerNo()] == 0)
            {
                charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x * (-1f));
                charaObj[i].transform.SetLocalEulerAnglesY(-30f);
            }
            else
            {
                charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x);
                charaObj[i].transform.SetLocalEulerAnglesY(30f);
            }
            charaObj[i].SetActive(true);
            // Each figure bounces to a random local y of 0.2 to 0.3 and back, with its own period
            // of 0.2 to 0.25 s so the figures move out of step.
            iTween.MoveTo(charaObj[i], iTween.Hash("y", Random.Range(0.2f, 0.3f), "time", Random.Range(0.2f, 0.25f), "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));
        }
    }

    /// <summary>
    /// キャラ非表示.
    /// </summary>
    public void HideChara()
    {
        for (int i = 0; i < charaObj.Length; i++)
        {
            // Stops the endless bounce and drops the figure to y 0, since the ping-pong can leave
            // it mid-bounce.
            iTween.Stop(charaObj[i]);
            charaObj[i].transform.SetLocalPositionY(0f);
            charaObj[i].SetActive(false);
        }
    }


    /// <summary>
    /// キャラ総数取得.
    /// </summary>
    /// <returns></returns>
    public int GetCharaNum()
    {
        // Count from the last ShowChara call; 0 before any call.
        return charaNum;
    }
    #endregion

}
