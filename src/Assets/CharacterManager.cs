/*
 * Shows, hides, tints and animates one on-screen character built from tk2d sprites: a body, a
 * face, girl or boy hands, a clothes layer set per character type, particle effects and a speech
 * bubble. Show resolves the character type and tints the clothes from ColorPattern. It picks body
 * and face sprites by names built from the zero-padded type number, then either makes everything
 * opaque at once or starts an iTween fade. iTween finds the SetFadeAlpha and CompleteFadeIn
 * callbacks by name on this GameObject. Hide and SetVisible reverse this through FadeOutStart,
 * SetFadeAlpha and CompleteFadeOut, and Start must run first because fades scale each clothes
 * layer's stored alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// キャラクター管理
/// </summary>
public class CharacterManager : SingletonCustom<CharacterManager>
{
    // 表情タイプ
    public enum FaceType
    {
        // スペシャル
        SP_0 = 0,
        /// <summary>
        /// The SP values are cast to int in Show to form the face sprite suffix, so SP_1 selects a
        /// name ending in _face_sp_01.
        /// </summary>
        SP_1,
        SP_2,
        SP_3,

        /// <summary>
        /// NORMAL is the only face type that starts the blink coroutine and uses the _face_00 to
        /// _face_02 sprites instead of an SP sprite.
        /// </summary>
        NORMAL, // 通常
        MAX
    }

    // ステータス
    private enum Status
    {
        /// <summary>
        /// RandomChangeBlink steps through these in the order Open, Close, HalfClose and back to
        /// Open for one blink.
        /// </summary>
        Close,
        HalfClose,
        Open
    }

    // キャラクター ふく
    [System.Serializable]
    public struct CharaClothes
    {
        /// <summary>
        /// Show and the fade methods only touch the set at charaClothesSprite[charaType], and Start
        /// mirrors each set's length into charaClothesSpriteAlpha.
        /// </summary>
        public tk2dSprite[] sprite;
    }

    /// <summary>
    /// Body sprite: IsActiveChara reports its GameObject's active state, and the position, rotation
    /// and scale from Show, MoveTo and SetPosition go to its transform.
    /// </summary>
    [SerializeField]
    private tk2dSprite charaSprite;

    /// <summary>
    /// Needs an entry for each type Show can resolve to, because charaType indexes it directly and
    /// a missing entry throws IndexOutOfRangeException.
    /// </summary>
    [SerializeField]
    private CharaClothes[] charaClothesSprite;

    /// <summary>
    /// /カラー設定 服を取得できないためここで設定
    /// </summary>
    private List<float[]> charaClothesSpriteAlpha = new List<float[]>();

    // 顔 スプライト
    [SerializeField]
    private tk2dSprite faceSprite;

    /// <summary>
    /// Kept after Show so that CompleteFadeIn, SetVisible and SetEffectVisible can reapply the
    /// effect for the same face later.
    /// </summary>
    private FaceType faceType = FaceType.NORMAL;

    // 手 スプライト
    [SerializeField]
    private tk2dSprite[] girlHandSprite;

    /// <summary>
    /// Shown only for character type 1, and only by SetHand.
    /// </summary>
    [SerializeField]
    private tk2dSprite boyHandSprite;

    // キラキラエフェクト
    [SerializeField]
    private GameObject shineEffect;

    // 驚き エフェクト
    [SerializeField]
    private GameObject exclamationEffect;

    // 驚きアニメ
    [SerializeField]
    private GameObject[] exclamationSprite;

    /// <summary>
    /// Reset to 1 by Hide, FadeOutStart and ShowEffect; SetExclamationNum keeps it within 1 to 3.
    /// </summary>
    private int exclamationNum = 1; // 驚きアニメ表示数

    /// <summary>
    /// もやもやエフェクト
    /// </summary>
    [SerializeField]
    private GameObject foggyEffect;

    /// <summary>
    /// Bubble background; ShowWord derives its dimensions from the text's line count and preferred
    /// width.
    /// </summary>
    [SerializeField]
    private tk2dSlicedSprite wordObj;

    /// <summary>
    /// Text inside the bubble; its preferredWidth, read after the text is assigned, drives the
    /// bubble size and the text offset.
    /// </summary>
    [SerializeField]
    private TextMeshPro wordText;

    /// <summary>
    /// キャラクター種類
    /// </summary>
    private int charaType, randomChara;

    /// <summary>
    /// Last scale passed to Show; for SP_3, ShowEffect passes it to the foggy effect's
    /// ParticleScaler.SetStartSize.
    /// </summary>
    private float scale = 1.0f;

    /// <summary>
    /// デフォ瞬き
    /// </summary>
    private float timeBlink = 0.15f;

    /// <summary>
    /// 半開き割合
    /// </summary>
    private float halfOpenRate = 0.05f;

    /// <summary>
    /// 閉じる時のゆらぎ幅
    /// </summary>
    private float fluctuation = 0.05f;

    /// <summary>
    /// 閉じる確率
    /// </summary>
    private float threshold = 0.3f;

    /// <summary>
    /// 瞬きの間隔
    /// </summary>
    private float interval = 2.0f;

    // 瞬きのステータス
    private Status eyeStatus = Status.Open;
    /// <summary>
    /// Random offset in [-fluctuation, fluctuation], drawn when a blink starts and added to
    /// timeBlink for both closed phases of that blink. With +0.05 the closed phase lasts 0.2 × 0.95
    /// = 0.19 s.
    /// </summary>
    private float fluctTime;

    // まばたきフラグ
    private bool isBlink = false;

    /// <summary>
    /// Gate for ShowEffect: Show and SetEffectVisible set it true and HideEffect clears it, so an
    /// effect appears only if it is true when ShowEffect is entered.
    /// </summary>
    private bool isPlayEffect;
    /// <summary>
    /// Scratch copy for editing a sprite color. Color is a struct, so the alpha is changed on this
    /// copy and the whole value is assigned back to the sprite.
    /// </summary>
    private Color colorTemp;

    // カラー設定一覧
    private readonly Color[,] ColorPattern = new Color[,] {
        // 青い子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(012, 106, 105, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // 紫の子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(119, 72, 165, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // 赤い子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(191, 27, 39, 255), // 髪の毛
            new Color32(255, 116, 165, 255), // リボンの飾り
            new Color32(255, 116, 165, 255), // 胸当て
        },

        // 青い子2
        {
            new Color32(115, 194, 249, 255), // リボン
            new Color32(041, 081, 174, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // オレンジの子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(255, 115, 013, 255), // 髪の毛
            new Color32(255, 066, 066, 255), // リボンの飾り
            new Color32(255, 115, 013, 255), // 胸当て
        },

        // 緑の子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(039, 126, 045, 255), // 髪の毛
            new Color32(095, 231, 104, 255), // リボンの飾り
            new Color32(039, 126, 045, 255), // 胸当て
        },

        // 赤い子2
        {
            new Color32(212, 041, 041, 255), // リボン
            new Color32(042, 060, 098, 255), // 髪の毛
            new Color32(255, 057, 049, 255), // リボンの飾り
            new Color32(212, 041, 041, 255), // 胸当て
        },


        // ピンクの子
        {
            new Color32(255, 188, 235, 255), // リボン
            new Color32(130, 026, 092, 255), // 髪の毛
            new Color32(231, 090, 179, 255), // リボンの飾り
            new Color32(231, 090, 179, 255), // 胸当て
        },

        // 黒い子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(047, 047, 047, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // 黄色の子
        {
            new Color32(249, 248, 141, 255), // リボン
            new Color32(149, 059, 019, 255), // 髪の毛
            new Color32(233, 121, 022, 255), // リボンの飾り
            new Color32(233, 121, 022, 255), // 胸当て
        },

        // オレンジの子2
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(255, 103, 000, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(255, 103, 000, 255), // 胸当て
        },

        // 赤い子3
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(236, 17, 17, 255), // 髪の毛
            new Color32(066, 112, 255, 255), // リボンの飾り
            new Color32(190, 23, 23, 255), // 胸当て
        },

        // 紫の子2
        {
            new Color32(147, 70, 191, 255), // リボン
            new Color32(70, 40, 103, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // 青色の子2
        {
            new Color32(053, 205, 255, 255), // リボン
            new Color32(038, 092, 221, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(063, 089, 225, 255), // 胸当て
        },

        // 緑の子2
        {
            new Color32(038, 107, 069, 255), // リボン
            new Color32(023, 068, 052, 255), // 髪の毛
            new Color32(255, 024, 024, 255), // リボンの飾り
            new Color32(212, 037, 037, 255), // 胸当て
        },

        // 灰色の子
        {
            new Color32(148, 148, 148, 255), // リボン
            new Color32(038, 035, 035, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(038, 035, 035, 255), // 胸当て
        },

        // 青い子3
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(000, 075, 212, 255), // 髪の毛
            new Color32(018, 098, 244, 255), // リボンの飾り
            new Color32(018, 098, 244, 255), // 胸当て
        },

        // 赤い子4
        {
            new Color32(204, 060, 073, 255), // リボン
            new Color32(113, 036, 043, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(223, 033, 049, 255), // 胸当て
        },

        // 青い子4
        {
            new Color32(014, 055, 112, 255), // リボン
            new Color32(035, 045, 071, 255), // 髪の毛
            new Color32(074, 210, 255, 255), // リボンの飾り
            new Color32(074, 210, 255, 255), // 胸当て
        },

        // ピンクの子4
        {
            new Color32(255, 056, 162, 255), // リボン
            new Color32(225, 036, 076, 255), // 髪の毛
            new Color32(255, 171, 255, 255), // リボンの飾り
            new Color32(255, 120, 240, 255), // 胸当て
        },

        // 黄色の子2
        {
            new Color32(255, 225, 056, 255), // リボン
            new Color32(038, 038, 038, 255), // 髪の毛
            new Color32(255, 101, 000, 255), // リボンの飾り
            new Color32(248, 124, 043, 255), // 胸当て
        },

        // 緑の子3
        {
            new Color32(153, 213, 025, 255), // リボン
            new Color32(007, 033, 087, 255), // 髪の毛
            new Color32(252, 214, 060, 255), // リボンの飾り
            new Color32(252, 214, 060, 255), // 胸当て
        },

        // 橙の子
        {
            new Color32(255, 142, 000, 255), // リボン
            new Color32(065, 081, 184, 255), // 髪の毛
            new Color32(255, 211, 034, 255), // リボンの飾り
            new Color32(255, 211, 034, 255), // 胸当て
        },

        // ダーク
        {
            new Color32(051, 051, 051, 255), // リボン
            new Color32(035, 035, 035, 255), // 髪の毛
            new Color32(167, 167, 167, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク2
        {
            new Color32(046, 045, 045, 255), // リボン
            new Color32(024, 135, 144, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク3
        {
            new Color32(250, 209, 065, 255), // リボン
            new Color32(225, 052, 105, 255), // 髪の毛
            new Color32(046, 132, 251, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク4
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(027, 051, 113, 255), // 髪の毛
            new Color32(255, 213, 060, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク5
        {
            new Color32(032, 032, 032, 255), // リボン
            new Color32(056, 055, 055, 255), // 髪の毛
            new Color32(255, 234, 006, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク6
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(049, 021, 191, 255), // 髪の毛
            new Color32(248, 016, 016, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク7
        {
            new Color32(255, 185, 036, 255), // リボン
            new Color32(013, 142, 077, 255), // 髪の毛
            new Color32(255, 126, 071, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク8
        {
            new Color32(157, 157, 157, 255), // リボン
            new Color32(051, 051, 051, 255), // 髪の毛
            new Color32(255, 255, 029, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // ダーク9
        {
            new Color32(127, 173, 197, 255), // リボン
            new Color32(152, 077, 056, 255), // 髪の毛
            new Color32(252, 038, 038, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // 黒2
        {
            new Color32(053, 053, 053, 255), // リボン
            new Color32(048, 048, 048, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(167, 167, 167, 255), // 胸当て
        },

        // 白い子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(000, 000, 000, 255), // 髪の毛
            new Color32(255, 123, 016, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 橙の子2
        {
            new Color32(146, 150, 177, 255), // リボン
            new Color32(035, 045, 071, 255), // 髪の毛
            new Color32(238, 045, 060, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 赤の子
        {
            new Color32(218, 032, 046, 255), // リボン
            new Color32(218, 032, 046, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 青い子
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(025, 049, 151, 255), // 髪の毛
            new Color32(031, 205, 255, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 灰色の子2
        {
            new Color32(021, 022, 035, 255), // リボン
            new Color32(037, 121, 110, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 黒3
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(035, 045, 015, 255), // 髪の毛
            new Color32(255, 204, 032, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 赤3
        {
            new Color32(210, 210, 210, 255), // リボン
            new Color32(027, 027, 033, 255), // 髪の毛
            new Color32(255, 000, 000, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // ピンク3
        {
            new Color32(097, 213, 252, 255), // リボン
            new Color32(032, 088, 202, 255), // 髪の毛
            new Color32(255, 255, 255, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // 青4
        {
            new Color32(255, 255, 255, 255), // リボン
            new Color32(050, 047, 064, 255), // 髪の毛
            new Color32(163, 223, 063, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },

        // ピンク4
        {
            new Color32(163, 159, 253, 255), // リボン
            new Color32(064, 064, 157, 255), // 髪の毛
            new Color32(255, 224, 051, 255), // リボンの飾り
            new Color32(000, 000, 000, 255), // 胸当て
        },
    };

    /// <summary>
    /// Takes a snapshot of each clothes sprite's authored alpha before anything changes it, so
    /// charaClothesSpriteAlpha has the same shape as charaClothesSprite. Show restores these values
    /// and SetFadeAlpha multiplies by them, so this must run before any show or fade; the body then
    /// stays hidden until Show.
    /// </summary>
    void Start()
    {
        // キャラクターサイズ分メモリを先に取る
        for (int i = 0; i < charaClothesSprite.Length; i++)
        {
            charaClothesSpriteAlpha.Add(new float[charaClothesSprite[i].sprite.Length]);

            // キャラクターの数分設定
            for (int j = 0; j < charaClothesSprite[i].sprite.Length; j++)
            {
                charaClothesSpriteAlpha[i][j] = charaClothesSprite[i].sprite[j].color.a;
            }
        }

        // 非表示
        charaSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// キャラクターを表示する
    /// </summary>
    /// <param name="_charaType">キャラクタータイプ</param>
    /// <param name="_pos">表示座標</param>
    /// <param name="_faceType">表情タイプ</param>
    /// <param name="_scale">拡大率</param>
    /// <param name="_isFade">フェードを使うかどうか</param>
    public void Show(int _charaType, Vector3 _pos, FaceType _faceType = CharacterManager.FaceType.NORMAL, float _scale = 1, bool _isFade = false, float _fadeTime = 0.5f, int _colorNo = 0, Vector3? _rot = null)
    {
        // A null rotation means no rotation. An optional parameter's default must be a
        // compile-time constant, so Vector3.zero can only be supplied here through the nullable.
        Vector3 _itemRot = _rot ?? Vector3.zero;

        this.faceType = _faceType;
        this.scale = _scale;

        this.charaType = _charaType;

        // ランダムの場合
        if (this.charaType == 2)
        {
            // Type 2 means random: it is replaced by randomChara, which is 0 or 1 after
            // SetRandomChara and 0 if that was never called. Everything below, including SetHand
            // and the sprite names, uses the resolved type.
            this.charaType = this.randomChara;
        }

        // Set before either branch because ShowEffect returns at once while the flag is false, and
        // HideEffect may have cleared it during an earlier hide.
        this.isPlayEffect = true;

        // フェードを使う場合
        if (_isFade)
        {
            // 透明にする
            this.charaSprite.color = new Color(1, 1, 1, 0);
            // 透明にする
            this.faceSprite.color = new Color(1, 1, 1, 0);
            // 透明にする
            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                this.girlHandSprite[i].color = new Color(1, 1, 1, 0);
            }
            this.boyHandSprite.color = new Color(1, 1, 1, 0);

            // 服 透明にする
            for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
            {
                // 本体設定
                if (i < ColorPattern.GetLength(1))
                {
                    // Clothes layers with an index below the ColorPattern column count (four:
                    // ribbon, hair, ribbon ornament, chest) take the color from row _colorNo;
                    // later layers keep their own RGB. _colorNo must be a valid row, otherwise
                    // this throws.
                    colorTemp = ColorPattern[_colorNo, i];
                }
                // それ以外
                else
                {
                    colorTemp = charaClothesSprite[this.charaType].sprite[i].color;
                }

                // 透過率を設定
                colorTemp.a = 0;
                charaClothesSprite[this.charaType].sprite[i].color = colorTemp;
                // Clothes are activated while fully transparent, so the SetFadeAlpha updates can
                // be seen as each layer rises from 0 to its stored alpha.
                this.charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(true);
            }

            // フェード開始
            iTween.Stop(this.gameObject); // フェードキャンセル
            // Stopping tweens on this GameObject first keeps an earlier fade from writing alpha
            // alongside this one. The tween calls SetFadeAlpha by name with values from 0 to 1
            // over _fadeTime, then CompleteFadeIn, which shows the face effect only once the
            // character is fully visible.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
        }
        else
        {
            // 表示にする
            this.charaSprite.color = new Color(1, 1, 1, 1);
            // 表示にする
            this.faceSprite.color = new Color(1, 1, 1, 1);
            // 表示にする
            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                this.girlHandSprite[i].color = new Color(1, 1, 1, 1);
            }
            this.boyHandSprite.color = new Color(1, 1, 1, 1);

            // 服 表示にする
            for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
            {
                // 本体設定
                if (i < ColorPattern.GetLength(1))
                {
                    // Every ColorPattern entry has alpha 255, so the alpha of the assigned color
                    // is then replaced with the snapshot from Start. For example, a layer authored
                    // at 0.6 alpha gets the pattern's RGB at 0.6.
                    this.charaClothesSprite[this.charaType].sprite[i].color = ColorPattern[_colorNo, i];
                    colorTemp = charaClothesSprite[this.charaType].sprite[i].color;
                    colorTemp.a = charaClothesSpriteAlpha[this.charaType][i];
                    charaClothesSprite[this.charaType].sprite[i].color = colorTemp;
                }
                // それ以外
                else
                {
                    colorTemp = charaClothesSprite[this.charaType].sprite[i].color;
                    colorTemp.a = charaClothesSpriteAlpha[this.charaType][i];
                    charaClothesSprite[this.charaType].sprite[i].color = colorTemp;
                }
                this.charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(true);
            }

            // Without a fade the effect starts here at once, instead of from CompleteFadeIn.
            this.ShowEffect(_faceType);
        }

        // キャラクター本体表示設定
        this.charaSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_body");
        // The body sprite name above is built from the two-digit type, so resolved type 1 loads
        // chara01_body; face and hand sprites use the same prefix.
        this.charaSprite.transform.position = _pos;
        this.charaSprite.transform.localEulerAngles = _itemRot;

        // キャラクターの種類で顔の位置変える
        switch (charaType)
        {
            // Face offsets exist only for types 0 and 1; any other type leaves the face where it
            // already is.
            case 0:
                this.faceSprite.transform.SetLocalPosition(41.2f, 7.3f, -0.1f);
                break;
            case 1:
                this.faceSprite.transform.SetLocalPosition(-9.8f, 4.2f, -0.1f);
                break;
            default:
                break;
        }


        // 通常の時だけ瞬きをする
        if (_faceType == FaceType.NORMAL)
        {
            // StartBlink stops the coroutine before restarting it, so calling Show again with
            // NORMAL does not stack a second blink loop.
            this.StartBlink();
        }
        else
        {
            // Stopping by name works because StartBlink starts the coroutine with the same string.
            // The face name below is, for example, chara00_face_sp_02 for type 0 with SP_2.
            base.StopCoroutine("RandomChangeBlink"); // 瞬きストップ

            // 表情スプライト設定
            this.faceSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_face_sp_" + ((int)_faceType).ToString().PadLeft(2, '0'));
        }

        // 手の画像を変化させる
        this.SetHand(charaType, _faceType);

        // 指定サイズを表示する
        this.charaSprite.transform.SetLocalScaleX(_scale);
        // Only X and Y are set from _scale here.
        this.charaSprite.transform.SetLocalScaleY(_scale);

        // The body is activated last, after sprites, colors and hands are set up.
        this.charaSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches the shown character to a title pose by hiding every clothes layer of the current
    /// type. For type 0 only, it swaps the body to chara00_body_title and the first girl hand to
    /// chara00_hand_title. It relies on charaType from the last Show, and other types only lose
    /// their clothes.
    /// </summary>
    public void ChangeTitleVer()
    {
        // キャラ設定
        for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
        {
            this.charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(false);
        }

        // キャラクター本体表示設定
        if (this.charaType == 0)
        {
            this.charaSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_body_title");
            // 手の画像を変化させる
            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                if (i == 0)
                {
                    this.girlHandSprite[i].SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_hand_title");
                }
            }
        }
    }

    /// <summary>
    /// キャラクターを非表示
    /// </summary>
    /// <param name="_delay">遅延時間</param>
    /// <param name="_isFade">フェードを使うかどうか</param>
    public void Hide(float _delay = 0, bool _isFade = false, float _fadeTime = 0.5f)
    {
        // Blinking stops in both branches, so the face stays on whichever eye sprite was current.
        base.StopCoroutine("RandomChangeBlink"); // 瞬きストップ

        // フェードを使う場合
        if (_isFade)
        {
            // The delay runs before FadeOutStart, which resets everything to opaque and drops
            // effects. SetFadeAlpha then drives alpha from 1 to 0, and CompleteFadeOut deactivates
            // the body and this type's clothes. Tweens already running on this GameObject are not
            // stopped here.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", _fadeTime, "delay", _delay, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
        }
        else
        {
            // Both GameObjects are stopped: fades run on this one and MoveTo's movement runs on
            // the body, so neither tween keeps updating the hidden character.
            iTween.Stop(this.gameObject);
            iTween.Stop(charaSprite.gameObject);
            this.charaSprite.gameObject.SetActive(false);
            // Tints are reset to opaque white while hidden, so a later SetVisible without a fade
            // shows body, face and hands at full alpha.
            this.charaSprite.color = new Color(1, 1, 1, 1);
            this.faceSprite.color = new Color(1, 1, 1, 1);
            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                this.girlHandSprite[i].color = new Color(1, 1, 1, 1);
            }
            this.boyHandSprite.color = new Color(1, 1, 1, 1);
            this.HideEffect();
            this.exclamationNum = 1;

            // Clothes are activated separately from the body, so they are deactivated here on
            // their own, using the current charaType.
            for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
            {
                charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 指定時間で位置変更
    /// </summary>
    /// <param name="_pos">座標</param>
    /// <param name="_time">かかる時間</param>
    public void MoveTo(Vector3 _pos, float _time, float _delay = 0, iTween.EaseType _easeType = iTween.EaseType.linear, bool _isFade = false, float _fadeFrom = 0.0f, float _fadeTo = 1.0f, float _fadeTime = 0.5f)
    {
        // Movement tweens the body's GameObject while the optional fade tweens this GameObject, so
        // each can be stopped separately; both use the same _delay.
        iTween.MoveTo(this.charaSprite.gameObject, iTween.Hash("position", _pos, "time", _time, "delay", _delay, "easetype", _easeType));

        if (_isFade)
        {
            // This fade has no oncomplete, so unlike Show it does not reach CompleteFadeIn or the
            // face effect. _fadeFrom and _fadeTo are passed straight to SetFadeAlpha as alpha
            // values.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", _fadeFrom, "to", _fadeTo, "time", _fadeTime, "delay", _delay, "onupdate", "SetFadeAlpha"));
        }
    }

    /// <summary>
    /// 座標設定
    /// </summary>
    /// <param name="_pos">座標</param>
    public void SetPosition(Vector3 _pos)
    {
        this.charaSprite.transform.position = _pos;
    }

    public void SetExclamationNum(int _num)
    {
        // Values outside 1 to 3 fall back to 1; for example, 0 and 5 both store 1.
        if (1 <= _num && _num <= 3)
        {
            this.exclamationNum = _num;
        }
        else
        {
            this.exclamationNum = 1;
        }
    }

    /// <summary>
    /// ランダムキャラ設定
    /// </summary>
    public void SetRandomChara()
    {
        // The int overload of Random.Range excludes its maximum, so this yields 0 or 1, the two
        // types that have face offsets and hands.
        this.randomChara = UnityEngine.Random.Range(0, 2);
    }

    #region 瞬き処理

    /// <summary>
    /// 瞬き開始
    /// </summary>
    void StartBlink()
    {
        // Resets to the open-eye face and a non-blinking state first, so a blink interrupted by an
        // earlier Show does not resume half-closed.
        ResetBlink();

        // Stopping before starting keeps one RandomChangeBlink running. Both calls use the string
        // form so they refer to the same coroutine.
        StopCoroutine("RandomChangeBlink");
        StartCoroutine("RandomChangeBlink");
    }

    /// <summary>
    /// 瞬き計算値初期化
    /// </summary>
    void ResetBlink()
    {
        SetOpenEyes();
        isBlink = false;

        this.faceSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_face_00");
    }

    /// <summary>
    /// 目をつむる
    /// </summary>
    void SetCloseEyes()
    {
        eyeStatus = Status.Close;

        // Face sprite suffix 02 is the closed-eye frame, 01 half-closed and 00 open, each after
        // the two-digit type prefix.
        this.faceSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_face_02");
    }

    /// <summary>
    /// 目を半開き
    /// </summary>
    void SetHalfCloseEyes()
    {
        eyeStatus = Status.HalfClose;

        this.faceSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_face_01");
    }

    /// <summary>
    /// 目を開ける
    /// </summary>
    void SetOpenEyes()
    {
        eyeStatus = Status.Open;

        this.faceSprite.SetSprite("chara" + this.charaType.ToString().PadLeft(2, '0') + "_face_00");
    }

    /// <summary>
    /// ランダムで目をつむる
    /// </summary>
    IEnumerator RandomChangeBlink()
    {
        // Runs until stopped by name. While idle it waits interval seconds per roll and starts a
        // blink with probability 1 − threshold, which is 0.7 here; the eyes only close after that
        // same 2-second wait has passed.
        while (true)
        {
            if (isBlink)
            {
                switch (eyeStatus)
                {
                    // Open → closed for (timeBlink + fluctTime) × (1 − halfOpenRate) seconds; with
                    // fluctTime 0 that is 0.15 × 0.95 = 0.1425 s.
                    case Status.Open:
                        // 目をつむる
                        SetCloseEyes();

                        // 目をつむる間隔
                        yield return new WaitForSeconds((timeBlink + fluctTime) * (1.0f - halfOpenRate));

                        break;

                    // Closed → half-open for the remaining share, 0.15 × 0.05 = 0.0075 s with no
                    // fluctuation, so one blink totals timeBlink + fluctTime.
                    case Status.Close:
                        // 半開き
                        SetHalfCloseEyes();

                        // 半開きの間隔
                        yield return new WaitForSeconds((timeBlink + fluctTime) * halfOpenRate);

                        break;

                    // Half-open → open. Clearing isBlink hands control back to the random roll,
                    // and the one-frame yield keeps the loop from running again in the same frame.
                    case Status.HalfClose:
                        // 目を開ける
                        SetOpenEyes();

                        isBlink = false;

                        yield return null;

                        break;
                }
            }
            else
            {
                // 目をつむる判定
                if (Random.Range(0.0f, 1.0f) > threshold)
                {
                    // 目をつむる開始
                    isBlink = true;

                    // ゆらぎ幅
                    fluctTime = Random.Range(-fluctuation, fluctuation);
                }

                // 次に目をつむるのまでの時間
                yield return new WaitForSeconds(interval);
            }
        }
    }
    #endregion

    #region フェード処理

    /// <summary>
    /// フェードの透明度設定
    /// </summary>
    /// <param name="_value">透明度</param>
    void SetFadeAlpha(float _value)
    {
        // iTween calls this each update with the tweened value. Body, face and hands get a white
        // tint at that alpha, while clothes keep their RGB and scale their stored alpha: a layer
        // authored at 0.8 gets 0.4 when _value is 0.5.
        this.charaSprite.color = new Color(1, 1, 1, _value);
        this.faceSprite.color = new Color(1, 1, 1, _value);
        for (int i = 0; i < this.girlHandSprite.Length; i++)
        {
            this.girlHandSprite[i].color = new Color(1, 1, 1, _value);
        }
        this.boyHandSprite.color = new Color(1, 1, 1, _value);
        for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
        {
            colorTemp = charaClothesSprite[this.charaType].sprite[i].color;
            colorTemp.a = charaClothesSpriteAlpha[this.charaType][i] * _value;
            charaClothesSprite[this.charaType].sprite[i].color = colorTemp;
        }
    }

    /// <summary>
    /// フェードイン完了
    /// </summary>
    void CompleteFadeIn()
    {
        // Reapplies the effect for the stored faceType. It does nothing if isPlayEffect was
        // cleared during the fade, for instance by SetEffectVisible(false).
        this.ShowEffect(faceType);
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    void FadeOutStart()
    {
        // Runs once the Hide or SetVisible delay is over. It makes the body active and opaque so
        // the fade starts from full alpha, and it drops effects and the exclamation count at once
        // instead of fading them.
        this.charaSprite.gameObject.SetActive(true);
        this.charaSprite.color = new Color(1, 1, 1, 1);
        this.faceSprite.color = new Color(1, 1, 1, 1);
        for (int i = 0; i < this.girlHandSprite.Length; i++)
        {
            this.girlHandSprite[i].color = new Color(1, 1, 1, 1);
        }
        this.boyHandSprite.color = new Color(1, 1, 1, 1);
        this.HideEffect();
        this.exclamationNum = 1;
    }

    /// <summary>
    /// フェードアウト完了
    /// </summary>
    void CompleteFadeOut()
    {
        // Only deactivates the body and clothes; colors are left as the last SetFadeAlpha call set
        // them.
        this.charaSprite.gameObject.SetActive(false);
        for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
        {
            charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region エフェクト処理

    /// <summary>
    /// エフェクト表示
    /// </summary>
    /// <param name="_faceType">表情タイプ</param>
    void ShowEffect(FaceType _faceType)
    {
        // Returns early unless isPlayEffect is true, so callers set the flag first.
        if (!this.isPlayEffect)
        {
            return;
        }

        // Clears any previous effect before choosing a new one. HideEffect also clears the flag,
        // so it is set again right after.
        this.HideEffect();
        this.isPlayEffect = true;

        // スペシャル 0
        if (_faceType == FaceType.SP_0)
        {
            // SP_0 shows the shine effect; SP_1, SP_2 and NORMAL turn on no effect here.
            this.shineEffect.SetActive(true);
        }

        // 恐怖
        if (_faceType == FaceType.SP_3)
        {
            // SP_3 needs a child named Foggy. Find returns null if it is missing, and GetComponent
            // on that throws. The start size is set to 90, then the current scale is passed to
            // ParticleScaler.
            this.foggyEffect.transform.Find("Foggy").GetComponent<ParticleSystem>().startSize = 90;
            this.foggyEffect.transform.Find("Foggy").GetComponent<ParticleScaler>().SetStartSize(this.scale);
            this.foggyEffect.SetActive(true);
        }

        // Each effect change resets the exclamation count to 1.
        this.exclamationNum = 1;
    }

    /// <summary>
    /// 表情エフェクト非表示
    /// </summary>
    void HideEffect()
    {
        // Turns off all three effect objects and the flag, so a later SetVisible(true) without a
        // fade shows no effect until Show or SetEffectVisible(true) sets the flag again.
        this.isPlayEffect = false;
        this.shineEffect.SetActive(false);
        this.exclamationEffect.SetActive(false);
        this.foggyEffect.SetActive(false);
    }
    #endregion

    #region 手処理
    /// <summary>
    /// For both type 0 and type 1, SP_2 and SP_3 hide that character's hands and every other face
    /// type shows them. The other character's hands are always hidden, and any type other than 0 or
    /// 1 leaves all hands unchanged.
    /// </summary>
    void SetHand(int _charaNo, FaceType _faceType)
    {
        // 女の子の場合
        if (_charaNo == 0)
        {
            bool _isGirlVisible = false;

            // 表情タイプで変化
            switch (_faceType)
            {
                // 通常
                case FaceType.NORMAL:
                    _isGirlVisible = true;
                    break;

                // スペシャル 0
                case FaceType.SP_0:
                    _isGirlVisible = true;
                    break;

                // スペシャル 1
                case FaceType.SP_1:
                    _isGirlVisible = true;
                    break;

                // スペシャル 2
                case FaceType.SP_2:
                    _isGirlVisible = false;
                    break;

                // スペシャル 3
                case FaceType.SP_3:
                    _isGirlVisible = false;
                    break;

                // それ以外
                default:
                    _isGirlVisible = true;
                    break;
            }

            // 手が存在する場合
            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                this.girlHandSprite[i].gameObject.SetActive(_isGirlVisible);
            }

            this.boyHandSprite.gameObject.SetActive(false);
        }
        // 男の子の場合
        else if (_charaNo == 1)
        {
            bool _isBoyVisible = false;

            // 表情タイプで変化
            switch (_faceType)
            {
                // 通常
                case FaceType.NORMAL:
                    _isBoyVisible = true;
                    break;

                // スペシャル 0
                case FaceType.SP_0:
                    _isBoyVisible = true;
                    break;

                // スペシャル 1
                case FaceType.SP_1:
                    _isBoyVisible = true;
                    break;

                // スペシャル 2
                case FaceType.SP_2:
                    _isBoyVisible = false;
                    break;

                // スペシャル 3
                case FaceType.SP_3:
                    _isBoyVisible = false;
                    break;

                // それ以外
                default:
                    _isBoyVisible = true;
                    break;
            }

            // 手が存在する場合
            this.boyHandSprite.gameObject.SetActive(_isBoyVisible);

            for (int i = 0; i < this.girlHandSprite.Length; i++)
            {
                this.girlHandSprite[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 表情にセリフ表示

    /// <summary>
    /// 表情にセリフ表示
    /// </summary>
    /// <param name="_wordText"></param>
    /// <param name="_delay">遅延表示</param>
    public void ShowWord(string _wordText, float _delay = 0.0f)
    {
        // CancelInvoke with no argument cancels every pending Invoke on this component, including
        // an AnimationWord from an earlier ShowWord, and the old bubble's scale tween is stopped.
        CancelInvoke();
        iTween.Stop(wordObj.gameObject);

        this.wordObj.gameObject.SetActive(false);

        this.wordText.text = _wordText;
        // The line count comes from splitting on newline; text without one counts as 1 line.
        var _temp = this.wordText.text.Split('\n');

        // The bubble is collapsed here and stays inactive until AnimationWord reopens it.
        this.wordObj.transform.SetLocalScale(1, 0, 1);

        // X comes from the line count and Y from the preferred width, each capped. Two lines give
        // 2×40+35 = 115, and six lines give 275, capped to 236.51. A preferredWidth of 200 gives
        // 260, and 320 would give 380, capped to 360.01.
        this.wordObj.dimensions
            = new Vector2(
                (_temp.Length * 40 + 35) > 236.51f ? 236.51f : (_temp.Length * 40 + 35)
                , (this.wordText.preferredWidth + 60) > 360.01f ? 360.01f : (this.wordText.preferredWidth + 60));
        // The text sits at half the bubble's x size. Its y is min(preferredWidth, 300) − 114, so a
        // width of 200 gives 86 and any width of 300 or more gives 186.
        this.wordText.transform.SetLocalPosition
            (
                this.wordObj.dimensions.x / 2
                , (this.wordText.preferredWidth > 300 ? 300 : this.wordText.preferredWidth) - 120 + 6
                , -0.1f
            );

        // AnimationWord runs after _delay seconds; a later ShowWord or HideWord before then
        // cancels it.
        base.Invoke("AnimationWord", _delay);
    }

    /// <summary>
    /// セリフアニメ再生
    /// </summary>
    void AnimationWord()
    {
        // Placed relative to the body's position when the animation runs, 120 units left and 50
        // below, so a move during the delay is taken into account.
        this.wordObj.transform.SetPositionX(this.charaSprite.transform.position.x - 120.0f);
        this.wordObj.transform.SetPositionY(this.charaSprite.transform.position.y - 50.0f);
        this.wordObj.gameObject.SetActive(true);

        // Opens from zero X scale to 1 over 0.3 s with easeOutQuad; Y is restored to 1 here after
        // ShowWord collapsed it.
        this.wordObj.transform.SetLocalScale(0, 1, 1);
        iTween.ScaleTo(this.wordObj.gameObject, iTween.Hash("x", 1.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// 表情のセリフ非表示
    /// </summary>
    public void HideWord()
    {
        // Cancels any pending AnimationWord and its scale tween, so a delayed bubble scheduled by
        // ShowWord does not appear afterwards.
        this.wordObj.gameObject.SetActive(false);
        CancelInvoke();
        iTween.Stop(wordObj.gameObject);
    }
    #endregion

    #region 表示変更
    /// <summary>
    /// キャラ表示変更
    /// </summary>
    /// <param name="_isVisible">表示するのかどうか</param>
    /// <param name="_isFade">フェードするかどうか</param>
    public void SetVisible(bool _isVisible, bool _isFade = false, float _fadeTime = 0.5f)
    {
        // 表示の場合
        if (_isVisible)
        {
            // フェードを使う場合
            if (_isFade)
            {
                // キャラのゲームオブジェクト表示
                this.charaSprite.gameObject.SetActive(true);

                // 透明にする
                this.charaSprite.color = new Color(1, 1, 1, 0);
                // Unlike Show, SetVisible keeps the current type, face, clothes RGB and position
                // and changes only visibility and alpha; in this fade-in branch clothes start at
                // alpha 0 as in Show.
                this.faceSprite.color = new Color(1, 1, 1, 0);
                for (int i = 0; i < this.girlHandSprite.Length; i++)
                {
                    this.girlHandSprite[i].color = new Color(1, 1, 1, 0);
                }
                this.boyHandSprite.color = new Color(1, 1, 1, 0);
                for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
                {
                    colorTemp = charaClothesSprite[this.charaType].sprite[i].color;
                    colorTemp.a = 0;
                    charaClothesSprite[this.charaType].sprite[i].color = colorTemp;
                    this.charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(true);
                }

                // フェード開始
                iTween.Stop(this.gameObject); // フェードキャンセル
                // Same fade as in Show: earlier tweens on this GameObject are stopped, and
                // CompleteFadeIn brings back the effect when the fade ends.
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
            }
            else
            {
                // 不透明にする
                this.charaSprite.color = new Color(1, 1, 1, 1);
                this.faceSprite.color = new Color(1, 1, 1, 1);
                for (int i = 0; i < this.girlHandSprite.Length; i++)
                {
                    this.girlHandSprite[i].color = new Color(1, 1, 1, 1);
                }
                this.boyHandSprite.color = new Color(1, 1, 1, 1);

                // エフェクト表示
                if (this.isPlayEffect)
                {
                    // Effects return only if isPlayEffect is still set. After a hide without a
                    // fade, HideEffect has cleared it, so none reappear here.
                    this.ShowEffect(faceType);
                }

                // Clothes are activated without changing their alpha, so they show at whatever
                // alpha they currently hold.
                for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
                {
                    this.charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(true);
                }

                this.charaSprite.gameObject.SetActive(true);
            }
        }
        // 非表示の場合
        else
        {
            // The hide branches match Hide with no delay. The show branches do not restart
            // blinking; only Show with NORMAL does.
            base.StopCoroutine("RandomChangeBlink"); // 瞬きストップ

            // フェードを使う場合
            if (_isFade)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
            }
            else
            {
                iTween.Stop(this.gameObject);
                iTween.Stop(charaSprite.gameObject);
                this.charaSprite.gameObject.SetActive(false);
                this.charaSprite.color = new Color(1, 1, 1, 1);
                this.faceSprite.color = new Color(1, 1, 1, 1);
                for (int i = 0; i < this.girlHandSprite.Length; i++)
                {
                    this.girlHandSprite[i].color = new Color(1, 1, 1, 1);
                }
                this.boyHandSprite.color = new Color(1, 1, 1, 1);

                for (int i = 0; i < this.charaClothesSprite[this.charaType].sprite.Length; i++)
                {
                    charaClothesSprite[this.charaType].sprite[i].gameObject.SetActive(false);
                }

                this.HideEffect();
            }
        }
    }

    /// <summary>
    /// エフェクトの表示変更
    /// </summary>
    /// <param name="_value">表示する場合はtrue/非表示はfalse</param>
    public void SetEffectVisible(bool _value)
    {
        // 表示の場合
        if (_value)
        {
            // The flag is set before ShowEffect because ShowEffect returns early while it is
            // false.
            this.isPlayEffect = true;
            this.ShowEffect(this.faceType);
        }
        else
        {
            this.isPlayEffect = false;
            this.HideEffect();
        }
    }

    /// <summary>
    /// 状態を返す :GameObject有効
    /// </summary>
    public bool IsActiveChara()
    {
        // Reports activeSelf of the body only; during a fade-out it stays true until
        // CompleteFadeOut runs.
        return this.charaSprite.gameObject.activeSelf;
    }

    /// <summary>
    /// 状態を返す :フェード表示中が反映
    /// </summary>
    public bool IsActiveEffect()
    {
        // True from Show until HideEffect runs; during a fade-in it is already true, although the
        // effect only appears at CompleteFadeIn.
        return this.isPlayEffect;
    }
    #endregion
}
