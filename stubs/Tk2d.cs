// Stands in for 2D Toolkit (a renderer): text meshes, sprites and the camera keep their values; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void Commit()
	{
		// no mesh is built here: the text is read as it is set
	}

	// Each character is taken as half a unit wide, starting at the mesh's left edge at 0.
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		return new Bounds(new Vector3(str.Length * 0.25f, 0f, 0f), new Vector3(str.Length * 0.5f, 1f, 0f));
	}
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	// A blank placeholder sprite is one unit square, centred on its origin.
	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(Vector3.zero, Vector3.one);
	}
}

public class tk2dCamera : MonoBehaviour
{
}
