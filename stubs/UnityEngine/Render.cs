// Stand-in for Unity's UnityEngine rendering types (Renderer, MeshRenderer, Material, Shader, Camera, ParticleSystem, Sprite, Canvas; Unity can't run here): the state the game sets, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public sealed class Shader : Object
	{
		/// No shader library here: every name is found.
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(Shader shader) { }
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	public enum RenderMode { ScreenSpaceOverlay }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public bool pixelPerfect { get; set; }
	}
}
