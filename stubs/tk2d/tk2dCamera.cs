// Stand-in for 2D Toolkit's tk2dCamera (Unity can't run here): the native (design) resolution height.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionHeight = 640;
}
