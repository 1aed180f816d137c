using UnityEngine;

namespace PriveLio
{
	public class TextScaleExt
	{
		// A text longer than maxLength characters is shrunk to the width of maxLength; a shorter one keeps full size.
		public static void SetTextScale(tk2dTextMesh text, int maxLength)
		{
			float scale = text.text.Length > maxLength ? (float)maxLength / text.text.Length : 1f;
			text.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
