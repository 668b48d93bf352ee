using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DeviceKit;
using TextLocalization;


public class Scene_Title : MonoBehaviour
{
		[SerializeField]
		[Header("サウンドマネージャー")]
		SoundManager soundManager;
	
		float delayTime = 0;
		bool init = false;

	

	
	
		
		[SerializeField]
		[Header("アニメーションさせるボタン")]
		GameObject[] animBtn;
		

		[SerializeField]
		[Header("キャラ座標アンカー")]
		Transform charaAnchor;
		
		
		
		//予約ポロリ関連------
		
		readonly private string PREF_YOYAKU_POINT_PRESENT = "PREF_YOYAKU_POINT_PRESENT";
		
		public readonly static string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";

		
		//バージョンアップポロリ量
		private const int YOYAKU_POINT_ANDROID = 1000;	
		private const int YOYAKU_POINT_IOS = 1000;		
		
		
		
		
		
		
	//-----
		
		
		
		[SerializeField]
		[Header("学校シリーズボタン")]
		GameObject schoolSeriesBtn;

		[SerializeField]
		[Header("学校シリーズチェック")]
		tk2dSpriteController schoolSeriesCheck;
		
		string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";
		
		
		
		
		
		[SerializeField]
		[Header("お楽しみ可能アイコン")]
		tk2dSprite miniGameIcon;

		[SerializeField]
		[Header("ガチャ可能アイコン")]
		tk2dSprite gachaIcon;
		
		
		
		readonly private string PREF_2018_NEW_YEAR = "PREF_2018_NEW_YEAR";
		readonly private string PREF_KOSHIEN_TOURNAMENT = "PREF_KOSHIEN_TOURNAMENT";
		
		
		readonly private string PREF_ERASER_PARTY_COLLABO = "PREF_ERASER_PARTY_COLLABO";
		
		
		readonly private string PREF_APOLOGY = "PREF_APOLOGY";
		
	//レコメンドアプリNO
	public static int showRecommendAppNo = 0;
	
	//レコメンドテキストNO
	public static int showRecommendTextNo = 0;

	[SerializeField]
	[Header("おすすめアプリアイコン")]
	tk2dButtonController recommendAppIcon;

	[SerializeField]
	[Header("おすすめアプリテキスト")]
	tk2dSpriteController recommendAppText;


	private bool isImmediatelyStartup = true;



	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		AdManager.Instance.ShowAppQuitDialog();
	}


	private void OpenLayer()
	{
		SceneManager.LayerClose _close = LayerEnd;
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(_close);
	}
	
	
	private bool IsActive()
	{
		SceneManager.LayerClose _close = LayerEnd;
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == _close;
	}


	
	//--------------------------------------------

	
	#region メソッド



	private void QuitGame()
	{

			
			Application.Quit();
		

		Debug.Log("ゲーム終了");
	}
		
		
		
		
		
		
		
	private bool IsApology(int _no)
	{
		return UnityEngine.PlayerPrefs.GetInt(PREF_APOLOGY + "_" + _no) == 1;
	}
	
	
	private void SetApology(int _no)
	{
		UnityEngine.PlayerPrefs.SetInt(PREF_APOLOGY + "_" + _no, 1);
		UnityEngine.PlayerPrefs.Save();
	}
		
		
		
	void Start()
	{
		PlayerPrefs.SetInt("ALREADY_PLAYED_TUTORIAL", 1);
		PlayerPrefs.SetInt("PLAYING_TUTORIAL", 0);
		PlayerPrefs.Save();



		
		//----------予約ポロリ付与関連
		
		//今ポロリ配布したかどうか
		if( PlayerPrefs.GetInt(this.PREF_YOYAKU_POINT_PRESENT) == 0 ){


			PlayerPrefs.SetInt(this.PREF_YOYAKU_POINT_PRESENT , 1);

			#if UNITY_ANDROID

					GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID,true);

			#elif UNITY_IOS

					GameSaveData.AddHavePoint(YOYAKU_POINT_IOS,true);

			#endif
		}
		//----------------

		// 初回起動時にログインボーナス表示
		GameObject roginBonus = ( Instantiate (Resources.Load ("RoginBonusDialog") , transform.position, Quaternion.identity) as GameObject );
		RoginBonus roginBonusCompornent = roginBonus.GetComponent<RoginBonus>();
		roginBonus.gameObject.transform.parent = gameObject.transform;
		roginBonus.gameObject.transform.SetLocalPosition (0f,0f,-300);
		roginBonusCompornent.SetCallBackEndProcess (CallBackRoginBonusClose);

		// チューターリアル関連の処理を初期化
		PlayerPrefs.SetInt ("PREF_PREV_NETWORK_BATTLE_STAGE", -1);

		
	}


	private void CallBackRoginBonusClose () {
		UpdateRecommendAppIcon();
		
		OpenLayer();
		
		SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.MODE_DESC, FirstHelpCallBack, true);

		isfinishLoginBonusDialog = true;

	}


	private bool isfinishLoginBonusDialog = false;



	void FirstHelpCallBack()
	{
		if(!IsApology(0)){
				
				SetApology(0);
				
				//ボクサーパンツモリモリ付与
				if(GameSaveData.GetUniformHaveNum(28) == 0 ){
					GameSaveData.AddUniformHaveNum(28,1,true);
				}
				
		}
		


	}




	void OnEnable()
	{
		OpenLayer();

		if(SingletonCustom<AudioManager>.Instance.IsSound())
		{
			if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
			{
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU,true,0f,0.85f);
			}
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
		}
		
		

				

		
			if(isImmediatelyStartup){ //初回起動時は、ダイアログの後に告知を表示

				isImmediatelyStartup = false;
				this.Invoke (new Action (ShowAd).Method.Name,1);
			}
			else{	//復帰時は即座に表示
				ShowAd();

			}
			
			
		
		
		
		
		
		TitleAnimation();
		
		//デバッグ等で回遊していたらメニューに固定
		PlayerPrefs.SetInt("DEFINE_BATTLE",0);
		
		
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING",0);




		SettingsSchoolSeries();



		miniGameIcon.gameObject.SetActive(MiniGameCheckTime());

		gachaIcon.gameObject.SetActive(GameSaveData.GetHavePoint() >= 500);

		init = true;
	}
	
	
	
	



	private bool MiniGameCheckTime()
	{
		TimeSpan span = DateTime.Now - MiniGameGetSaveTime();

		if(span.TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN)
		{
			return true;
		}
		return false;	
	}
	
	
	
	


	private DateTime MiniGameGetSaveTime()
	{
		var base_time = new DateTime(2000, 1, 1, 16, 32, 00, DateTimeKind.Local).ToBinary().ToString();
		return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, base_time )));
	}
	
	
	
	
	

	
	private void SettingsSchoolSeries()
	{
		iTween.Stop(this.schoolSeriesBtn);
		this.schoolSeriesBtn.transform.SetLocalEulerAnglesZ( 0);
		
		iTween.ShakeRotation(
			this.schoolSeriesBtn ,
			iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL , true,
			iTween.PARAM_LIST.Z , 5f,
			iTween.PARAM_LIST.TIME , 1f, 
			iTween.PARAM_LIST.DELAY , 3f,
			iTween.PARAM_LIST.LOOP_TYPE , iTween.LoopType.loop,
			iTween.PARAM_LIST.CALL_END_METHOD , "SchoolSeriesBtnShakeEnd",
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET , this.gameObject
			)
		);
		
		this.schoolSeriesCheck.gameObject.SetActive( PlayerPrefs.GetInt( this.SCHOOL_SERIES_CHECK_CNT , 0 )==0 );
		PlayerPrefs.SetInt( this.SCHOOL_SERIES_CHECK_CNT ,  (PlayerPrefs.GetInt( this.SCHOOL_SERIES_CHECK_CNT , 0)+1)%5);
		if(this.schoolSeriesCheck.gameObject.activeSelf)
		{
			iTween.Stop(this.schoolSeriesCheck.gameObject);
			this.schoolSeriesCheck.transform.SetLocalScale(0, 0);
			this.schoolSeriesCheck.ColorA = 1;
			iTween.ScaleTo(
				this.schoolSeriesCheck.gameObject ,
				iTween.Hash(
					iTween.PARAM_LIST.IS_LOCAL , true,
					iTween.PARAM_LIST.X , 1f,
					iTween.PARAM_LIST.Y , 1f,
					iTween.PARAM_LIST.TIME , 1f,
					iTween.PARAM_LIST.DELAY , 0f
				)
			);
			StartCoroutine( _LinesObjScaling(1.25f) );
		}
	}
		
		
		
		
		
		
		
		
	private void ShowEraserPartyCollaboDialog()
	{
	
	}
	
	
		
		
	
	

	private void Show2018NewYear()
	{

		if(PlayerPrefs.GetInt(PREF_2018_NEW_YEAR, 0) == 0 )
		{
			
			GameSaveData.AddHavePoint(3000,true);
			
			PlayerPrefs.Save();
			
			GameObject gacha = (GameObject)Instantiate ( Resources.Load("2018NewYearDialog") , transform.position , Quaternion.identity , transform);
			gacha.transform.SetLocalPositionZ(100);
			
			PlayerPrefs.SetInt(PREF_2018_NEW_YEAR,1);
		}

	}


	private void ShowKoshienTournament()
	{
		if(PlayerPrefs.GetInt(PREF_KOSHIEN_TOURNAMENT, 0) == 0 )
		{
			
			GameSaveData.AddHavePoint(1000,true);
			
			PlayerPrefs.Save();
			
			GameObject gacha = (GameObject)Instantiate ( Resources.Load("KoshienTournamentDialog") , transform.position , Quaternion.identity ,transform);
			gacha.transform.SetLocalPositionZ(100);
			
			PlayerPrefs.SetInt(PREF_KOSHIEN_TOURNAMENT,1);
		}
	}



	
	private void SchoolSeriesBtnShakeEnd()
	{
		this.schoolSeriesBtn.transform.SetLocalEulerAnglesZ( 0 );
	}
	
	
		
	private IEnumerator _LinesObjScaling(float _delay)
	{
		yield return new WaitForSeconds( _delay );
		iTween.ScaleTo(
			this.schoolSeriesCheck.gameObject ,
			iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL , true,
				iTween.PARAM_LIST.X , 1.1f,
				iTween.PARAM_LIST.Y , 1.1f,
				iTween.PARAM_LIST.TIME , 1f,
				iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeInOutSine ,
				iTween.PARAM_LIST.LOOP_TYPE , iTween.LoopType.pingPong
			)
		);
	}
	
	
	
		
		
		
		
	private void TitleAnimation()
	{
		this.Invoke( new System.Action(AnimationChara).Method.Name , 0.0f );
			
					
		PlayBtnAnim();
	}
		
		
		
		
		
		
		
		
	
		
	private void PlayBtnAnim()
	{
		float[] delay = new float[animBtn.Length];	

		for(int i =0;i<delay.Length;i++)
		{
			delay[i] = 0.4f+i*0.1f;
		}
			
		for(int i=0;i<animBtn.Length;i++)
		{
			iTween.Stop( animBtn[i] );
			animBtn[i].transform.SetLocalScale(0.0f,0.0f );
			iTween.ScaleTo(
				animBtn[i],
				 iTween.Hash(
					"x" , 1.0f ,
					"y" , 1.0f ,
					"delay" , delay[i] ,
					"time" , 0.5f ,
					"easetype" , iTween.EaseType.easeOutBack 
				)
			);
		}
	}
		
		
		
		
		
		




	private void AnimationChara()
	{
			SingletonCustom<CharacterManager>.Instance.SetRandomChara();
			
			int no = UnityEngine.Random.Range(0,2);
			
			SingletonCustom<CharacterManager>.Instance.Show(no, this.charaAnchor.position ,CharacterManager.FaceType.SP_1,1 ,true ,0.4f, 0);
			SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();
			
		
			StartCoroutine (_PlayTitleCall (no , 0.25f));
	
	}


		
	public IEnumerator _PlayTitleCall(int _no ,float _delay)
	{

		do{
			yield return null;
		} while( !isfinishLoginBonusDialog);

		do{
			yield return null;
		} while( SingletonCustom<Scene_Help>.Instance.IsOpen());
		
			yield return new WaitForSeconds( _delay ); 
		
			if(_no == 0){
				
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL);
				
			}
			else{
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL);
				

			}

			yield return new WaitForSeconds( 2.5f); 
			
			SingletonCustom<CharacterManager>.Instance.Show(_no, this.charaAnchor.position ,CharacterManager.FaceType.NORMAL,1 ,false ,0.5f, 0);
			SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();

			
	}


	
	
	#endregion
	
	//--------------------------------------------------
	
	#region ボタン

	public void ClickSoundBtn()
	{
		if(!IsActive()) return;
		this.soundManager.ClickConfigBtn();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	

	public void ClickHelpBtn()
	{
		if(!IsActive()) return;

		SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.ALL);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
		
	

	
	//学校シリーズボタンタッチでプロモーションページを開く
	public void ClickSchoolSeriesBtn()
	{
		if(!IsActive()) return;
		
		Application.OpenURL("http://promo.example/Promotional/promo_android");
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
		

	//--------
	
	public void ClickSingleBtn()
	{
		if(!IsActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
			return;
		}

		GameSaveData.SetIsVsCpu(true);	// CPUと対戦するかどうか
		GameSaveData.SetCpuStrength (GameDataParams.AiStrength.COMMON);	//CPUの強さ

		GameSaveData.SetCpuTacticsType (GameDataParams.AiTacticsType.BALANCE);	// CPUの戦法タイプ

		GameSaveData.SetSelectMainGameMode (GameSaveData.MainGameMode.SINGLE);	// メインゲームモードの選択


			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.INNING_SELECT, LoadingManager.FADE_TYPE.OUT);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	public void ClickEventBtn()
	{
		if(!IsActive()) 
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
		
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);

		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	
	
	public void ClickSchoolEditBtn()
	{
		if(!IsActive()){
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
		GameSaveData.SetSelectMainGameMode (GameSaveData.MainGameMode.SCHOOL_EDIT);	// メインゲームモードの選択
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

	}
	
	
	public void ClickMultiBtn()
	{
		if(!IsActive()){ 
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
		
		GameSaveData.SetIsVsCpu(false);	// CPUとは対戦しない
		GameSaveData.SetSelectMainGameMode (GameSaveData.MainGameMode.MULTI);	// メインゲームモードの選択

			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.INNING_SELECT, LoadingManager.FADE_TYPE.OUT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
		
	
		
	
		
	
	public void ClickRankingBtn()
	{
		if(!IsActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
				
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING",1);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE,LoadingManager.FADE_TYPE.OUT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
		
		
		
		
		
	
	
	
		
		
	public void ClickGachaBtn()
	{
		if(!IsActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
				
		
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA,LoadingManager.FADE_TYPE.OUT);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		
	}
		
			
	
	public void ClickPleasureBtn()
	{
		if(!IsActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetSelectMainGameMode (GameSaveData.MainGameMode.MINI_GAME);	// メインゲームモードの選択
		
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME,LoadingManager.FADE_TYPE.OUT);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		
	}
		
		
	
			
		
		
		
	//デバッグ用
	public void ClickDebugTutorial()
	{
		
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL,LoadingManager.FADE_TYPE.OUT);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}	
	
	
	

	
		

	
	//--------
	#endregion


	private void ShowAd()
	{
		//フルスクリーン表示
		AdManager.Instance.ShowFullScreen(0);


		

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM ,true);
	}

	void UpdateRecommendAppIcon(){

		//アプリアイコン

		if (showRecommendAppNo < 0) {
			showRecommendAppNo = UnityEngine.Random.Range (0, 9);
		}

		switch (showRecommendAppNo) {
		case 0:
			recommendAppIcon.TextureName = "btn_eraserparty";
			break;
		case 1: 
			recommendAppIcon.TextureName = "btn_golfOnDesk";
			break;
		case 2:
			recommendAppIcon.TextureName = "btn_rulerBattle";
			break;
		case 3:
			recommendAppIcon.TextureName = "btn_dropEraser";
			break;
		case 4:
			recommendAppIcon.TextureName = "btn_tableTennisOnDesk";
			break;
		case 5:
			recommendAppIcon.TextureName = "btn_soccerOnDesk";
			break;
		case 6:
			recommendAppIcon.TextureName = "btn_bowlingOnDesk";
			break;
		case 7:
			recommendAppIcon.TextureName = "btn_shogiOnDesk";
			break;
		case 8:
			recommendAppIcon.TextureName = "btn_NewWorldSpin";
			break;
		case 9:
			recommendAppIcon.TextureName = "btn_BasketballOnDesk";
			break;
		case 10:
			recommendAppIcon.TextureName = "btn_dropEraserBattle";
			break;
		default:
			recommendAppIcon.TextureName = "btn_dropEraser";
			break;
		}

		//紹介文
		if (showRecommendTextNo < 0) {
			showRecommendTextNo = UnityEngine.Random.Range (0, 3);
		}

		switch (showRecommendTextNo) {
		case 0:
			recommendAppText.TextureName = "text_recommend_0";
			break;
		case 1:
			recommendAppText.TextureName = "text_recommend_1";
			break;
		case 2:
			recommendAppText.TextureName = "text_recommend_2";
			break;
		default:
			recommendAppText.TextureName = "text_recommend_0";
			break;
		}	
	}

	//レコメンドアプリボタンをタップした時の処理
	public void ClickRecommendAppButton(){

		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		string appPageUrl = null;

		//AdManager クラスで定義した urlを取得
		switch (showRecommendAppNo) {
		case 0:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [1];
			break;
		case 1: 
			appPageUrl = "market://details?id=jp.co.dravito.lormerio.golfondesk&hl=jp";
			break;
		case 2:
			appPageUrl = "market://details?id=jp.co.dravito.lormerio.rulerbattle&hl=jp";
			break;
		case 3:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [0];
			break;
		case 4:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [2];
			break;
		case 5:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [3];
			break;
		case 6:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [4];
			break;
		case 7:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [6];
			break;
		case 8:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [8];
			break;
		case 9:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [10];
			break;
		case 10:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [11];
			break;
		default:
			appPageUrl = AdManager.IM_NATIVE_HOUSE_AD_URL [0];
			break;
		}	

		Application.OpenURL(appPageUrl);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

	}


}
