/*
 * Takes a cropped JPEG capture of the screen when K is pressed, handing ScreenShotManager a
 * callback that hides the listed objects when called with true and shows them again when called
 * with false.
 */
using UnityEngine;

public class ThumbnailScreenShot : MonoBehaviour 
{
	[SerializeField, Header("スクショ時に非表示にするオブジェクト")]
	private GameObject[] hideObj = null;

	//保存するファイル名
	private string texName = "img_TTOD";

	void OnEnable()
	{
	}

	// 更新
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.K))
		{
		// The crop is 95% of each dimension: on 1920x1080 this passes x 48, y 54, width 1824,
		// height 1026, so x centres the crop horizontally while y is the full 5% margin.
		SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter,
		                                                        null,
		                                                        (int)((Screen.width - (Screen.width * 0.95f)) * 0.5f),
		                                                        (int)(Screen.height - (Screen.height * 0.95f)),
		                                                        (int)(Screen.width * 0.95f), 
		                                                        (int)(Screen.height * 0.95f),
		                                                        texName,
		                                                        ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);
		}
	}

	private void ScreenShotBeforeAfter(bool _before) {
		if (_before) {
			
			Debug.Log("撮影前");
			for (int i=0; i < hideObj.Length; ++i) {
				if (hideObj[i] != null) {
					hideObj[i].SetActive(false);
				}
			}
		}
		else {
			
			Debug.Log("撮影後");
			for (int i = 0; i < hideObj.Length; ++i) {
				if (hideObj[i] != null) {
					hideObj[i].SetActive(true);
				}
			}
		}
	}
}
