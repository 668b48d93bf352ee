// Stand-in for Unity's UnityEngine.UI (Graphic, MaskableGraphic, Image, RawImage, Text, Button, CanvasScaler; Unity can't run here): the state the game sets, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		static Material defaultMaterial;
		Material _material;
		public Color color { get; set; } = Color.white;
		/// The material set, else the shared default UI material.
		public Material material
		{
			get => _material ?? (defaultMaterial ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
			set => _material = value;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Filled }
		public enum FillMethod { Radial360 }
		float _fillAmount = 1f;
		public Sprite sprite { get; set; }
		/// <summary>
		/// Defaults to Filled, the enum's only value, whereas a new Unity Image is Simple.
		/// </summary>
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
		public bool preserveAspect { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : MonoBehaviour
	{
		public enum ScaleMode { ScaleWithScreenSize }
		public enum ScreenMatchMode { Shrink }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100f;
	}
}
