/*
 * Builds, at Awake, a top-most overlay canvas holding one full-screen filled image with a randomly
 * chosen transition material, then animates that image in coroutines. FadeIn raises the image
 * alpha and the material's _TransValue from 0 to 1 while touchObj blocks input; FadeOut shrinks
 * the radial fill from 1 to 0 and then resets _TransValue. Both coroutines step on unscaled time,
 * so they keep running while Time.timeScale is 0, and both leave touchObj inactive at the end. The
 * texture and sprite made in Awake are destroyed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransFade : MonoBehaviour
{
	//FadeのCanvas関係.
	[SerializeField, Header("タッチ判定用オブジェクト")]
	private GameObject touchObj = null;

	[SerializeField, Header("フェードカラー設定")]
	private Color transitionColor = Color.black;

	[SerializeField, Header("フェード時演出用マテリアル")]
	private Material[] matTransition = null;

    private RectTransform transImageRectTransfrm = null;
    private GameObject transImageObj = null;
    private Texture2D transTexture = null;
    private Sprite transSprite = null;
    private Image transImage = null;

    private CanvasScaler fadeCancasScaler = null;
    private Canvas fadeCanvas = null;

	/// <summary>
	/// 再起動後のフェードイン.
	/// </summary>
	/// <param name="_time"></param>
	public void FadeIn(float _time)
	{
		StartCoroutine(_TransFadeIn(_time));
	}

	private IEnumerator _TransFadeIn(float _trans_time)
	{
		float timeCnt = 0f;
		float lerp = 0f;
		//フェード中は操作できないようにする.
		touchObj.SetActive(true);
		transImage.material.SetFloat("_TransValue", lerp);
		transImage.fillAmount = 1f;

		// lerp is computed before timeCnt advances, so the loop can end just short of 1; the value
		// is forced to 1 after the loop.
		while (timeCnt <= _trans_time)
		{
			lerp = Mathf.Clamp(timeCnt / _trans_time, 0f, 1f);
			transImage.color = new Color(transitionColor.r, transitionColor.g, transitionColor.b, lerp);
			timeCnt += Time.unscaledDeltaTime;
			transImage.material.SetFloat("_TransValue", lerp);
			yield return new WaitForEndOfFrame();
		}
		transImage.material.SetFloat("_TransValue", 1.0f);
		//操作できるようにする.
		touchObj.SetActive(false);
	}

	/// <summary>
	/// 再起動前のフェードアウト.
	/// </summary>
	/// <param name="_time"></param>
	public void FadeOut(float _time)
	{
		StartCoroutine(_TransFadeOut(_time));
	}

	private IEnumerator _TransFadeOut(float _trans_time)
	{
		float timeCnt = 0f;
		float lerp = 1f;
		transImage.fillAmount = 1f;

		while (timeCnt <= _trans_time)
		{
			// lerp is the remaining fraction: with _trans_time 0.5, timeCnt 0.2 gives a fill of
			// 0.6.
			lerp = 1f - Mathf.Clamp(timeCnt / _trans_time, 0f, 1f);
			timeCnt += Time.unscaledDeltaTime;
			transImage.fillAmount = lerp;
			yield return new WaitForEndOfFrame();
		}
		transImage.fillAmount  = 0f;
		transImage.material.SetFloat("_TransValue", 0f);
		//操作できるようにする.
		touchObj.SetActive(false);
	}

    /// <summary>
    /// 暗転演出用作成.
    /// </summary>
    private void Awake()
    {

		if ( gameObject.GetComponent<Canvas>() != null  )
        {
            fadeCanvas = gameObject.GetComponent<Canvas>();
        }
        else
        {
            fadeCanvas = gameObject.AddComponent<Canvas>();
        }

        fadeCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // A sorting order of 999 puts this canvas above overlay canvases with lower orders.
        fadeCanvas.sortingOrder = 999;
        fadeCanvas.pixelPerfect = false;

        if (gameObject.GetComponent<CanvasScaler>() != null)
        {
            fadeCancasScaler = gameObject.GetComponent<CanvasScaler>();
        }
        else
        {
            fadeCancasScaler = gameObject.AddComponent<CanvasScaler>();
        }

        fadeCancasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // The reference resolution equals the screen size read here, so the scale factor is 1 for
        // that screen.
        fadeCancasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
        fadeCancasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Shrink;
        fadeCancasScaler.referencePixelsPerUnit = 100f;

        transImageObj = new GameObject("Transition Image");
        transImageObj.transform.SetParent(gameObject.transform);
        transImageObj.transform.position = Vector3.zero;
        transImageObj.transform.localPosition = Vector3.zero;
        transImageObj.transform.localScale = Vector3.one;
        transImageObj.transform.rotation = Quaternion.identity;
        transImage = transImageObj.AddComponent<Image>();
        transImage.color = transitionColor;
        transImage.sprite = null;
        // Height over width, never below 1: a 1080x1920 portrait screen gives about 1.78 and
        // enlarges the image by that much, while 1920x1080 gives 0.5625, which is raised to 1.
        float spriteScaleRate = (float)Screen.height / Screen.width;

        if (spriteScaleRate < 1) spriteScaleRate = 1;

        transImageRectTransfrm = transImageObj.GetComponent<RectTransform>();
        // 親に合わせて伸びるような挙動に設定
        transImageRectTransfrm.anchorMin = Vector2.zero;
        transImageRectTransfrm.anchorMax = Vector2.one;
        transImageRectTransfrm.pivot = new Vector2(0.5f, 0.5f);
        transImageRectTransfrm.localPosition = Vector3.zero;
        transImageRectTransfrm.sizeDelta = Vector3.zero;
        transImageRectTransfrm.localScale = new Vector3(spriteScaleRate, spriteScaleRate, 1.0f);         //縦が横より大きくなる場合はその分大きくする.
        
        // 暗転演出作成
        transTexture = new Texture2D(32, 56, TextureFormat.RGB24, false);
        transSprite = Sprite.Create(transTexture, new Rect(0, 0, 32, 56), Vector2.zero);
        transSprite.name = "TranstionName";
        transImage.sprite = transSprite;

        transImage.type = Image.Type.Filled;
        transImage.fillAmount = 1.0f;
        transImage.fillMethod = Image.FillMethod.Radial360;
		
		// Random.Range with int arguments excludes the upper bound, so any index of matTransition
		// can be picked; the array needs at least one entry.
		int  _randType = Random.Range(0, this.matTransition.Length);
		transImage.material = this.matTransition[_randType];
        transImage.preserveAspect = true;
    }

    /// <summary>
    /// 暗転演出用破棄.
    /// </summary>
    private void OnDestroy()
    {
        // The sprite and texture were created in code in Awake, so they are destroyed here along
        // with the component.
        Destroy(transSprite);
        Destroy(transTexture);
    }
}
