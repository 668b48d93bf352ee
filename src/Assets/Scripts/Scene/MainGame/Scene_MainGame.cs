/*
 * Starts the match by calling MainGameManager.Init when this scene starts.
 */
using UnityEngine;

/// <summary>
/// 試合シーンの開始
/// </summary>
public class Scene_MainGame : MonoBehaviour
{
	void Start()
	{
		SingletonCustom<MainGameManager>.Instance.Init();
	}
}
