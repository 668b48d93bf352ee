/*
 * Runs the game's ads from one persistent component. Awake picks per-platform unit IDs and checks
 * network reachability once. Start registers i-mobile, Maio, Tapjoy, AppLovin and AdMob, then sets
 * the flag that IsAdActive reads, so almost every public Show/Play call does nothing before Start
 * or when there was no network at launch. Rewarded video goes through a fixed provider chain, with
 * a 60-second cooldown kept in PlayerPrefs and a one-shot completion callback. Native slots 0–2
 * pick between a loaded i-mobile native ad, an AdMob medium rectangle and a random built-in house
 * ad. Showing a rectangle hides the bottom AdMob banner, and hiding one can bring it back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using TapjoyUnity;

/// <summary>
/// A MonoBehaviour placed in a scene; its public per-platform IDs, house-ad textures, native slot
/// objects and appQuitDialog are serialized fields that must be set on the component before Start
/// uses them.
/// </summary>
public class AdManager : MonoBehaviour
{

    /// <summary>
    /// Holds the first instance to run Awake; later copies destroy themselves, so Instance points
    /// at the one object kept across scene loads.
    /// </summary>
    private static AdManager instance = null;
    /// <summary>
    /// Becomes true only at the end of Start and only when the network was reachable in Awake;
    /// IsAdActive and OnDestroy both depend on it.
    /// </summary>
    private bool isAdInit = false;

    /// <summary>
    /// Passed to ShowBanner; only BOTTOM is handled by the AdMob banner, and TOP and MIDDLE are
    /// routed to ShowImBanner.
    /// </summary>
    public enum BANNER_POS : int
    {
        BOTTOM,
        MIDDLE,
        TOP,
    }

    // i-mobile
    private string IM_MEDIA_ID;
    /// <summary>
    /// Private IDs used at runtime; SetID copies them from either the _ANDROID or the _iOS public
    /// fields below, so edit those, not these.
    /// </summary>
    private string IM_INTERSTITIAL_ID_0;
    private string IM_INTERSTITIAL_ID_1;
    private string IM_FULLSCREEN_ID_0;
    private string IM_FULLSCREEN_ID_1;
    private string IM_BANNER_TOP_ID;
    private string IM_BANNER_BOTTOM_ID;
    private int IM_BANNER_POS_H_TOP;
    private int IM_BANNER_POS_H_BOTTOM;
    private string IM_TEXTPOPUP_ID;
    private string IM_NATIVE_ID_0;
    private string IM_NATIVE_ID_1;
    private string IM_NATIVE_ID_2;
    /// <summary>
    /// Android values, selected by SetID only when Application.platform is Android.
    /// </summary>
    public string IM_MEDIA_ID_ANDROID;
    public string IM_INTERSTITIAL_ID_0_ANDROID;
    public string IM_INTERSTITIAL_ID_1_ANDROID;
    public string IM_FULLSCREEN_ID_0_ANDROID;
    public string IM_FULLSCREEN_ID_1_ANDROID;
    public string IM_BANNER_TOP_ID_ANDROID;
    public string IM_BANNER_BOTTOM_ID_ANDROID;
    public int IM_BANNER_POS_H_TOP_ANDROID;
    public int IM_BANNER_POS_H_BOTTOM_ANDROID;
    public string IM_TEXTPOPUP_ID_ANDROID;
    public string IM_NATIVE_ID_0_ANDROID;
    public string IM_NATIVE_ID_1_ANDROID;
    public string IM_NATIVE_ID_2_ANDROID;
    /// <summary>
    /// Values for every non-Android platform, including the editor, because SetID uses them in its
    /// else branch.
    /// </summary>
    public string IM_MEDIA_ID_iOS;
    public string IM_INTERSTITIAL_ID_0_iOS;
    public string IM_INTERSTITIAL_ID_1_iOS;
    public string IM_FULLSCREEN_ID_0_iOS;
    public string IM_FULLSCREEN_ID_1_iOS;
    public string IM_BANNER_TOP_ID_iOS;
    public string IM_BANNER_BOTTOM_ID_iOS;
    public int IM_BANNER_POS_H_TOP_iOS;
    public int IM_BANNER_POS_H_BOTTOM_iOS;
    public string IM_TEXTPOPUP_ID_iOS;
    public string IM_NATIVE_ID_0_iOS;
    public string IM_NATIVE_ID_1_iOS;
    public string IM_NATIVE_ID_2_iOS;
    public string IM_PUBLISHER_ID = "YOUR_IM_PUBLISHER_ID";
    private bool imShowBanner;
    private int imBannerViewIdTop = 1;
    private int imBannerViewIdBottom = 1;
    /// <summary>
    /// Maps an index to an i-mobile horizontal alignment: 0 is CENTER, 1 is RIGHT and 2 is LEFT.
    /// </summary>
    private IMobileSdkAdsUnityPlugin.AdAlignPosition[] IM_VIEW_POS_H = new IMobileSdkAdsUnityPlugin.AdAlignPosition[] {
        IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
        IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT,
        IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT,
    };
    /// <summary>
    /// Set true by the first ShowiMobileTextPopUp and never reset in this class, so only the first
    /// ShowInterstitial or ShowFullScreen call shows the text pop-up; later calls go to the real
    /// interstitial.
    /// </summary>
    private bool isShowTextPopUp = false;
    /* i-mobile */

    // i-mobile native
    public enum NATIVE_HOUSE_AD_TYPE
    {
        DROP_ERASER,
        ERASER_PARTY,
        TABLE_TENNIS_ON_DESK,
        SOCCER_ON_DESK,
        BOWLING_ON_DESK,
        VOXEL_SWITCH,
        SHOGI_ON_DESK,
        SOCCER_ON_DESK_SWITCH,
        NEW_WORLD_SPIN,
        CHALK_DASH_CARNIVAL,
        BASKETBALL_ON_DESK,
        DROP_ERASER_BATTLE,
    }
    /// <summary>
    /// House-ad titles; rows follow the NATIVE_HOUSE_AD_TYPE order (12 rows), column 0 is read when
    /// IsEnglishLanguage is true and column 1 otherwise. The row index comes from a random texture
    /// index in ShowNativeAd.
    /// </summary>
    private string[,] IM_NATIVE_HOUSE_AD_TITLE = new string[,]
    {
        { "消しゴム落とし", "消しゴム落とし" },
        { "消しゴムパーティ", "消しゴムパーティ" },
        { "机で卓球", "机で卓球" },
        { "机でサッカー", "机でサッカー" },
        { "机でボウリング", "机でボウリング" },
        { "Voxel Shot for Nintendo Switch", "Voxel Shot for Nintendo Switch" },
        { "机で将棋", "机で将棋" },
        { "机でサッカー for Nintendo Switch", "机でサッカー for Nintendo Switch" },
        { "New World Spin", "New World Spin" },
        { "チョークダッシュカーニバル", "チョークダッシュカーニバル" },
        { "机でバスケ", "机でバスケ" },
        { "消しゴム落とし戦", "消しゴム落とし戦" },
    };
    /// <summary>
    /// House-ad descriptions with the same row and column layout as the title table; the two must
    /// keep the same row count and order.
    /// </summary>
    private string[,] IM_NATIVE_HOUSE_AD_DESC = new string[,]
    {
        { "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！", "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！" },
        { "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！ 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！", "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！ 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！" },
        { "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。 まったく新しい卓球アプリが新登場！！", "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。 まったく新しい卓球アプリが新登場！！" },
        { "みんなの机の上がサッカーグランドになった！ ハチャメチャサッカーがキックオフ！", "みんなの机の上がサッカーグランドになった！ ハチャメチャサッカーがキックオフ！" },
        { "学校の机の上がボウリング場になった！ いろいろなレーンでワイワイ遊ぼう！", "学校の机の上がボウリング場になった！ いろいろなレーンでワイワイ遊ぼう！" },
        { "みんなでワイワイ！対戦メインのコミカルバトル！", "みんなでワイワイ！対戦メインのコミカルバトル！" },
        { "話題の将棋がスマホアプリになって登場！　お手軽将棋で対戦しよう！目指せ名人！", "話題の将棋がスマホアプリになって登場！　お手軽将棋で対戦しよう！目指せ名人！" },
        { "みんなで楽しい！ハチャメチャサッカー、キックオフ！", "みんなで楽しい！ハチャメチャサッカー、キックオフ！" },
        { "スイッチを押すとクリア！簡単爽快！カタい頭を「カチッ」とほぐす脳トレアクションパズルついに登場！！", "スイッチを押すとクリア！簡単爽快！カタい頭を「カチッ」とほぐす脳トレアクションパズルついに登場！！" },
        { "新感覚！直感スクロールアクション！黒板の中でカーニバルが始まる！！", "新感覚！直感スクロールアクション！黒板の中でカーニバルが始まる！！" },
        { "ハチャメチャバスケでシュートを決めまくれ！", "ハチャメチャバスケでシュートを決めまくれ！" },
        { "自分の腕が勝利の鍵！消しゴム落とし王者は誰だ！？", "自分の腕が勝利の鍵！消しゴム落とし王者は誰だ！？" },
    };
    /// <summary>
    /// Click targets for house ads, parallel to the title and description rows; the same random
    /// index picks the texture, URL, title and description. The array is also handed to
    /// appQuitDialog in Start.
    /// </summary>
    public static readonly string[] IM_NATIVE_HOUSE_AD_URL = new string[]
     {
        "market://details?id=com.example.games.droperaser&hl=ja", 
        "market://details?id=com.example.games.eraserparty&hl=ja",
        "market://details?id=com.example.games.tabletennisondesk&hl=jp",
        "market://details?id=com.example.games.soccerondesk&hl=ja",
        "market://details?id=com.example.games.bowlingondesk&hl=ja",
        "https://ec.nintendo.com/JP/ja/titles/70010000008761",
        "market://details?id=com.example.games.shogiondesk&hl=ja",
        "https://ec.nintendo.com/JP/ja/titles/70010000009648",
        "market://details?id=com.example.games.worldspin&hl=ja",
        "https://ec.nintendo.com/JP/ja/titles/70010000012581",
        "market://details?id=com.example.games.basketballOnDesk&hl=ja",
        "market://details?id=com.example.games.droperaserbattle&hl=ja",
     };
    /// <summary>
    /// Per-slot native ad state. Because this is a struct, code must change the imNativeAdParam_N
    /// fields in place; copying one to a local and editing it would not update the stored slot.
    /// </summary>
    [System.Serializable]
    public struct NATIVE_AD_PARAM
    {
        /// <summary>
        /// Scene object that draws the slot: title, description, texture and button, plus
        /// Show/IsShow/LoadStart.
        /// </summary>
        public NativeAdManager adObj;
        /// <summary>
        /// True once an i-mobile native ad has arrived for this slot; ShowNativeAd uses it to
        /// choose the real ad over a house ad.
        /// </summary>
        public bool isAdInit;
        public IMobileNativeAdObject adData;
        /// <summary>
        /// Completion handler built by RequestNativeAd and reused by imobileSdkAdsSpotDidFail for
        /// retries.
        /// </summary>
        public System.Action<IMobileNativeAdObject[]> imAdCallBack;
        /// <summary>
        /// Guards RequestNativeAd so each slot sends its first request at most once.
        /// </summary>
        public bool isAdRequest;
    }
    /// <summary>
    /// Slots 0 and 1 fall back to the top AdMob rectangle, and slot 2 falls back to the bottom one.
    /// </summary>
    public NATIVE_AD_PARAM imNativeAdParam_0;
    public NATIVE_AD_PARAM imNativeAdParam_1;
    public NATIVE_AD_PARAM imNativeAdParam_2;
    /// <summary>
    /// House-ad images; index i must match row i of the URL, title and description tables. Both
    /// arrays need at least one entry and no more than 12, or the random index in ShowNativeAd goes
    /// out of range.
    /// </summary>
    public Texture2D[] imNativeHouseAd;
    public Texture2D[] imNativeHouseAdEn;
    /// <summary>
    /// Holds the most recently received native ad from any slot, the one its click listeners were
    /// set on.
    /// </summary>
    private IMobileNativeAdObject mCurrentResultNativeAdDataForGameObject;
    /// <summary>
    /// Last random house-ad index, shared by all slots and overwritten on each house-ad show.
    /// </summary>
    private int imNativeHouseAdNo;

    // iad
    private bool isBannerTopInit;
    private bool isBannerBottomInit;
    /* iad */

    // video
    public const int POINT_VIDEO_AD = 100;
    /// <summary>
    /// PlayerPrefs key for the cooldown flag: 1 means a video was completed and the wait has not
    /// yet been cleared.
    /// </summary>
    private string VIDEO_AD_FLG = "MOVIE_AD_FLG";
    /// <summary>
    /// PlayerPrefs key holding the completion time as the string form of DateTime.ToBinary.
    /// </summary>
    private string VIDEO_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";
    /// <summary>
    /// Cooldown in seconds between successful rewarded videos, compared against
    /// TimeSpan.TotalSeconds.
    /// </summary>
    private double VIDEO_TIME_SPAN = 60;
    
    /// <summary>
    /// Receives true when a rewarded video counts as watched and false when it was skipped or
    /// failed.
    /// </summary>
    public delegate void CompleteVideoAdCallBack(bool _success);
    /// <summary>
    /// Pending one-shot callback; CompleteVideoAd invokes it once and clears it.
    /// </summary>
    private CompleteVideoAdCallBack completeVideoAdCallBack;
    /* video */

    // Maio
    private string MAIO_ID;
    public string MAIO_ID_ANDROID;
    public string MAIO_ID_iOS;
    public bool MAIO_TEST_MODE;
    /* Maio */

    // Tapjoy
    private bool tapjoyConnected = false;
    /// <summary>
    /// Called with the full Tapjoy currency balance when points are granted in
    /// HandleGetCurrencyBalanceResponse.
    /// </summary>
    public delegate void TapjoyCallMethod(int _point);
    /// <summary>
    /// Offer-wall placement, created after a successful Tapjoy connect and re-requested after
    /// dismissal.
    /// </summary>
    private TJPlacement tapjoyOfferWall;
    /// <summary>
    /// Placement name used both to create the offer wall and to recognise it in the placement
    /// callbacks.
    /// </summary>
    private string TAPJOY_OFFERWALL_PLACEMENT_NAME = "OfferWall";
    /* Tapjoy */

    public AppQuitDialog appQuitDialog;

    // AdMob
    private BannerView adMobBannerView;
    /// <summary>
    /// AdMob unit IDs resolved by SetID; the interstitial and rectangle IDs below follow the same
    /// Android/iOS pattern.
    /// </summary>
    private string FDP_UNIT_ID;
    public string FDP_UNIT_ID_ANDROID;
    public string FDP_UNIT_ID_IOS;

    /// <summary>
    /// Recreated and reloaded by ShowAdMobInterstitial whenever it is not loaded at show time.
    /// </summary>
    private InterstitialAd adMobInterstitialAd;
    private string FDP_UNIT_INST_ID;
    public string FDP_UNIT_INST_ID_ANDROID;
    public string FDP_UNIT_INST_ID_IOS;

    // 矩形ビュー上
    private BannerView adMobRectangleViewTop;
    /// <summary>
    /// Set by the first OnAdLoaded; ShowNativeAd and ShowAdMobRectangle only use a rectangle once
    /// this is true.
    /// </summary>
    private bool isLoadedAdMobRectangleViewTop;
    /// <summary>
    /// Tracks visibility so Show and Hide are one-way: ShowAdMobRectangle returns if it is already
    /// true, and HideAdMobRectangle returns if it is false.
    /// </summary>
    private bool isShowAdMobRectangleViewTop;
    private string FDP_UNIT_REC_TOP_ID;
    public string FDP_UNIT_REC_TOP_ID_ANDROID;
    public string FDP_UNIT_REC_TOP_ID_IOS;

    // 矩形ビュー下
    private BannerView adMobRectangleViewBottom;
    private bool isLoadedAdMobRectangleViewBottom;
    private bool isShowAdMobRectangleViewBottom;
    private string FDP_UNIT_REC_BOTTOM_ID;
    public string FDP_UNIT_REC_BOTTOM_ID_ANDROID;
    public string FDP_UNIT_REC_BOTTOM_ID_IOS;

    // ロード矩形ビュー
    private BannerView adMobRectangleViewLoad;
    public string FDP_UNIT_REC_LOAD_ID_ANDROID;
    public string FDP_UNIT_REC_LOAD_ID_IOS;

    /// <summary>
    /// Shared skip state for Maio and AppLovin. Each provider sets it during playback and reads it
    /// at close to decide success, so only one video should play at a time.
    /// </summary>
    private bool isSkip;
    /// <summary>
    /// Decided once in Awake and never re-checked; if the device starts offline, ads stay inactive
    /// for the life of this instance.
    /// </summary>
    private bool IsCanNetwork = true;

    /// <summary>
    /// Caller waiting for Tapjoy points; it is set in GetRewardPoint and cleared after one positive
    /// balance is handled.
    /// </summary>
    private TapjoyCallMethod tapjoyCallMethod;
    /// <summary>
    /// True between the SpendCurrency call and its response, so GetRewardPoint cannot start a
    /// second balance request in that window.
    /// </summary>
    private bool tapjoyRewardPointRequestWait = false;

    /// <summary>
    /// Returns null until the first AdManager has run Awake.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            return instance;
        }

    }

    /// <summary>
    /// Resolves IDs and checks reachability before the singleton check, so a duplicate does this
    /// work too before destroying itself.
    /// </summary>
    private void Awake()
    {

        // Must run before Start, which registers every SDK with the resolved IDs.
        SetID();

        // Only NotReachable changes state; either reachable case just logs and leaves IsCanNetwork
        // true.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:  //ネットワークには到達不可
                Debug.Log("ネットワークには到達不可");
                IsCanNetwork = false;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:    //キャリアデータネットワーク経由で到達可能
                Debug.Log("キャリアデータネットワーク経由で到達可能");
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:  //Wifi又はケーブル経由で到達可能
                Debug.Log("Wifiまたはケーブル経由で到達可能");
                break;
        }

        //シーン遷移したらオブジェクト破壊
        if (null == instance)
        {
            // The first instance claims the singleton and survives scene loads, so SDK
            // registrations in Start happen only once.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // Removes a copy loaded with a later scene; its OnDestroy skips cleanup because
            // instance is not this.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Copies each runtime ID from the matching platform field. Android takes the _ANDROID values
    /// and every other platform takes the _iOS values.
    /// </summary>
    private void SetID()
    {
        // プラットフォームによってID切替
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android branch; every private ID listed above is assigned here and again in the else
            // branch, so a new ID needs a line in both.
            IM_MEDIA_ID = IM_MEDIA_ID_ANDROID;
            IM_INTERSTITIAL_ID_0 = IM_INTERSTITIAL_ID_0_ANDROID;
            IM_INTERSTITIAL_ID_1 = IM_INTERSTITIAL_ID_1_ANDROID;
            IM_FULLSCREEN_ID_0 = IM_FULLSCREEN_ID_0_ANDROID;
            IM_FULLSCREEN_ID_1 = IM_FULLSCREEN_ID_1_ANDROID;
            IM_BANNER_TOP_ID = IM_BANNER_TOP_ID_ANDROID;
            IM_BANNER_BOTTOM_ID = IM_BANNER_BOTTOM_ID_ANDROID;
            IM_BANNER_POS_H_TOP = IM_BANNER_POS_H_TOP_ANDROID;
            IM_BANNER_POS_H_BOTTOM = IM_BANNER_POS_H_BOTTOM_ANDROID;
            IM_TEXTPOPUP_ID = IM_TEXTPOPUP_ID_ANDROID;
            IM_NATIVE_ID_0 = IM_NATIVE_ID_0_ANDROID;
            IM_NATIVE_ID_1 = IM_NATIVE_ID_1_ANDROID;
            IM_NATIVE_ID_2 = IM_NATIVE_ID_2_ANDROID;
            MAIO_ID = MAIO_ID_ANDROID;
            FDP_UNIT_ID = FDP_UNIT_ID_ANDROID;
            FDP_UNIT_INST_ID = FDP_UNIT_INST_ID_ANDROID;
            FDP_UNIT_REC_TOP_ID = FDP_UNIT_REC_TOP_ID_ANDROID;
            FDP_UNIT_REC_BOTTOM_ID = FDP_UNIT_REC_BOTTOM_ID_ANDROID;
        }
        else
        {
            IM_MEDIA_ID = IM_MEDIA_ID_iOS;
            IM_INTERSTITIAL_ID_0 = IM_INTERSTITIAL_ID_0_iOS;
            IM_INTERSTITIAL_ID_1 = IM_INTERSTITIAL_ID_1_iOS;
            IM_FULLSCREEN_ID_0 = IM_FULLSCREEN_ID_0_iOS;
            IM_FULLSCREEN_ID_1 = IM_FULLSCREEN_ID_1_iOS;
            IM_BANNER_TOP_ID = IM_BANNER_TOP_ID_iOS;
            IM_BANNER_BOTTOM_ID = IM_BANNER_BOTTOM_ID_iOS;
            IM_BANNER_POS_H_TOP = IM_BANNER_POS_H_TOP_iOS;
            IM_BANNER_POS_H_BOTTOM = IM_BANNER_POS_H_BOTTOM_iOS;
            IM_TEXTPOPUP_ID = IM_TEXTPOPUP_ID_iOS;
            IM_NATIVE_ID_0 = IM_NATIVE_ID_0_iOS;
            IM_NATIVE_ID_1 = IM_NATIVE_ID_1_iOS;
            IM_NATIVE_ID_2 = IM_NATIVE_ID_2_iOS;
            MAIO_ID = MAIO_ID_iOS;
            FDP_UNIT_ID = FDP_UNIT_ID_IOS;
            FDP_UNIT_INST_ID = FDP_UNIT_INST_ID_IOS;
            FDP_UNIT_REC_TOP_ID = FDP_UNIT_REC_TOP_ID_IOS;
            FDP_UNIT_REC_BOTTOM_ID = FDP_UNIT_REC_BOTTOM_ID_IOS;
        }
    }

    // Initializes the ad manager
    void Start()
    {
        // With no network, no SDK is touched and isAdInit stays false, which turns off every
        // method gated by IsAdActive.
        if (IsCanNetwork)
        {
            // i-mobile
            IMobileSdkAdsUnityPlugin.registerFullScreen(IM_PUBLISHER_ID, IM_MEDIA_ID, IM_TEXTPOPUP_ID);
            // biginline
            IMobileSdkAdsUnityPlugin.registerInline(IM_PUBLISHER_ID, IM_MEDIA_ID, IM_NATIVE_ID_0);
            // Uses the game object's name so the i-mobile plugin can call the imobileSdkAds*
            // methods below by name.
            IMobileSdkAdsUnityPlugin.addObserver(this.name);
            // Starts the text pop-up spot and the slot 0 native spot registered just above.
            IMobileSdkAdsUnityPlugin.start(IM_TEXTPOPUP_ID);
            IMobileSdkAdsUnityPlugin.start(IM_NATIVE_ID_0);

            // Maio
            Maio.OnInitialized += OnMaioInitialized;
            Maio.OnChangedCanShow += OnMaioChangedCanShow;
            Maio.OnStartAd += OnMaioStartAd;
            Maio.OnFinishedAd += OnMaioFinishedAd;
            Maio.OnClickedAd += OnMaioClickedAd;
            Maio.OnClosedAd += OnMaioClosedAd;
            Maio.OnFailed += OnMaioFailedAd;

            // Starts Maio after the handlers are attached, so initialization and show events reach
            // this object.
            Maio.Start(MAIO_ID);

            // Tapjoy
            Tapjoy.OnConnectSuccess += HandleConnectSuccess;
            // A failed connect retries through HandleConnectFailure; a successful one creates the
            // offer-wall placement.
            Tapjoy.OnConnectFailure += HandleConnectFailure;
            TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
            TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
            TJPlacement.OnContentReady += HandlePlacementContentReady;
            TJPlacement.OnContentShow += HandlePlacementContentShow;
            TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
            TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
            TJPlacement.OnRewardRequest += HandleOnRewardRequest;
            Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
            Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
            Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
            Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
            Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
            Tapjoy.OnVideoStart += HandleVideoStart;
            Tapjoy.OnVideoError += HandleVideoError;
            Tapjoy.OnVideoComplete += HandleVideoComplete;

            // AppLovin
            AppLovin.InitializeSdk();
            // The AppLovin plugin reports events to onAppLovinEventReceived through this object's
            // name; a rewarded video is preloaded right away so it can be ready on first use.
            AppLovin.SetUnityAdListener(this.name);
            AppLovin.LoadRewardedInterstitial();

            // AdMob
            AdMobRequestBanner();
            // Starts loading the banner, interstitial and both rectangles so they may be ready
            // when first asked for; rectangles start hidden once loaded.
            AdMobRequestInterstitial();
            AdMobRequestRectangle(AdPosition.Top);
            AdMobRequestRectangle(AdPosition.Bottom);

            // Set last, after every registration, so IsAdActive turns true only after setup has
            // run.
            isAdInit = true;
        }

        // Runs even without network, so the quit dialog always gets the house-ad images and URLs.
        appQuitDialog.SetHouseAdData(imNativeHouseAd, IM_NATIVE_HOUSE_AD_URL);
    }

    /// <summary>
    /// Only the kept instance that finished Start detaches Tapjoy handlers and destroys AdMob
    /// views; destroyed duplicates and offline instances skip this.
    /// </summary>
    void OnDestroy()
    {
        // The isAdInit check matters because, without network, nothing was subscribed or created.
        if (instance == this && isAdInit)
        {
            // Tapjoy
            Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
            Tapjoy.OnConnectFailure -= HandleConnectFailure;
            TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
            TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
            TJPlacement.OnContentReady -= HandlePlacementContentReady;
            TJPlacement.OnContentShow -= HandlePlacementContentShow;
            TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
            TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
            TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
            Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
            Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
            Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
            Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
            Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
            Tapjoy.OnVideoStart -= HandleVideoStart;
            Tapjoy.OnVideoError -= HandleVideoError;
            Tapjoy.OnVideoComplete -= HandleVideoComplete;

            // AdMob
            if (adMobBannerView != null)
            {
                // Each AdMob object is null-checked because its creation may never have happened.
                adMobBannerView.Destroy();
            }
            if (adMobInterstitialAd != null)
            {
                adMobInterstitialAd.Destroy();
            }
            if (adMobRectangleViewTop != null)
            {
                adMobRectangleViewTop.Destroy();
            }
            if (adMobRectangleViewBottom != null)
            {
                adMobRectangleViewBottom.Destroy();
            }
            if (adMobRectangleViewLoad != null)
            {
                adMobRectangleViewLoad.Destroy();
            }
        }
    }

    #region - Banner -

    /// <summary>
    /// バナーを表示
    /// </summary>
    /// <param name="_pos">Position.</param>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowBanner(BANNER_POS _pos, bool _show)
    {

        // Does nothing until Start has initialized ads with network available.
        if (!IsAdActive())
        {
            return;
        }

        // TOP and MIDDLE go to the i-mobile banner path; only BOTTOM uses the AdMob banner.
        if (_pos != BANNER_POS.BOTTOM)
        {
            ShowImBanner(_pos, _show);
            return;
        }

        // Show and hide only toggle visibility of the existing AdMob view; no new load is started
        // here.
        if (_show)
        {

            ShowAdMobBanner();

            Debug.Log("バナー表示 ==============");
        }
        else
        {
            HideAdMobBanner();

            Debug.Log("============== バナー非表示");
        }
    }

    #endregion

    /// <summary>
    /// フルスクリーン
    /// </summary>
    /// <param name="_no">No.</param>
    public void ShowInterstitial(int _no)
    {
        // The first call shows the i-mobile text pop-up instead; once isShowTextPopUp is set,
        // every later call shows the i-mobile interstitial for _no.
        if (!IsAdActive())
        {
            return;
        }

        // Same one-time pop-up rule as ShowFullScreen, because both read and set the same flag.
        if (!isShowTextPopUp)
        {
            ShowiMobileTextPopUp();
        }
        else
        {
            ShowImInterstitial(_no);
        }
    }

    /// <summary>
    /// フルスクリーン
    /// </summary>
    /// <param name="_no">No.</param>
    public void ShowFullScreen(int _no)
    {
        // After the one-time text pop-up, full-screen requests go to AdMob, whose own counter
        // shows an ad at most once every six calls.
        if (!IsAdActive())
        {
            return;
        }

        // Example: a first ShowInterstitial followed by ShowFullScreen means the pop-up has been
        // used, so ShowFullScreen goes straight to AdMob.
        if (!isShowTextPopUp)
        {
            ShowiMobileTextPopUp();
        }
        else
        {
            ShowAdMobInterstitial();
        }
    }

    #region - U Interstitial - 

    /// <summary>
    /// フルスクリーン
    /// </summary>
    /// <param name="_no">No.</param>
    public void ShowImInterstitial(int _no = 0)
    {

        // Gated like the other public ad calls.
        if (!IsAdActive())
        {
            return;
        }

        // Slot 1 uses its own ID; 0 and any other number, such as 2 or -1, use ID 0.
        switch (_no)
        {
            case 0:

                IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_0);
                break;

            case 1:

                IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_1);
                break;

            // Out-of-range numbers fall back to the first interstitial spot instead of being
            // ignored.
            default:

                IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_0);
                break;
        }
    }

    #endregion

    #region - i-mobile fullscreen - 

    /// <summary>
    /// フルスクリーン
    /// </summary>
    /// <param name="_no">No.</param>
    public void ShowImFullScreen(int _no = 0)
    {

        if (!IsAdActive())
        {
            return;
        }

        // Same mapping as ShowImInterstitial: 1 picks the second full-screen ID, and everything
        // else picks the first.
        switch (_no)
        {
            case 0:

                IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_0);
                break;

            case 1:

                IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_1);
                break;

            default:

                IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_0);
                break;
        }
    }

    #endregion

    #region - i-mobile banner - 

    /// <summary>
    /// i-mobile バナー
    /// </summary>
    public void ShowImBanner(BANNER_POS _pos, bool _show = true)
    {
    }

    /// <summary>
    /// Coroutine wrapper; start it with StartCoroutine to call ShowImBanner after one second of
    /// scaled game time.
    /// </summary>
    public System.Collections.IEnumerator _ShowImBanner(BANNER_POS _pos, bool _show = true)
    {
        yield return new WaitForSeconds(1.0f);
        ShowImBanner(_pos, _show);
    }

    #endregion

    #region - U TextPopUp - 

    /// <summary>
    /// TextPopUp
    /// </summary>
    public void ShowiMobileTextPopUp()
    {

        // Marks the pop-up as used only after a real show call; when ads are inactive the flag
        // stays false.
        if (!IsAdActive())
        {
            return;
        }

        IMobileSdkAdsUnityPlugin.show(IM_TEXTPOPUP_ID);
        // Flips the routing of ShowInterstitial and ShowFullScreen for the rest of this instance's
        // life.
        isShowTextPopUp = true;
    }

    #endregion

    #region - i-mobile native - 

    /// <summary>
    /// ネイティブ広告を表示
    /// </summary>
    /// <param name="_no">No.</param>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowNativeAd(int _no, bool _show = true)
    {

        // Each slot picks in this order: if the slot object reports IsShow, show the real native
        // ad if loaded or a house ad; else if an AdMob rectangle is loaded, show or hide it; else
        // the same real-or-house choice. Numbers other than 0–2 do nothing.
        switch (_no)
        {

            case 0:

                // Slot 0 applies Show(_show) to its object before the branch below, and again
                // inside the native and house-ad branches.
                imNativeAdParam_0.adObj.Show(_show);
                // Slot 0's branch is chosen from slot 1's object reporting IsShow, not from slot
                // 0's own object.
                if (imNativeAdParam_1.adObj.IsShow())
                {

                    // A loaded native ad already had its title, text, image and click listeners
                    // set by the RequestNativeAd callback, so only visibility changes here.
                    if (imNativeAdParam_0.isAdInit)
                    {
                        Debug.Log("<color=lime><b>NATIVE 0</b></color> = " + _show);
                        imNativeAdParam_0.adObj.Show(_show);
                    }
                    else
                    {
                        // A hide request skips the house-ad setup and just hides the object.
                        if (_show)
                        {

                            if (IsEnglishLanguage())
                            {
                                // Random.Range with int bounds excludes the upper bound, so a
                                // 12-texture array gives indexes 0 to 11, which match the 12 URL
                                // and text rows.
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                // The click target uses the same index as the texture, so image
                                // and link always refer to the same game.
                                imNativeAdParam_0.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_0.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }


                            if (imNativeAdParam_0.adObj.adTitle != null)
                            {
                                // Column 1 is used because IsEnglishLanguage returns false; both
                                // columns currently hold the same text.
                                imNativeAdParam_0.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }

                            if (imNativeAdParam_0.adObj.adDescription != null)
                            {
                                imNativeAdParam_0.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        Debug.Log("<color=lime><b>NATIVE 0</b></color> = " + _show);
                        imNativeAdParam_0.adObj.Show(_show);
                    }
                }

                // 矩形ビューがロードされたら矩形ビューを表示　ただし他の矩形ビューが表示されてる場合は表示しない
                else if (IsLoadedAdMobRectangle(AdPosition.Top))
                {
                    // While the top rectangle is shown, slot 0's native object is turned off, so
                    // the two do not overlap.
                    if (_show)
                    {
                        ShowAdMobRectangle(AdPosition.Top);
                        // Deactivates the whole native object instead of calling Show(false).
                        imNativeAdParam_0.adObj.SetNativeObjActive(false);
                    }
                    else
                    {
                        HideAdMobRectangle(AdPosition.Top);
                    }
                }

                // 矩形ビューのロードがダメでiMobile4.0がロードされていればそっち表示
                // iMobile4.0もロードされてなければアップルストアのリンク紐付け
                else
                {
                    // Same choice as the IsShow branch: a real native ad if loaded, otherwise a
                    // randomly chosen house ad.
                    if (imNativeAdParam_0.isAdInit)
                    {
                        Debug.Log("<color=lime><b>NATIVE 0 INIT</b></color> = " + _show);
                        imNativeAdParam_0.adObj.Show(_show);
                    }
                    else
                    {
                        if (_show)
                        {

                            // 言語で使用テクスチャ分ける
                            if (IsEnglishLanguage())
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                imNativeAdParam_0.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    imNativeAdParam_0.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_0.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }


                            if (imNativeAdParam_0.adObj.adTitle != null)
                            {
                                imNativeAdParam_0.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }

                            if (imNativeAdParam_0.adObj.adDescription != null)
                            {
                                imNativeAdParam_0.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        Debug.Log("<color=lime><b>NATIVE 0 ELSE</b></color> = " + _show);
                        imNativeAdParam_0.adObj.Show(_show);
                    }
                }

                break;

            // Slots 1 and 2 call Show with a second argument of false, unlike slot 0.
            case 1:

                // Unlike slot 0, slot 1 checks its own object's IsShow.
                if (imNativeAdParam_1.adObj.IsShow())
                {

                    if (imNativeAdParam_1.isAdInit)
                    {
                        imNativeAdParam_1.adObj.Show(_show, false);
                    }
                    else
                    {
                        if (_show)
                        {

                            if (IsEnglishLanguage())
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                imNativeAdParam_1.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_1.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }


                            if (imNativeAdParam_1.adObj.adTitle != null)
                            {
                                imNativeAdParam_1.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }

                            if (imNativeAdParam_1.adObj.adDescription != null)
                            {
                                imNativeAdParam_1.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        imNativeAdParam_1.adObj.Show(_show, false);
                    }
                }

                // 矩形ビューがロードされたら矩形ビューを表示　ただし他の矩形ビューが表示されてる場合は表示しない
                else if (IsLoadedAdMobRectangle(AdPosition.Top))
                {
                    if (_show)
                    {
                        // Shares the top rectangle with slot 0, so showing either slot's fallback
                        // shows the same AdMob view.
                        ShowAdMobRectangle(AdPosition.Top);
                    }
                    else
                    {
                        HideAdMobRectangle(AdPosition.Top);
                    }
                }

                // 矩形ビューのロードがダメでiMobile4.0がロードされていればそっち表示
                // iMobile4.0もロードされてなければアップルストアのリンク紐付け
                else
                {

                    if (imNativeAdParam_1.isAdInit)
                    {
                        imNativeAdParam_1.adObj.Show(_show, false);
                    }
                    else
                    {
                        if (_show)
                        {

                            // 言語で使用テクスチャ分ける
                            if (IsEnglishLanguage())
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                imNativeAdParam_1.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    imNativeAdParam_1.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_1.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }


                            if (imNativeAdParam_1.adObj.adTitle != null)
                            {
                                imNativeAdParam_1.adObj.adTitle.text = IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }

                            if (imNativeAdParam_1.adObj.adDescription != null)
                            {
                                imNativeAdParam_1.adObj.adDescription.text = IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        imNativeAdParam_1.adObj.Show(_show, false);
                    }
                }

                break;

            // Slot 2 uses the bottom rectangle as its fallback and lays out house-ad text
            // differently.
            case 2:

                #region - POSITION 2 -

                // Slot 2 checks its own object's IsShow to choose the branch.
                if (imNativeAdParam_2.adObj.IsShow())
                {

                    if (imNativeAdParam_2.isAdInit)
                    {
                        imNativeAdParam_2.adObj.Show(_show, false);
                    }
                    else
                    {
                        if (_show)
                        {

                            if (IsEnglishLanguage())
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                imNativeAdParam_2.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_2.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }

                            if (imNativeAdParam_2.adObj.adTitle != null)
                            {
                                imNativeAdParam_2.adObj.adTitle.text = string.Empty;
                            }

                            if (imNativeAdParam_2.adObj.adDescription != null)
                            {
                                // Slot 2 clears the title and puts the title in brackets in front
                                // of the description, in a single text field.
                                imNativeAdParam_2.adObj.adDescription.text = "【" + IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)] + "】" + IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        imNativeAdParam_2.adObj.Show(_show, false);
                    }
                }


                // 矩形ビューがロードされたら矩形ビューを表示　ただし他の矩形ビューが表示されてる場合は表示しない
                else if (IsLoadedAdMobRectangle(AdPosition.Bottom))
                {
                    // HideAdMobRectangle(Bottom) may leave the banner hidden during multiplayer
                    // main-game scenes.
                    if (_show)
                    {
                        ShowAdMobRectangle(AdPosition.Bottom);
                    }
                    else
                    {
                        HideAdMobRectangle(AdPosition.Bottom);
                    }
                }


                // 矩形ビューのロードがダメでiMobile4.0がロードされていればそっち表示
                // iMobile4.0もロードされてなければアップルストアのリンク紐付け
                else
                {

                    if (imNativeAdParam_2.isAdInit)
                    {
                        imNativeAdParam_2.adObj.Show(_show, false);
                    }
                    else
                    {
                        if (_show)
                        {


                            // 言語で使用テクスチャ分ける
                            if (IsEnglishLanguage())
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAdEn.Length);

                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAdEn[imNativeHouseAdNo];
                                }
                                imNativeAdParam_2.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }
                            else
                            {
                                imNativeHouseAdNo = Random.Range(0, imNativeHouseAd.Length);

                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    imNativeAdParam_2.adObj.adTex.texture = imNativeHouseAd[imNativeHouseAdNo];
                                }
                                imNativeAdParam_2.adObj.SetHouseAdClickListener(IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
                            }


                            if (imNativeAdParam_2.adObj.adTitle != null)
                            {
                                imNativeAdParam_2.adObj.adTitle.text = string.Empty;
                            }

                            if (imNativeAdParam_2.adObj.adDescription != null)
                            {
                                imNativeAdParam_2.adObj.adDescription.text = "【" + IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)] + "】" + IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, (IsEnglishLanguage() ? 0 : 1)];
                            }
                        }

                        imNativeAdParam_2.adObj.Show(_show, false);
                    }
                }

                #endregion

                break;
        }
    }

    /// <summary>
    /// ネイティブ広告をリクエスト
    /// </summary>
    /// <param name="_no">レイアウトNo</param>
    public void RequestNativeAd(int _no)
    {
        // Requests are skipped while ads are inactive; because isAdRequest is not set then, a
        // later call after activation can still send the request.
        if (!IsAdActive())
        {
            return;
        }

        switch (_no)
        {

            #region - LAYOUT 0 -

            case 0:

                // A slot is requested at most once; failed loads are retried from
                // imobileSdkAdsSpotDidFail, not by calling this again.
                if (!imNativeAdParam_0.isAdRequest)
                {
                    // The lambda writes straight to the imNativeAdParam_0 field, so the struct
                    // stored on this object is updated when the SDK calls back.
                    imNativeAdParam_0.imAdCallBack = (IMobileNativeAdObject[] adArray) =>
                        {
                            // Reads only the first ad; a null entry leaves isAdInit false, so
                            // ShowNativeAd keeps using the rectangle or a house ad.
                            imNativeAdParam_0.adData = adArray[0];

                            if (adArray[0] != null)
                            {
                                if (imNativeAdParam_0.adObj.adTitle != null)
                                {
                                    // Titles longer than 18 characters are cut to their first 15
                                    // plus " …". For example, a 20-character title loses its last
                                    // 5 characters, while an 18-character title is kept whole.
                                    imNativeAdParam_0.adObj.adTitle.text = (imNativeAdParam_0.adData.AdTitle.Length > 18 ? imNativeAdParam_0.adData.AdTitle.Remove(15, (imNativeAdParam_0.adData.AdTitle.Length - 15)) + " …" : imNativeAdParam_0.adData.AdTitle);
                                }

                                if (imNativeAdParam_0.adObj.adDescription != null)
                                {
                                    imNativeAdParam_0.adObj.adDescription.text = (imNativeAdParam_0.adData.AdDescription);
                                }

                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    imNativeAdParam_0.adObj.adTex.texture = imNativeAdParam_0.adData.AdImage;
                                }

                                mCurrentResultNativeAdDataForGameObject = imNativeAdParam_0.adData;
                                // Slot 0 makes both its button and its image clickable; slots 1
                                // and 2 register only the image.
                                mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adButton.gameObject);
                                if (imNativeAdParam_0.adObj.adTex != null)
                                {
                                    mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adTex.gameObject);
                                }

                                // Set last, so ShowNativeAd only shows the real ad after every UI
                                // field has been filled.
                                imNativeAdParam_0.isAdInit = true;
                            }
                        };

                    // The callback is kept in the slot so a failed spot can be re-requested with
                    // the same handler.
                    IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_0, imNativeAdParam_0.imAdCallBack, false);

                    // Set right after sending, before any reply, so repeated calls during loading
                    // do not send duplicate requests.
                    imNativeAdParam_0.isAdRequest = true;
                }

                break;

            #endregion

            #region - LAYOUT 1 -

            case 1:

                if (!imNativeAdParam_1.isAdRequest)
                {
                    imNativeAdParam_1.imAdCallBack = (IMobileNativeAdObject[] adArray) =>
                        {
                            imNativeAdParam_1.adData = adArray[0];

                            if (adArray[0] != null)
                            {
                                if (imNativeAdParam_1.adObj.adTitle != null)
                                {
                                    // Same truncation rule as slot 0: more than 18 characters
                                    // keeps 15 plus " …".
                                    imNativeAdParam_1.adObj.adTitle.text = (imNativeAdParam_1.adData.AdTitle.Length > 18 ? imNativeAdParam_1.adData.AdTitle.Remove(15, (imNativeAdParam_1.adData.AdTitle.Length - 15)) + " …" : imNativeAdParam_1.adData.AdTitle);
                                }

                                if (imNativeAdParam_1.adObj.adDescription != null)
                                {
                                    imNativeAdParam_1.adObj.adDescription.text = (imNativeAdParam_1.adData.AdDescription);
                                }

                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    imNativeAdParam_1.adObj.adTex.texture = imNativeAdParam_1.adData.AdImage;
                                }

     
                                // Overwrites the shared latest-ad field, so it always refers to
                                // whichever slot answered last.
                                mCurrentResultNativeAdDataForGameObject = imNativeAdParam_1.adData;
                                if (imNativeAdParam_1.adObj.adTex != null)
                                {
                                    mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_1.adObj.adTex.gameObject);
                                }

                                imNativeAdParam_1.isAdInit = true;
                            }
                        };

                    IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_1, imNativeAdParam_1.imAdCallBack, false);

                    imNativeAdParam_1.isAdRequest = true;
                }

                break;

            #endregion

            #region - LAYOUT 2 -

            case 2:

                if (!imNativeAdParam_2.isAdRequest)
                {
                    imNativeAdParam_2.imAdCallBack = (IMobileNativeAdObject[] adArray) =>
                        {
                            imNativeAdParam_2.adData = adArray[0];

                            if (adArray[0] != null)
                            {
                                if (imNativeAdParam_2.adObj.adTitle != null)
                                {
                                    // Slot 2's shorter limit: titles over 10 characters keep their
                                    // first 7 plus " ・・・". For example, 12 characters become 7
                                    // characters plus the suffix, and 10 stay whole.
                                    imNativeAdParam_2.adObj.adTitle.text = (imNativeAdParam_2.adData.AdTitle.Length > 10 ? imNativeAdParam_2.adData.AdTitle.Remove(7, (imNativeAdParam_2.adData.AdTitle.Length - 7)) + " ・・・" : imNativeAdParam_2.adData.AdTitle);
                                }

                                if (imNativeAdParam_2.adObj.adDescription != null)
                                {
                                    imNativeAdParam_2.adObj.adDescription.text = (imNativeAdParam_2.adData.AdDescription);
                                }

                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    imNativeAdParam_2.adObj.adTex.texture = imNativeAdParam_2.adData.AdImage;
                                }

                                mCurrentResultNativeAdDataForGameObject = imNativeAdParam_2.adData;
                                if (imNativeAdParam_2.adObj.adTex != null)
                                {
                                    mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_2.adObj.adTex.gameObject);
                                }

                                imNativeAdParam_2.isAdInit = true;
                            }
                        };

                    // Uses the third native spot ID; all three slots share one observer and the
                    // failure handler below.
                    IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_2, imNativeAdParam_2.imAdCallBack, false);

                    imNativeAdParam_2.isAdRequest = true;
                }

                break;

                #endregion
        }
    }

    /// <summary>
    /// Reports the native object's own active flag, which can be false while an AdMob rectangle is
    /// filling the slot; unknown numbers return false.
    /// </summary>
    public bool IsShowNativeAd(int _no)
    {
        switch (_no)
        {

            case 0:

                return imNativeAdParam_0.adObj.gameObject.activeSelf;

            case 1:

                return imNativeAdParam_1.adObj.gameObject.activeSelf;

            case 2:

                return imNativeAdParam_2.adObj.gameObject.activeSelf;
        }

        // Any number other than 0–2 counts as not shown.
        return false;
    }

    /// <summary>
    /// True only after a real i-mobile native ad arrived for the slot; house ads do not count.
    /// </summary>
    public bool IsLoadNativeAd(int _no)
    {
        switch (_no)
        {

            case 0:

                return imNativeAdParam_0.isAdInit;

            case 1:

                return imNativeAdParam_1.isAdInit;

            case 2:

                return imNativeAdParam_2.isAdInit;
        }

        // Unknown slot numbers report not loaded.
        return false;
    }

    /// <summary>
    /// These three forward to slots 0, 1 and 2 in turn, letting each slot's object run the caller's
    /// action when its loading finishes.
    /// </summary>
    public void NativeLoadStart(System.Action _callBack)
    {
        imNativeAdParam_0.adObj.LoadStart(_callBack);
    }

    public void NativeLoadStart2(System.Action _callBack)
    {
        imNativeAdParam_1.adObj.LoadStart(_callBack);
    }

    public void NativeLoadStart3(System.Action _callBack)
    {
        imNativeAdParam_2.adObj.LoadStart(_callBack);
    }

    /// <summary>
    /// 広告出すスポットが用意されました
    /// </summary>
    /// <param name="value">スポットID</param>
    private void imobileSdkAdsSpotDidReady(string value)
    {
    }

    /// <summary>
    /// 広告出すスポットの取得に失敗しました。もう一回取りに行きましょう
    /// </summary>
    /// <param name="value">スポットID</param>
    private void imobileSdkAdsSpotDidFail(string value)
    {

        // Retries the first slot, in order 0, 1, 2, that has no ad yet and whose ID appears in the
        // failed spot string. Only one slot is retried per failure, and the retry reuses the
        // callback stored by RequestNativeAd.
        if (!imNativeAdParam_0.isAdInit && value.IndexOf(IM_NATIVE_ID_0) >= 0)
        {
            IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_0, imNativeAdParam_0.imAdCallBack, false);
        }
        else
        if (!imNativeAdParam_1.isAdInit && value.IndexOf(IM_NATIVE_ID_1) >= 0)
        {
            IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_1, imNativeAdParam_1.imAdCallBack, false);
        }
        else
        if (!imNativeAdParam_2.isAdInit && value.IndexOf(IM_NATIVE_ID_2) >= 0)
        {
            IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_2, imNativeAdParam_2.imAdCallBack, false);
        }
    }

    /// <summary>
    /// 広告が画面上に表示された
    /// </summary>
    /// <param name="value">スポットID</param>
    private void imobileSdkAdsSpotDidShow(string value)
    {
    }

    /// <summary>
    /// 広告がタップされた
    /// </summary>
    /// <param name="value">スポットID</param>
    private void imobileSdkAdsSpotDidClick(string value)
    {
    }

    /// <summary>
    /// 動画が全画面フル画面表示で、リワードがあるタイプで、ユーザがショートカットやStore を利用して広告を終了した。
    /// 完全に再生された場合は「spotDidFinish( string value, string rewardid )」が使われます。
    /// </summary>
    /// <param name="value">スポットID</param>
    private void imobileSdkAdsSpotDidClose(string value)
    {
    }

    #endregion

    #region - i-mobile native - 

    #endregion

    #region - i-mobile video - 

    /// <summary>
    /// Enforces the cooldown and clears it when it has expired, so a check can itself change
    /// PlayerPrefs.
    /// </summary>
    private bool IsCanPlayElapsedTime()
    {

        if (!IsAdActive())
        {
            return false;
        }

        // With no flag saved, the default 0 means no recent completion and play is allowed at
        // once.
        if (PlayerPrefs.GetInt(VIDEO_AD_FLG, 0) == 1)
        {
            // Turns the saved ToBinary string back into the completion DateTime written by
            // CompleteVideoAd.
            System.DateTime savedTime = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(VIDEO_AD_SAVE_TIME)));
            // Uses local time, matching the DateTime.Now saved at completion.
            System.TimeSpan diff = System.DateTime.Now - savedTime;
            // Example: a completion 45 s ago gives 45 < 60, so play is refused; at 65 s the check
            // passes, the flag is cleared and later checks pass without reading the time.
            if (diff.TotalSeconds >= VIDEO_TIME_SPAN)
            {
                // Clearing the flag means the saved time is ignored until the next successful view
                // sets the flag again.
                PlayerPrefs.SetInt(VIDEO_AD_FLG, 0);
                PlayerPrefs.Save();
                return true;
            }
            else { return false; }
        }
        else { return true; }
    }

    /// <summary>
    /// 動画を視聴できるかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlayVideoAds(bool _limitless = false)
    {

        // Inactive ads report no video even if a provider has one cached.
        if (!IsAdActive())
        {
            return false;
        }

        // Both parts must hold. Example: with _limitless false and 30 s since the last success,
        // the result is false whatever the providers report; with _limitless true the cooldown is
        // skipped, but some provider must still be ready.
        return
            (IsCanPlayElapsedTime() == true
            || _limitless == true)
            && (IsCanPlayMaioVideoAd()
            || IsCanPlayAppLovinVideoAd()
            || IsCanPlayTapjoyVideoAd()
            || IsCanPlayUnityAdsVideoAd());
    }

    /// <summary>
    /// The Tapjoy readiness check returns false in every case, so in practice the order is Maio,
    /// AppLovin, then Unity Ads.
    /// </summary>
    public void PlayVideoAds(CompleteVideoAdCallBack _callBack, bool _limitless = false)
    {

        if (!IsAdActive())
        {
            return;
        }

        // The callback is stored before the cooldown and provider checks, so if nothing plays it
        // stays pending until the next completion or until it is replaced.
        completeVideoAdCallBack = _callBack;

        // Same cooldown rule as IsCanPlayVideoAds; calling that first keeps the two in step.
        if (IsCanPlayElapsedTime() == true
            || _limitless == true)
        {

            // Only the first ready provider in this order is started; completion comes back later
            // through that provider's own close or result handler.
            if (IsCanPlayMaioVideoAd())
            {
                PlayMaioVideoAd();
            }
            else if (IsCanPlayAppLovinVideoAd())
            {
                PlayAppLovinVideoAd();
            }
            else if (IsCanPlayTapjoyVideoAd())
            {
                PlayTapjoyVideoAd();
            }
            else if (IsCanPlayUnityAdsVideoAd())
            {
                PlayUnityAdsVideoAd();
            }
            else
            {
                Debug.Log("視聴できる動画がない");
            }

        }
    }

    /// <summary>
    /// Shared end point for every provider. A success starts the cooldown and the pending callback
    /// fires exactly once with the result.
    /// </summary>
    private void CompleteVideoAd(bool _success)
    {

        Debug.Log("動画視聴 : " + _success);

        // A skip or failure leaves the cooldown alone, so the user can try again at once.
        if (_success)
        {
            PlayerPrefs.SetInt(VIDEO_AD_FLG, 1);
            System.DateTime nowTime = System.DateTime.Now;
            // Stored as a 64-bit ToBinary value in string form, because PlayerPrefs has no long
            // type.
            PlayerPrefs.SetString(VIDEO_AD_SAVE_TIME, nowTime.ToBinary().ToString());
            PlayerPrefs.Save();
        }

        //アイテム保有数の更新が行われたかな
        if (completeVideoAdCallBack != null)
        {
            // Cleared after the call so a second close event from any provider cannot reward
            // twice.
            completeVideoAdCallBack(_success);
            completeVideoAdCallBack = null;
        }
    }

    /// <summary>
    /// 広告視聴時の処理を設定
    /// </summary>
    /// <param name="_callBack">_callBack</param>
    public void SetCompleteVideoAdCallBack(CompleteVideoAdCallBack _callBack)
    {
        // Replaces any pending callback; whatever was stored before will not be called.
        completeVideoAdCallBack = _callBack;
    }

    #region - Maio - 

    /// <summary>
    /// Maiの動画が視聴可能かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlayMaioVideoAd()
    {
        if (!IsAdActive())
        {
            return false;
        }

        // Reflects Maio's own readiness; the cooldown is applied by the callers.
        return Maio.CanShow();
    }

    /// <summary>
    /// Maioで動画を再生
    /// </summary>
    public void PlayMaioVideoAd()
    {
        if (!IsAdActive())
        {
            return;
        }

        // Checks readiness again so a direct call cannot show when Maio has nothing loaded.
        if (IsCanPlayMaioVideoAd())
        {
            Maio.Show();
        }
    }

    public void OnMaioInitialized()
    {
        Debug.LogFormat("Maio : OnInitialized");
    }

    public void OnMaioChangedCanShow(string _zoneId, bool _newValue)
    {
        Debug.LogFormat("Maio : OnChangedCanShow('{0}', {1})", _zoneId, _newValue);
    }

    /// <summary>
    /// Resets the shared skip flag at the start so a stale value from an earlier ad cannot decide
    /// this one.
    /// </summary>
    public void OnMaioStartAd(string _zoneId)
    {
        Debug.LogFormat("Maio : OnStartAd('{0}')", _zoneId);
        isSkip = false;
    }

    /// <summary>
    /// Records whether the viewer skipped; the reward decision waits until the ad is closed.
    /// </summary>
    public void OnMaioFinishedAd(string _zoneId, int _playtime, bool _skipped, string _rewardParam)
    {
        Debug.LogFormat("Maio : OnFinishedAd('{0}', {1}, {2}, '{3}')", _zoneId, _playtime, _skipped, _rewardParam);
        isSkip = _skipped;
    }

    public void OnMaioClickedAd(string _zoneId)
    {
        Debug.LogFormat("Maio : OnClickedAd('{0}')", _zoneId);
    }

    public void OnMaioClosedAd(string _zoneId)
    {
        Debug.LogFormat("Maio : OnClosedAd('{0}')", _zoneId);
        // Reports success only when the finished event said the ad was not skipped, or when no
        // finished event changed the false set at start.
        CompleteVideoAd(!isSkip);
    }

    /// <summary>
    /// A Maio failure is reported as an unsuccessful view, firing and clearing the pending
    /// callback.
    /// </summary>
    public void OnMaioFailedAd(string _zoneId, Maio.FailReason _reason)
    {
        Debug.LogFormat("Maio : OnFailed('{0}', {1}", _zoneId, _reason);
        CompleteVideoAd(false);
    }
    #endregion

    #region - Tapjoy - 

    /// <summary>
    /// Tapjoyの動画が視聴可能かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlayTapjoyVideoAd()
    {

        if (!IsAdActive())
        {
            return false;
        }

        // Returns false even when ads are active, so Tapjoy is never picked by the video chain.
        return false;
    }

    /// <summary>
    /// Tapjoyで動画を再生
    /// </summary>
    public void PlayTapjoyVideoAd()
    {

    }


    /// <summary>
    /// Tapjoyのオファーウォールをみれます
    /// </summary>
    public void ShowTapjoyOfferWall()
    {
        // The offer wall opens only after a Tapjoy connect created the placement and its content
        // has finished loading; otherwise only a log line is written.
        if (tapjoyOfferWall != null && tapjoyOfferWall.IsContentReady())
        {
            Debug.Log("offerwall_redy");
            tapjoyOfferWall.ShowContent();
        }
        else
        {
            Debug.Log("offerwall_not_redy");
        }
    }

    /// <summary>
    /// ポイントをもらってます
    /// </summary>
    /// <param name="_method"></param>
    public void GetRewardPoint(TapjoyCallMethod _method)
    {
        // Nothing happens before Tapjoy has connected; the caller's method is not stored.
        if(tapjoyConnected == false)
        {
            return;
        }
        // While a previous balance is being spent, the new request is dropped and the stored
        // callback is left unchanged.
        if(tapjoyRewardPointRequestWait == false)
        {
            // The callback is kept until the balance response arrives, then cleared after one
            // positive balance.
            this.tapjoyCallMethod = _method;
            Tapjoy.GetCurrencyBalance();            
        }
    }

    // //////////////////
    // Core API Handlers
    // ////////////////// 
    #region Core API Handlers

    // Connect Handlers
    public void HandleConnectSuccess()
    {
        Debug.Log("C#: Handle Connect Success");
        // Enables GetRewardPoint and the balance handler, which both check this flag.
        tapjoyConnected = true;

        // The placement is created once; later connects leave the existing one in place.
        if (tapjoyOfferWall == null)
        {
            tapjoyOfferWall = TJPlacement.CreatePlacement(TAPJOY_OFFERWALL_PLACEMENT_NAME);
            if (tapjoyOfferWall != null)
            {
                tapjoyOfferWall.RequestContent();
            }
        }
    }

    public void HandleConnectFailure()
    {
        Debug.Log("C#: Handle Connect Failure");
        // Retries at once with no delay or attempt limit, for as long as connects fail.
        Tapjoy.Connect();
    }

    // View Handlers
    public void HandleViewWillOpen(int viewType)
    {
        Debug.Log("C#: HandleViewWillOpen, viewType: " + viewType);
    }

    public void HandleViewDidOpen(int viewType)
    {
        Debug.Log("C#: HandleViewDidOpen, viewType: " + viewType);
    }

    public void HandleViewWillClose(int viewType)
    {
    }

    public void HandleViewDidClose(int viewType)
    {
        Debug.Log("C#: HandleViewDidClose, viewType: " + viewType);
    }

    #endregion // Core API Handlers

    // ////////////////////
    // Placement Handlers
    // //////////////////// 
    #region Placement Handlers

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
    }

    /// <summary>
    /// Re-requests the offer wall only when the failed placement is the offer wall and still
    /// reports content available.
    /// </summary>
    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        // Other placements' failures are ignored.
        if (placement.IsContentAvailable() && placement.GetName() == TAPJOY_OFFERWALL_PLACEMENT_NAME)
        {
            tapjoyOfferWall.RequestContent();
        }
    }

    public void HandlePlacementContentReady(TJPlacement placement)
    {
    }

    public void HandlePlacementContentShow(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentShow");
    }

    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        // Each time the offer wall is closed, new content is requested so the next
        // ShowTapjoyOfferWall can open it.
        if (placement.GetName() == TAPJOY_OFFERWALL_PLACEMENT_NAME)
        {
            tapjoyOfferWall.RequestContent();
        }
    }

    private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
    {
        Debug.Log("C#: HandleOnPurchaseRequest");
        // Completes the request without any purchase handling of its own.
        request.Completed();
    }

    private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log("C#: HandleOnRewardRequest");
        request.Completed();
    }

    #endregion // Placement Handlers

    // //////////////////////
    // Currency Handlers
    // ///////////////////// 
    #region Currency Handlers

    // Get Currency Balance Response
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
        // Balance replies that arrive before a connect are ignored.
        if (tapjoyConnected == false)
        {
            return;
        }
        // A zero balance, or no waiting caller, leaves everything unchanged: no spend and no wait
        // flag.
        if (balance > 0 && tapjoyCallMethod != null)
        {
            // Blocks new balance requests until the SpendCurrency response below arrives.
            tapjoyRewardPointRequestWait = true;
            // Points are passed on only when this PlayerPrefs flag is already 1. Example: the
            // first positive balance, say 30, only sets the flag and is spent unrewarded; a later
            // balance of 50 calls the callback with 50, starts the point effect, and is then
            // spent.
            if (PlayerPrefs.GetInt("PREF_TAPJOY_POINT_IGNORE", 0) ==1)
            {
                tapjoyCallMethod(balance);
                Debug.Log("balance = " + balance + ", HavePoint = " + GameSaveData.GetHavePoint());
                SingletonCustom<PointGetProduction>.Instance.Start(balance, false, null, 0f, true);
            }
            else
            {
                // Marks that the first positive balance has been seen; it is not passed on.
                PlayerPrefs.SetInt("PREF_TAPJOY_POINT_IGNORE", 1);
            }
            // The caller gets at most one result per request.
            tapjoyCallMethod = null;
            // Spends the whole balance, so the next query starts from zero plus any newly earned
            // points.
            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    // Spend Currency Response
    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
        // Success and failure both clear the wait, so GetRewardPoint works again either way.
        tapjoyRewardPointRequestWait = false;
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
        // A failed spend also unblocks requests; the unspent balance comes back on the next query.
        tapjoyRewardPointRequestWait = false;
    }

    // Award Currency Response
    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
    }

    public void HandleAwardCurrencyResponseFailure(string error)
    {
    }

    // Earned Currency
    public void HandleEarnedCurrency(string currencyName, int amount)
    {

    }

    #endregion // Currency Handlers

    // /////////////////////////
    // Tapjoy Static Video Ad
    // ///////////////////////// 
    #region Video Ad Handler

    public void HandleVideoStart()
    {
        Debug.Log("C#: HandleVideoStarted");
    }

    public void HandleVideoError(string status)
    {
        Debug.Log("C#: HandleVideoError, status: " + status);
    }

    public void HandleVideoComplete()
    {
    }

    #endregion // Video Ad Handlers

    #endregion

    #region - Unity Ads - 

    /// <summary>
    /// UnityAdsの動画が視聴可能か
    /// </summary>
    /// <returns></returns>
    public bool IsCanPlayUnityAdsVideoAd()
    {

        if (!IsAdActive())
        {
            return false;
        }

        // Uses the Unity Ads placement named "rewardedVideo", which must exist in the Unity Ads
        // setup; the same name is used to show it.
        return Advertisement.IsReady("rewardedVideo");
    }

    /// <summary>
    /// UnityAdsで動画を再生
    /// </summary>
    public void PlayUnityAdsVideoAd()
    {

        if (!IsAdActive())
        {
            return;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The result arrives in HandleShowResult, which passes it to the shared completion
            // path.
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// UnityAdsの結果を処理
    /// </summary>
    /// <param name="result"></param>
    private void HandleShowResult(ShowResult result)
    {
        // Only Finished counts as a watched video; Skipped and Failed both report false and leave
        // the cooldown unset.
        switch (result)
        {
            case ShowResult.Finished:
                {
                    Debug.Log("The ad was successfully shown.");
                    CompleteVideoAd(true);
                }
                break;
            case ShowResult.Skipped:
                {
                    Debug.Log("The ad was skipped before reaching the end.");
                    CompleteVideoAd(false);
                }
                break;
            case ShowResult.Failed:
                {
                    Debug.LogError("The ad failed to be shown.");
                    CompleteVideoAd(false);
                }
                break;
        }
    }

    #endregion

    #region - AppLovin - 

    public bool IsCanPlayAppLovinVideoAd()
    {

        if (!IsAdActive())
        {
            return false;
        }

        // Either an incentivized interstitial or a preloaded interstitial video counts as ready.
        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
            return true;
        }
        return false;
    }

    public void PlayAppLovinVideoAd()
    {

        if (!IsAdActive())
        {
            return;
        }

        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
            // Starts as skipped; only a reward-approved event before the close turns this into a
            // success.
            isSkip = true;
            AppLovin.ShowRewardedInterstitial();
        }
    }

    /// <summary>
    /// Receives AppLovin event strings through the listener name set in Start, and matches them by
    /// substring.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {

        // sent a reward for the user that AppLovin has approved            
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("AppLovin REWARDAPPROVEDINFO");
            // Marks the current AppLovin video as earned; HIDDENREWARDED reads this when the ad
            // closes.
            isSkip = false;
        }

        // rewarded ad has loaded
        else if (ev.Contains("LOADEDREWARDED"))
        {
            Debug.Log("AppLovin LOADEDREWARDED");
        }

        // rewarded ad failed to load
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("AppLovin LOADREWARDEDFAILED");
        }

        // rewarded ad was closed
        else if (ev.Contains("HIDDENREWARDED"))
        {
            Debug.Log("AppLovin HIDDENREWARDED");
            // Preloads the next rewarded video before reporting, so it may be ready for the next
            // request.
            AppLovin.LoadRewardedInterstitial();
            // Success means the reward was approved between show and close. Example: closing
            // without REWARDAPPROVEDINFO leaves isSkip true and reports false.
            CompleteVideoAd(!isSkip);
        }
    }


    #endregion
    #endregion
    /// <summary>
    /// Opens the quit dialog and always returns true.
    /// </summary>
    public bool ShowAppQuitDialog()
    {
        appQuitDialog.Show(true);
        return true;
    }

    #region - AdMob - 

    /// <summary>
    /// Creates the bottom banner view once and requests a new ad on every call; ShowAdMobRectangle
    /// calls this again after each show.
    /// </summary>
    private void AdMobRequestBanner()
    {

        // adMobBannerのインスタンスを作る
        if (adMobBannerView == null)
        {
            // Uses the ID resolved by SetID, so SetID must run before this.
            string adUnitId = FDP_UNIT_ID;
            adMobBannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        }

        // adMobBannerをリクエストする
        adMobBannerView.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// バナーを表示
    /// </summary>
    public void ShowAdMobBanner()
    {

        if (adMobBannerView != null)
        {
            adMobBannerView.Show();
        }
    }

    /// <summary>
    /// バナーを非表示
    /// </summary>
    public void HideAdMobBanner()
    {

        if (adMobBannerView != null)
        {
            adMobBannerView.Hide();
        }
    }

    private void AdMobRequestInterstitial()
    {

        string adUnitId = FDP_UNIT_INST_ID;
        adMobInterstitialAd = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        adMobInterstitialAd.LoadAd(request);
    }

    /// <summary>
    /// If the cached interstitial is not loaded, it is destroyed and a new load starts, then a
    /// shared counter in PlayerPrefs limits shows: with the limit at 5, calls one to five raise the
    /// count to 5, and the sixth shows the ad if it is loaded and resets to 0.
    /// </summary>
    public void ShowAdMobInterstitial()
    {

        if (adMobInterstitialAd != null)
        {
            // A load started here cannot finish within this call, so a newly recreated ad is not
            // shown until a later call.
            if (adMobInterstitialAd.IsLoaded() == false)
            {
                string adUnitId = FDP_UNIT_INST_ID;
                adMobInterstitialAd.Destroy();
                adMobInterstitialAd = new InterstitialAd(adUnitId);
                AdRequest request = new AdRequest.Builder().Build();
                adMobInterstitialAd.LoadAd(request);
            }
        }

        // Number of counted calls before a show is tried.
        var skipAdCount = 5; //スキップ回数
        var playerPrefsKey = "DEFINE_SKIP_AD"; //プレハブ化した場合、プロパティとして定義
        // Kept in PlayerPrefs, so the count carries over between app launches.
        var count = PlayerPrefs.GetInt(playerPrefsKey, 0);

        // If the ad is not loaded when the limit is reached, the count stays at 5 or more, so
        // every later call tries again until a show succeeds.
        if (count >= skipAdCount)
        {
            if (adMobInterstitialAd != null)
            {
                if (adMobInterstitialAd.IsLoaded() == true)
                {
                    adMobInterstitialAd.Show();
                    // カウントリセット
                    count = 0;
                    PlayerPrefs.SetInt(playerPrefsKey, count);

                }
            }
        }
        else {
            // Each call below the limit only counts and saves; no ad is shown.
            count++;
            PlayerPrefs.SetInt(playerPrefsKey, count);
        }
    }

    /// <summary>
    /// adMobRectangle
    /// </summary>
    private void AdMobRequestRectangle(AdPosition _pos)
    {

        // Each position keeps its own view, loaded flag and shown flag; any position other than
        // Top or Bottom is ignored.
        switch (_pos)
        {

            case AdPosition.Top:

                // The view and its handlers are created once; later calls only request a new ad
                // for the existing view.
                if (adMobRectangleViewTop == null)
                {
                    string adUnitId = FDP_UNIT_REC_TOP_ID;
                    adMobRectangleViewTop = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Top);
                    isLoadedAdMobRectangleViewTop = false;
                    isShowAdMobRectangleViewTop = false;
                    // The first successful load hides the view, because it may have appeared on
                    // creation, so it stays hidden until ShowAdMobRectangle.
                    adMobRectangleViewTop.OnAdLoaded += (object sender, System.EventArgs args) =>
                    {

                        // Later reloads skip the hide, so a rectangle that is currently shown
                        // stays visible when new content arrives.
                        if (isLoadedAdMobRectangleViewTop == false)
                        {
                            adMobRectangleViewTop.Hide();
                        }

                        // Never reset to false, so once one load succeeds the rectangle is treated
                        // as available from then on.
                        isLoadedAdMobRectangleViewTop = true;

                        Debug.Log("isLoadedAdMobRectangleViewTop = " + isLoadedAdMobRectangleViewTop);
                    };

                    adMobRectangleViewTop.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
                    {
                        Debug.Log("adMobRectangleViewTop.OnAdFailedToLoad");
                    };
                }
                // Runs on every call, including for an existing view, to refresh its content.
                adMobRectangleViewTop.LoadAd(new AdRequest.Builder().Build());

                break;

            case AdPosition.Bottom:

                if (adMobRectangleViewBottom == null)
                {
                    string adUnitId = FDP_UNIT_REC_BOTTOM_ID;
                    adMobRectangleViewBottom = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Bottom);
                    isLoadedAdMobRectangleViewBottom = false;
                    isShowAdMobRectangleViewBottom = false;
                    adMobRectangleViewBottom.OnAdLoaded += (object sender, System.EventArgs args) =>
                    {

                        if (isLoadedAdMobRectangleViewBottom == false)
                        {
                            adMobRectangleViewBottom.Hide();
                        }

                        isLoadedAdMobRectangleViewBottom = true;
                        Debug.Log("isLoadedAdMobRectangleViewBottom = " + isLoadedAdMobRectangleViewBottom);
                    };

                    adMobRectangleViewBottom.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
                    {
                        Debug.Log("adMobRectangleViewBottom.OnAdFailedToLoad");
                    };
                }

                adMobRectangleViewBottom.LoadAd(new AdRequest.Builder().Build());

                break;
        }
    }

    /// <summary>
    /// 指定した adMobRectangle を表示
    /// </summary>
    /// <param name="_pos"></param>
    public void ShowAdMobRectangle(AdPosition _pos)
    {

        if (!IsAdActive())
        {
            return;
        }

        // Does nothing unless the rectangle has loaded and is currently hidden, which keeps the
        // shown flag matching the view.
        if (IsLoadedAdMobRectangle(_pos) == false || IsShowAdMobRectangle(_pos) == true)
        {
            return;
        }

        // Showing a rectangle hides the bottom AdMob banner, then the banner is reloaded after the
        // switch, even when the view was null.
        switch (_pos)
        {

            case AdPosition.Top:

                if (adMobRectangleViewTop != null)
                {
                    // Set before Show so the matching Hide call will pass its shown check.
                    isShowAdMobRectangleViewTop = true;
                    adMobRectangleViewTop.Show();

                    // バナーの表示は非表示に
                    AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
                }

                break;

            case AdPosition.Bottom:

                if (adMobRectangleViewBottom != null)
                {
                    isShowAdMobRectangleViewBottom = true;
                    adMobRectangleViewBottom.Show();

                    // バナーの表示は非表示に
                    AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
                }

                break;
        }

        // バナーのロード
        AdMobRequestBanner();
    }

    /// <summary>
    /// 指定した adMobRectangle を非表示
    /// </summary>
    /// <param name="_pos"></param>
    public void HideAdMobRectangle(AdPosition _pos)
    {
        if (!IsAdActive())
        {
            return;
        }

        // Only a loaded rectangle that is currently shown can be hidden; otherwise nothing
        // happens, and no reload is started.
        if (IsLoadedAdMobRectangle(_pos) == false || IsShowAdMobRectangle(_pos) == false)
        {
            return;
        }

        switch (_pos)
        {

            case AdPosition.Top:

                if (adMobRectangleViewTop != null)
                {
                    // Hiding the top rectangle always brings the bottom banner back.
                    isShowAdMobRectangleViewTop = false;
                    adMobRectangleViewTop.Hide();

                    // バナーの表示は表示に
                    AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
                }

                break;

            case AdPosition.Bottom:

                if (adMobRectangleViewBottom != null)
                {
                    isShowAdMobRectangleViewBottom = false;
                    adMobRectangleViewBottom.Hide();

                    // After the bottom rectangle is hidden, the banner comes back unless the saved
                    // mode is MULTI and the current scene is MAIN_GAME.
                    if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false || !SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME))
                    {
                        // バナーの表示は表示に
                        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
                    }
                }

                break;
        }

        // ロード矩形ビュー再ロード
        AdMobRequestRectangle(AdPosition.Top);
        // Both rectangles are reloaded after any hide, not just the one hidden, so the next show
        // may get new content.
        AdMobRequestRectangle(AdPosition.Bottom);
    }

    /// <summary>
    /// ロード矩形ビュー
    /// </summary>
    public bool IsLoadedAdMobRectangle(AdPosition _pos)
    {

        // Returns the flag set by OnAdLoaded; Top and Bottom are the only tracked positions.
        switch (_pos)
        {

            case AdPosition.Top:

                return isLoadedAdMobRectangleViewTop;

            case AdPosition.Bottom:

                return isLoadedAdMobRectangleViewBottom;
        }

        // Any other AdPosition, such as Center, reports not loaded.
        return false;
    }

    /// <summary>
    /// Reports the shown flag kept by ShowAdMobRectangle and HideAdMobRectangle; other positions
    /// return false.
    /// </summary>
    public bool IsShowAdMobRectangle(AdPosition _pos)
    {

        switch (_pos)
        {

            case AdPosition.Top:

                return isShowAdMobRectangleViewTop;

            case AdPosition.Bottom:

                return isShowAdMobRectangleViewBottom;
        }

        return false;
    }

    #region - Utils - 

    /// <summary>
    /// Compares the screen's dp aspect ratio with width/height, which defaults to 4:3, and returns
    /// true when the screen is no wider than that. Example: 1080×1920 px at density 3 is 360×640
    /// dp, giving 0.5625 / 1.333 ≈ 0.42 ≤ 1, so the result is true.
    /// </summary>
    bool IsVerticallyLongAspectRatio(float width = 4, float height = 3)
    {

        var sysWidth = 0f;
        var sysHeight = 0f;

        // Both sides are turned into density-independent units through the Android display
        // metrics, so this only works on Android.
        sysWidth = getDensitySize(Screen.width);
        sysHeight = getDensitySize(Screen.height);

        // The screen ratio is divided by the target ratio, so a result of exactly 1 (the same
        // shape) also returns true.
        var adMobRatio = width / height;
        var systRatio = sysWidth * 1.0f / sysHeight;
        var ratioDifference = systRatio / adMobRatio;
        if (ratioDifference <= 1)
        {
            return true;
        }
        return false;
    }

    // dpを取得
    static int getDensitySize(int size)
    {
        // Every Java object is disposed by the using blocks, releasing its JNI reference when the
        // method returns.
        using (AndroidJavaObject dm = new AndroidJavaObject("android.util.DisplayMetrics"))
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindowManager"))
        using (AndroidJavaObject display = window.Call<AndroidJavaObject>("getDefaultDisplay"))
        {
            // Fills the DisplayMetrics object from the default display of the current Unity
            // activity.
            display.Call("getMetrics", dm);

            var density = dm.Get<float>("density");

            // Converts pixels to dp and rounds to nearest by adding 0.5 before truncating.
            // Example: 1080 px at density 2.625 gives 411.43 + 0.5 = 411.93, which becomes 411.
            return (int)(size / density + 0.5f);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// 広告使えるかよー
    /// </summary>
    /// <returns></returns>
    public bool IsAdActive()
    {

        // Both conditions are fixed after Start, since the network is only checked in Awake, so
        // the result does not change afterwards.
        return isAdInit && IsCanNetwork;
    }

    /// <summary>
    /// 英語圏の言語か
    /// </summary>
    /// <returns></returns>
    public bool IsEnglishLanguage()
    {
        // Always false, so house ads use imNativeHouseAd and column 1 of the title and description
        // tables.
        return false;
    }

    /// <summary>
    /// True only when Application.platform is Android.
    /// </summary>
    public bool IsAndroid()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            return true;
        }
        return false;
    }

}
