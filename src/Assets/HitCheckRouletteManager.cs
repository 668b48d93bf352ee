/*
 * Runs a vertical slot-style roulette that picks the result of a hit check. StartRoulette chooses
 * which items join the reel from the out and runner counts, picks the matching percentage table,
 * and starts an iTween value. Through UpdateRouletteSpeed, that value slows the reel that
 * ProcessRoulette scrolls each Update. When the tween ends, StartRouletteStop draws the result
 * index, and ProcessRoulette keeps scrolling until that item reaches the bottom slot, then snaps
 * the reel and calls RouletteStop. RouletteStop passes the index to the caller's callback, shows
 * the character's reaction, and schedules EndRoulette to hide everything 1.5 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 安打数ルーレットマネージャー.
/// </summary>
public class HitCheckRouletteManager : SingletonCustom<HitCheckRouletteManager> {

    //----------------------------------.
    // 定数.

    /// <summary>
    /// 項目の間の空間.
    /// </summary>
    [SerializeField, Header("項目の間の空間")]
    private float ITEM_SPACE = 78f;

    /// <summary>
    /// Reel items in order. The last two are optional items that StartRoulette shows or hides by
    /// game state, and the rest always join the reel. An item's index here is the same reel index
    /// that the stop callback receives.
    /// </summary>
    [SerializeField, Header("ルーレット種類")]
    private Transform[] hitCheckRoulette;

    /// <summary>
    /// Root of the roulette display. Start and EndRoulette hide it, and StartRoulette shows it. In
    /// multiplayer it is also turned 180 degrees when player 0 defends.
    /// </summary>
    [SerializeField, Header("ルーレットオブジェクト")]
    private GameObject rouletteObj;

    /// <summary>
    /// World position where the reacting character is shown, both when the spin starts and when it
    /// stops.
    /// </summary>
    [SerializeField, Header("キャラアンカー")]
    private Transform charaAnchor;

    //----------------------------------.
    // メンバ変数.

    /// <summary>
    /// ルーレット画像リスト.
    /// </summary>
    private List<Transform> rouletteList = new List<Transform>();

    /// <summary>
    /// ルーレットを回す時間.
    /// </summary>
    private float ROULETTE_TIME = 1f;

    /// <summary>
    /// ルーレット経過時間.
    /// </summary>
    private float rouletteTime;

    /// <summary>
    /// ルーレットの速度シード値.
    /// </summary>
    private RouletteSpeedSeed ROULETTE_SPEED_SEED = new RouletteSpeedSeed(2000f, 3000f);

    /// <summary>
    /// ルーレット中フラグ.
    /// </summary>
    private bool isRoulette;

    /// <summary>
    /// ルーレットスピード.
    /// </summary>
    private float rouletteSpeed;

    /// <summary>
    /// 現在のルーレットスピード.
    /// </summary>
    private float nowRouletteSpeed;

    /// <summary>
    /// ルーレットストップ中フラグ.
    /// </summary>
    private bool isRouletteStop;

    /// <summary>
    /// ルーレット停止時の位置No.
    /// </summary>
    private int stopRouletteNo;

    /// <summary>
    /// ルーレット停止時のランダム数値.
    /// </summary>
    private int stopRouletteRandValue;

    /// <summary>
    /// 現在下に存在しているルーレットno.
    /// </summary>
    private int bottomRouletteNo;

    /// <summary>
    /// 停止時コールバック.
    /// </summary>
    private System.Action<int> callBackRouletteStop;

    /// <summary>
    /// ルーレット停止時の％テーブル（通常時）.
    /// </summary>
    private int[] stopRouletteStopPerTableNormal = new int[] { 53, 15, 32 };
    /// <summary>
    /// ルーレット停止時の％テーブル（各塁ランナーいる時）.
    /// </summary>
    private int[] stopRouletteStopPerTableSpecial = new int[] { 50, 17, 23, 10 };

    /// <summary>
    /// ルーレット停止時の％テーブル（相手）.
    /// </summary>
    private int[] stopRouletteStopPerTableNormalEnemy = new int[] { 33, 5, 62 };
    /// <summary>
    /// ルーレット停止時の％テーブル（相手）.
    /// </summary>
    private int[] stopRouletteStopPerTableSpecialEnemy = new int[] { 30, 5, 45, 20 };

    /// <summary>
    /// 使用するルーレットテーブル.
    /// </summary>
    private int[] stopRouletteStopPerTableTemp;

    /// <summary>
    /// A reel with more items than this uses the four-entry special tables; otherwise it uses the
    /// three-entry normal ones.
    /// </summary>
    private readonly int NORMAL_ROULETTE_NUM = 3;

    /// <summary>
    /// ルーレット停止時の％計算値.
    /// </summary>
    private int stopRouletteStopPer;

    /// <summary>
    /// ヒット時台詞リスト.
    /// </summary>
    private string[] wordList_Hit = new string[] {
        "ナイス！",
        "よし！",
        "いいね！"
    };

    /// <summary>
    /// 2base時台詞リスト.
    /// </summary>
    private string[] wordList_2BH = new string[] {
        "やったね！",
        "すごい！",
        "その調子！"
    };

    /// <summary>
    /// out時台詞リスト.
    /// </summary>
    private string[] wordList_Out = new string[] {
        "うぅ…",
        "どんまい！",
        "そんなぁ…"
    };

    /// <summary>
    /// ダブルプレー時台詞リスト.
    /// </summary>
    private string[] wordList_DoublePlay = new string[] {
        "次頑張ろう！",
        "やだーー！",
        "うそぉ！"
    };

    /// <summary>
    /// PlayerPrefs key counting the runs of Start that applied the alternate tables; it stops
    /// growing once it reaches 3.
    /// </summary>
    string PREF_MATCH_CNT = "PREF_MATCH_CNT";

    //************************************************************ .
    /// <summary>
    /// 開始.
    /// </summary>
    void Start() {
        // The roulette stays hidden until StartRoulette is called.
        rouletteObj.SetActive(false);
        // For the first three runs of Start, the count is raised and the four tables are
        // overwritten. Each new table still sums to 100, as the 0 to 99 draw in StartRouletteStop
        // needs. The normal enemy table keeps its middle entry of 5, so 30 + 5 + 65 still makes
        // 100.
        if (PlayerPrefs.GetInt(PREF_MATCH_CNT, 0) < 3)
        {
            PlayerPrefs.SetInt(PREF_MATCH_CNT, PlayerPrefs.GetInt(PREF_MATCH_CNT, 0) + 1);
            stopRouletteStopPerTableNormal[0] = 60;
            stopRouletteStopPerTableNormal[1] = 5;
            stopRouletteStopPerTableNormal[2] = 35;
            stopRouletteStopPerTableSpecial[0] = 60;
            stopRouletteStopPerTableSpecial[1] = 8;
            stopRouletteStopPerTableSpecial[2] = 22;
            stopRouletteStopPerTableSpecial[3] = 10;
            stopRouletteStopPerTableNormalEnemy[0] = 30;
            stopRouletteStopPerTableNormalEnemy[2] = 65;
            stopRouletteStopPerTableSpecialEnemy[0] = 27;
            stopRouletteStopPerTableSpecialEnemy[1] = 3;
            stopRouletteStopPerTableSpecialEnemy[2] = 52;
            stopRouletteStopPerTableSpecialEnemy[3] = 18;
        }
    }

    //************************************************************ .
    /// <summary>
    /// 更新.
    /// </summary>
    void Update () {
        // The reel only moves between StartRoulette and the stop snap in ProcessRoulette.
        if (!isRoulette) { return; }
        ProcessRoulette();
    }

    //************************************************************ .
    /// <summary>
    /// ルーレット開始.
    /// </summary>
    public void StartRoulette(float _rouletteTime = 3f, System.Action<int> _callBackRouletteStop = null, bool _player = true) {
        rouletteObj.SetActive(true);

        ROULETTE_TIME = _rouletteTime;
        // Float Random.Range includes both ends, so the base speed lies in 2000 to 3000 units per
        // second. UpdateRouletteSpeed scales it down as the tween runs.
        rouletteSpeed = Random.Range(ROULETTE_SPEED_SEED.min, ROULETTE_SPEED_SEED.max);

        rouletteList.Clear();
        // By default the last two items are left out; for example, a 5-item array gives a 3-item
        // reel.
        int rouletteNum = hitCheckRoulette.Length - 2;
        // With at most one out and any runner on base, the second-to-last item joins the reel, so
        // 5 items give 4. With two or more outs or empty bases it stays hidden. The last item is
        // hidden in every branch.
        if (SingletonCustom<BallCountManager>.Instance.GetOutCount() <= 1) {
            if (SingletonCustom<RunnerManager>.Instance.GetRunnerNum() == 0) {
                hitCheckRoulette[hitCheckRoulette.Length - 2].gameObject.SetActive(false);
                hitCheckRoulette[hitCheckRoulette.Length - 1].gameObject.SetActive(false);
            }
            else if (SingletonCustom<RunnerManager>.Instance.GetRunnerNum() == 1) {
                rouletteNum = hitCheckRoulette.Length - 1;
                hitCheckRoulette[hitCheckRoulette.Length - 2].gameObject.SetActive(true);
                hitCheckRoulette[hitCheckRoulette.Length - 1].gameObject.SetActive(false);
            }
            else {
                rouletteNum = hitCheckRoulette.Length - 1;
                hitCheckRoulette[hitCheckRoulette.Length - 2].gameObject.SetActive(true);
                hitCheckRoulette[hitCheckRoulette.Length - 1].gameObject.SetActive(false);
            }
        }
        else {
            hitCheckRoulette[hitCheckRoulette.Length - 2].gameObject.SetActive(false);
            hitCheckRoulette[hitCheckRoulette.Length - 1].gameObject.SetActive(false);
        }
        // Items are taken from the front of the array, so reel index i is array index i.
        for (int i = 0; i < rouletteNum; i++) {
            rouletteList.Add(hitCheckRoulette[i]);
        }

        // ルーレット表示.
        stopRouletteStopPerTableTemp = new int[rouletteList.Count];
        // Entry i of the chosen table is the percentage for reel item i, so every table needs at
        // least as many entries as the reel has items. _player chooses between the player and
        // opponent tables.
        for (int i = 0; i < stopRouletteStopPerTableTemp.Length; i++) {
            if (stopRouletteStopPerTableTemp.Length > NORMAL_ROULETTE_NUM) {
                stopRouletteStopPerTableTemp[i] = (_player) ? stopRouletteStopPerTableSpecial[i] : stopRouletteStopPerTableSpecialEnemy[i];
            }
            else {
                stopRouletteStopPerTableTemp[i] = (_player) ? stopRouletteStopPerTableNormal[i] : stopRouletteStopPerTableNormalEnemy[i];
            }
        }        
        // Stacks the items upward from y 0 in ITEM_SPACE steps (0, 78, 156, ...). This puts item 0
        // in the bottom slot, matching bottomRouletteNo being reset to 0 below.
        for (int i = 0; i < rouletteList.Count; i++) {
            // ポジションを決める.
            rouletteList[i].SetLocalPositionY(ITEM_SPACE * i);
        }

        // ルーレットスタート.
        isRoulette = true;
        // Clearing the stop flag and stopping tweens on this object leaves a single speed tween
        // driving UpdateRouletteSpeed for this spin.
        isRouletteStop = false;
        iTween.Stop(this.gameObject);
        // The tween runs t from 0 to 0.9 over 90% of ROULETTE_TIME, which is 2.7 s for the default
        // 3. With ease-out, t rises fast at first, so the reel slows quickly and then settles.
        // Each step sets the speed, and the end of the tween draws the result.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            iTween.PARAM_LIST.FROM, 0,
            iTween.PARAM_LIST.TO, 0.9f,
            iTween.PARAM_LIST.TIME, ROULETTE_TIME * 0.9f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
            iTween.PARAM_LIST.CALL_UPDATE_METHOD, (System.Action<object>)((value) => {
                UpdateRouletteSpeed((float)value);
            }),
            iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(() => {
                StartRouletteStop();
            })
        ));

        // コールバック登録.
        callBackRouletteStop = _callBackRouletteStop;

        // キャラ表示.        
        int setColorNo = 0;
        Vector3 rotateAngle = Vector3.zero;
        // Single player always uses color 0 with no rotation. In multiplayer the batting player's
        // color is used, and the display and character are turned 180 degrees when player 0
        // defends.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
            setColorNo = 0;
        }
        else {
            setColorNo = SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo();
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0) {
                rouletteObj.transform.SetLocalEulerAnglesZ(180f);
                rotateAngle = new Vector3(0f, 0f, 180f);
            }
            else {
                rouletteObj.transform.SetLocalEulerAnglesZ(0f);
                rotateAngle = Vector3.zero;
            }
        }
        SingletonCustom<CharacterManager>.Instance.Show(GameSaveData.GetSelectCharacter(), charaAnchor.position, CharacterManager.FaceType.NORMAL, 1f, false, 0f, SchoolData.GetCommonUniformNo(setColorNo, GameSaveData.MainGameMode.NONE), rotateAngle);
        // Matches the layout above, where item 0 sits in the bottom slot.
        bottomRouletteNo = 0;
    }

    //************************************************************ .
    /// <summary>
    /// ルーレット描画処理.
    /// </summary>
    private void ProcessRoulette()
    {
        // An item that has slid a full ITEM_SPACE below the slot is moved to one step above the
        // previous item in cyclic order, which is the current topmost. For example, with 3 items
        // and bottom 0, item 0 moves above item 2 and item 1 becomes the bottom. A click sound
        // plays for each item passed.
        if (rouletteList[bottomRouletteNo].localPosition.y <= -ITEM_SPACE) {

            // 効果音再生.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

            rouletteList[bottomRouletteNo].SetLocalPositionY(rouletteList[bottomRouletteNo - 1 < 0 ? rouletteList.Count - 1 : bottomRouletteNo - 1].localPosition.y + ITEM_SPACE);
            bottomRouletteNo = (bottomRouletteNo + 1) % rouletteList.Count;
            // The stop is only checked right after a wrap. So once a result is drawn, the reel
            // keeps turning at its final speed until the chosen item slides into the bottom slot,
            // which can take up to a full turn.
            if (isRouletteStop) {
                if (bottomRouletteNo == stopRouletteNo) {
                    // A wrap leaves the new bottom item at or a little below y 0, so the chosen
                    // item is snapped exactly to 0 and the others are restacked above it before
                    // the reaction runs.
                    isRoulette = false;
                    rouletteList[stopRouletteNo].SetLocalPositionY(0f);
                    for (int i = 1; i < rouletteList.Count; i++) {
                        rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
                    }
                    RouletteStop();
                    return;
                }
            }
        }

        // Only the bottom item is moved; the others are restacked from it each frame, so the
        // spacing never drifts. The step is capped at 3000 × 0.015 = 45 units, below ITEM_SPACE,
        // so a long frame still wraps at most one item. For example, 2500 units/s over a 0.033 s
        // frame gives 82.5, which is cut to 45.
        rouletteList[bottomRouletteNo].AddLocalPositionY(-Mathf.Min(nowRouletteSpeed * Time.deltaTime, ROULETTE_SPEED_SEED.max * 0.015f));
        for (int i = 1; i < rouletteList.Count; i++) {
            rouletteList[(bottomRouletteNo + i) % rouletteList.Count].SetLocalPositionY(rouletteList[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
        }
    }

    //************************************************************ .
    /// <summary>
    /// ルーレットスピード更新.
    /// </summary>
    public void UpdateRouletteSpeed(float _time) {
        // Speed factor is min(1.05 − t, 1): full speed for t up to 0.05, falling to 0.15 at the
        // tween's end value of 0.9. For example, a base of 2000 ends at 300 units/s, the speed the
        // reel keeps while it runs on to the chosen item.
        nowRouletteSpeed = rouletteSpeed * Mathf.Min(0.05f + (1f - _time), 1f);
    }

    //************************************************************ .
    /// <summary>
    /// ルーレット停止処理.
    /// </summary>
    public void StartRouletteStop() {
        // Called when the speed tween ends. The flag lets ProcessRoulette stop at the drawn item
        // on a later wrap.
        isRouletteStop = true;
        // Draws 0 to 99 and walks the table's cumulative bands. With {53, 15, 32}, a draw of 60
        // misses [0,53), falls in [53,68) and picks item 1, while a draw of 90 lands in [68,100)
        // and picks item 2.
        stopRouletteRandValue = Random.Range(0, 100);
        stopRouletteNo = -1;
        stopRouletteStopPer = 0;
        for (int i = 0; i < stopRouletteStopPerTableTemp.Length; i++) {
            if (stopRouletteRandValue >= stopRouletteStopPer && stopRouletteRandValue < stopRouletteStopPer + stopRouletteStopPerTableTemp[i]) {
                stopRouletteNo = i;
                break;
            }
            stopRouletteStopPer += stopRouletteStopPerTableTemp[i];
        }
        // Item 0 is used when no band holds the draw, which can only happen if the table sums to
        // less than 100.
        if (stopRouletteNo == -1) {
            stopRouletteNo = 0;
        }
        Debug.Log("stopRouletteNo = " + stopRouletteNo);
    }

    //************************************************************ .
    /// <summary>
    /// ルーレット停止時の演出.
    /// </summary>
    private void RouletteStop() {
        // 停止後のコールバック返却.
        if (callBackRouletteStop != null) {
            // The caller gets the reel index before the reaction below is shown.
            callBackRouletteStop(stopRouletteNo);
        }

        // 指定秒数後にルーレットを非表示にする.
        Invoke("EndRoulette", 1.5f);

        // 台詞抽選.
        CharacterManager.FaceType setFaceType = CharacterManager.FaceType.NORMAL;
        // soundType stays −1 in multiplayer, so no line or voice plays there. Otherwise it is 0
        // when player 0 bats and 1 when the opponent bats, and it picks the voice set that matches
        // the line shown. wordListNoTemp indexes both the line and its voice, and only indexes 0
        // to 2 have a voice.
        int wordListNoTemp = 0;
        int soundType = -1;
        // Results are read from player 0's side. Item 0 (and 4) gives a wordList_Hit line when
        // player 0 bats and a wordList_Out line when the opponent bats. Item 1 pairs wordList_2BH
        // with wordList_DoublePlay, item 2 pairs wordList_Out with wordList_Hit, and item 3 pairs
        // wordList_DoublePlay with wordList_2BH.
        switch (stopRouletteNo) {
            case 0:
            case 4:
                // In multiplayer only the face is set, the same face player 0 gets when batting.
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    setFaceType = CharacterManager.FaceType.SP_1;
                }
                else if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0) {
                    setFaceType = CharacterManager.FaceType.SP_1;
                    wordListNoTemp = Random.Range(0, wordList_Hit.Length);
                    soundType = 0;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_Hit[wordListNoTemp]);
                }
                else {
                    setFaceType = CharacterManager.FaceType.SP_2;
                    wordListNoTemp = Random.Range(0, wordList_Out.Length);
                    soundType = 1;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_Out[wordListNoTemp]);
                }
                // ボイス再生
                if (soundType != -1)
                {
                    if (soundType == 0)
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_2, false);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_2, false);
                                break;
                        }
                    }
                }
                break;
            case 1:
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    setFaceType = CharacterManager.FaceType.SP_0;
                }
                else if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0) {
                    setFaceType = CharacterManager.FaceType.SP_0;
                    wordListNoTemp = Random.Range(0, wordList_2BH.Length);
                    soundType = 0;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_2BH[wordListNoTemp]);
                }
                else {
                    setFaceType = CharacterManager.FaceType.SP_3;
                    wordListNoTemp = Random.Range(0, wordList_DoublePlay.Length);
                    soundType = 1;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_DoublePlay[wordListNoTemp]);
                }
                // ボイス再生
                if (soundType != -1)
                {
                    if (soundType == 0)
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_2, false);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_2, false);
                                break;
                        }
                    }
                }
                break;
            case 2:
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    setFaceType = CharacterManager.FaceType.SP_2;
                }
                else if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0) {
                    setFaceType = CharacterManager.FaceType.SP_2;
                    wordListNoTemp = Random.Range(0, wordList_Out.Length);
                    soundType = 0;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_Out[wordListNoTemp]);
                }
                else {
                    setFaceType = CharacterManager.FaceType.SP_1;
                    wordListNoTemp = Random.Range(0, wordList_Hit.Length);
                    soundType = 1;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_Hit[wordListNoTemp]);
                }
                // ボイス再生
                if (soundType != -1)
                {
                    if (soundType == 0)
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_OUT_2, false);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_HIT_2, false);
                                break;
                        }
                    }
                }
                break;
            case 3:
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
                {
                    setFaceType = CharacterManager.FaceType.SP_3;
                }
                else if (SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo() == 0) {
                    setFaceType = CharacterManager.FaceType.SP_3;
                    wordListNoTemp = Random.Range(0, wordList_DoublePlay.Length);
                    soundType = 0;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_DoublePlay[wordListNoTemp]);
                }
                else {
                    setFaceType = CharacterManager.FaceType.SP_0;
                    wordListNoTemp = Random.Range(0, wordList_2BH.Length);
                    soundType = 1;
                    SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_2BH[wordListNoTemp]);
                }
                // ボイス再生
                if (soundType != -1)
                {
                    if (soundType == 0)
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_DOUNBLE_PLAY_2, false);
                                break;
                        }
                    }
                    else
                    {
                        switch (wordListNoTemp)
                        {
                            case 0:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_0, false);
                                break;
                            case 1:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_1, false);
                                break;
                            case 2:
                                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ROULETTE_TWO_BASE_2, false);
                                break;
                        }
                    }
                }
                break;
        }

        // 抽選結果台詞表示.
        int setColorNo = 0;
        Vector3 rotateAngle = Vector3.zero;
        // Uses the same color and rotation rule as StartRoulette, but the roulette display is not
        // turned again. The character is shown again with the face chosen above.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            setColorNo = 0;
        }
        else
        {
            setColorNo = SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo();
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                rotateAngle = new Vector3(0f, 0f, 180f);
            }
            else
            {
                rotateAngle = Vector3.zero;
            }
        }
        SingletonCustom<CharacterManager>.Instance.Show(GameSaveData.GetSelectCharacter(), charaAnchor.position, setFaceType, 1f, false, 0f, SchoolData.GetCommonUniformNo(setColorNo, GameSaveData.MainGameMode.NONE), rotateAngle);
    }

    //************************************************************.
    /// <summary>
    /// ルーレット終了.
    /// </summary>
    private void EndRoulette() {
        // Runs 1.5 s after RouletteStop through Invoke, hiding the reel, the character and its
        // line.
        rouletteObj.gameObject.SetActive(false);
        SingletonCustom<CharacterManager>.Instance.Hide(0f);

        SingletonCustom<CharacterManager>.Instance.HideWord();
    }

    //************************************************************ .
    /// <summary>
    /// ルーレット停止位置取得.
    /// </summary>
    public int GetStopRouletteNo() {
        // Last drawn reel index. It is 0 before any draw, because the −1 marker in
        // StartRouletteStop never outlives that call.
        return stopRouletteNo;
    }

    //************************************************************ .
    // 構造体.
    //************************************************************ .
    /// <summary>
    /// ルーレットの速度シード値.
    /// </summary>
    [System.Serializable]
    public struct RouletteSpeedSeed
    {
        /// <summary>
        /// Bounds for the random base speed in StartRoulette; max also sets the per-frame step cap
        /// in ProcessRoulette.
        /// </summary>
        public float min;
        public float max;

        public RouletteSpeedSeed(float _min, float _max)
        {
            min = _min;
            max = _max;
        }
    }

}
