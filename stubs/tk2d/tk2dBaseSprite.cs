// Stand-in for 2D Toolkit's sprites tk2dBaseSprite/tk2dSprite/tk2dSlicedSprite (Unity can't run here): colour, scale, sprite name; Build() puts them into the drawn state.
using UnityEngine;

/// <summary>スプライト定義(名前のみ)</summary>
public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] string spriteName = "";

	/// <summary>最後のBuild()で描画状態に入った色と拡縮</summary>
	public Color BuiltColor { get; private set; }
	public Vector3 BuiltScale { get; private set; }

	public Color color { get { return _color; } set { _color = value; Build(); } }
	public Vector3 scale { get { return _scale; } }
	/// <summary>
	/// Each read builds a new definition holding only the stored name, unlike 2D Toolkit, which
	/// returns the sprite collection's existing definition.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	protected void Awake()
	{
		Build();
	}

	public void SetSprite(string _name)
	{
		spriteName = _name;
		Build();
	}

	public void Build()
	{
		BuiltColor = _color;
		BuiltScale = _scale;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions;

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; Build(); } }
}
