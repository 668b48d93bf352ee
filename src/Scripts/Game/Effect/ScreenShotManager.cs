/*
 * Captures a rectangle of the screen once the current frame has finished rendering, saves it as a
 * JPEG named after _name in the persistent data folder, and calls _beforeAfter around the capture
 * and _callBack with the saved path.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>	スクリーンショット管理クラス.	</summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	/// <summary>	保存形式.	</summary>
	public enum IMAGE_FORMAT_TYPE
	{
		JPEG,
	}

	/// <summary>
	/// 指定範囲をフレーム終了時に撮影して保存する.
	/// </summary>
	/// <param name="_beforeAfter">撮影前(true)と撮影後(false)に呼ばれる</param>
	/// <param name="_callBack">保存後に保存先パスを渡して呼ばれる(null可)</param>
	public void ScreenShot(Action<bool> _beforeAfter, Action<string> _callBack, int _x, int _y, int _width, int _height, string _name, IMAGE_FORMAT_TYPE _format)
	{
		StartCoroutine(_ScreenShot(_beforeAfter, _callBack, _x, _y, _width, _height, _name));
	}

	private IEnumerator _ScreenShot(Action<bool> _beforeAfter, Action<string> _callBack, int _x, int _y, int _width, int _height, string _name)
	{
		if (_beforeAfter != null) _beforeAfter(true);
		// Waiting for frame end lets ReadPixels copy the fully rendered image, including whatever
		// the true call changed.
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D(_width, _height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(_x, _y, _width, _height), 0, 0);
		tex.Apply();
		// A file with the same name is overwritten.
		string path = Path.Combine(Application.persistentDataPath, _name + ".jpg");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(path, tex.EncodeToJPG());
		Destroy(tex);
		Debug.Log("スクリーンショット保存 : " + path);

		if (_beforeAfter != null) _beforeAfter(false);
		if (_callBack != null) _callBack(path);
	}
}
