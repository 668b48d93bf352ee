// Stand-in for 2D Toolkit's tk2dTextMesh (Unity can't run here): colour and scale reach the drawn text on Commit().
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>最後のCommit()で描画状態に入った色と拡縮</summary>
	public Color CommittedColor { get; private set; }
	public Vector3 CommittedScale { get; private set; }

	protected void Awake()
	{
		Commit();
	}

	public void Commit()
	{
		CommittedColor = color;
		CommittedScale = scale;
	}
}
