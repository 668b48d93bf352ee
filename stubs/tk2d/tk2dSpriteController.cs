// Stand-in for the sprite/button controllers on top of 2D Toolkit sprites (Unity can't run here): sprite by texture name, alpha.
using UnityEngine;

public class tk2dSpriteController : tk2dSprite
{
	public string TextureName { set { SetSprite(value); } }

	public float ColorA
	{
		set { Color c = color; c.a = value; color = c; }
	}
}

public class tk2dButtonController : tk2dSpriteController
{
}
