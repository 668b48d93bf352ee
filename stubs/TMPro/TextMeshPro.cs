// Stand-in for TextMesh Pro's TMP_Text/TextMeshPro (Unity can't run here): text; preferredWidth measured plainly (full-width 1 em, half-width 0.5 em per character × the default font size 36).
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		const float fontSize = 36f;

		/// Width of the longest line.
		public float preferredWidth
		{
			get
			{
				float max = 0f;
				foreach (string line in (text ?? "").Split('\n'))
				{
					float w = 0f;
					foreach (char c in line) w += c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC) ? 0.5f : 1f;
					if (w > max) max = w;
				}
				return max * fontSize;
			}
		}
	}

	public class TextMeshPro : TMP_Text { }
}
