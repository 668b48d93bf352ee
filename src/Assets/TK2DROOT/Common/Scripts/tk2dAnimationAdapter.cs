using UnityEngine;

// Handles events from tk2dSpriteAnimations for sprites or text
// When a change is detected, it will apply the change to the sprite/textmesh
// This is applied the NEXT frame, so the visible state on the inspector might
// not be up-to-date
// Will not work in standalone with recorded animation clip
[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour 
{
	tk2dBaseSprite sprite;
	tk2dTextMesh textMesh;
	
	Color color = Color.white;
	Vector3 scale = Vector3.one;

	public Color textColor = Color.white;
	public Vector3 textScale = Vector3.one;

	void Start() 
	{
		sprite = GetComponent<tk2dBaseSprite>();
		textMesh = GetComponent<tk2dTextMesh>();
		
		if (sprite != null)
		{
			color = sprite.color;
			scale = sprite.scale;
		}
		
		if (textMesh != null)
		{
			textColor = textMesh.color;
			textScale = textMesh.scale;
		}
	}
	
	void LateUpdate() 
	{
		// Simplified the dual update mechanisms here, user edits to inspector will be applied no matter what.
		// This is relatively low cost, but can be costly when updating textmeshes while changing text content very often.
		DoUpdate();
	}
	
	void DoUpdate()
	{
		if (sprite != null)
		{
			// The cache follows the sprite: when its color or scale changes, the new values are
			// copied here and Build runs once, then is skipped until they change again.
			bool fieldsChanged = sprite.color != color || sprite.scale != scale;
			if (fieldsChanged)
			{
				color = sprite.color;
				scale = sprite.scale;
				sprite.Build();
			}
		}
		
		if (textMesh != null)
		{
			// For text the direction is reversed: the public fields are the source and are written
			// into the mesh, then committed, whenever the two differ.
			bool fieldsChanged = textMesh.color != textColor || textMesh.scale != textScale;
			if (fieldsChanged)
			{
				textMesh.color = textColor;
				textMesh.scale = textScale;
				textMesh.Commit();
			}
		}
	}
}
