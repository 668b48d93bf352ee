/*
 * Shows one text effect prefab at a time, either at once or after a delay. ShowTextEffect removes
 * the current effect, records the type, and either creates the new one now or leaves Update to
 * count the delay down. HideTextEffect also cancels a pending effect. Only PLAY BALL removes
 * itself, after 2 seconds; the others stay until the next Show or Hide.
 */
using UnityEngine;

/// <summary>
/// 試合中の文字演出(PLAY BALL、STRIKE、HOMERUN など)
/// </summary>
public class MainTextUI : SingletonCustom<MainTextUI> {

	/// <summary>
	/// 文字演出のタイプ
	/// </summary>
	public enum TextType : int {
		/// <summary>
		/// Each value is an index into textEffectPrefab, so the prefab list must follow this order.
		/// </summary>
		PLAY_BALL = 0,
		BALL = 1,
		STRIKE = 2,
		HOMERUN = 3,
		ONE_BASE_HIT = 4,
		TWO_BASE_HIT = 5,
		THREE_BASE_HIT = 6,
		FOUR_BALL = 7,
		OUT = 8,
		BATTER_OUT = 9,
		DOUBLE_PLAY = 10,
		CHANGE = 11,
		GAME_SET = 12,
	}

	[SerializeField, Header("文字演出のプレハブ(TextType順)")]
	private GameObject[] textEffectPrefab = null;
	[SerializeField, Header("文字演出の親")]
	private Transform textEffectAnchor = null;

	private const float PLAY_BALL_SHOW_TIME = 2f;	// PLAY BALLは自分で消える

	private TextType textType = TextType.PLAY_BALL;	// 最後に出した文字演出
	private GameObject textEffectObj = null;		// 表示中の文字演出
	private bool isWaitShow = false;				// 表示待ちか
	private float waitShowTime = 0f;				// 表示までの残り時間

	private void Update() {
		if(!isWaitShow) {
			return;
		}
		// Counts scaled frame time, so the delay stretches or stops along with Time.timeScale.
		waitShowTime -= Time.deltaTime;
		if(waitShowTime <= 0f) {
			CreateTextEffect();
		}
	}

	/// <summary>
	/// 文字演出を出す
	/// </summary>
	/// <param name="_type">文字演出のタイプ</param>
	/// <param name="_delay">表示までの遅延時間</param>
	public void ShowTextEffect(TextType _type, float _delay = 0f) {
		HideTextEffect();
		textType = _type;
		isWaitShow = true;
		waitShowTime = _delay;
		// A delay of zero or less creates the effect during this call, and CreateTextEffect then
		// clears the waiting flag set just above.
		if(_delay <= 0f) {
			CreateTextEffect();
		}
	}

	/// <summary>
	/// 文字演出を消す(表示待ちも取り消す)
	/// </summary>
	public void HideTextEffect() {
		isWaitShow = false;
		if(textEffectObj != null) {
			Destroy(textEffectObj);
			textEffectObj = null;
		}
	}

	/// <summary>
	/// 最後に出した文字演出のタイプを返す(消した後も同じ)
	/// </summary>
	/// <returns>文字演出のタイプ</returns>
	public TextType GetTextType() {
		return textType;
	}

	/// <summary>
	/// 文字演出を生成する
	/// </summary>
	private void CreateTextEffect() {
		isWaitShow = false;
		textEffectObj = Instantiate(textEffectPrefab[(int)textType], textEffectAnchor);
		if(textType == TextType.PLAY_BALL) {
			Destroy(textEffectObj, PLAY_BALL_SHOW_TIME);
		}
	}
}
