// Replaces 2D Toolkit's tk2dTextMesh: a text with a colour and a scale. Commit builds the mesh in
// 2D Toolkit; nothing is drawn here, so the values hold as soon as they are set.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] protected string _text = "";
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected Vector3 _scale = Vector3.one;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public void Commit()
	{
	}
}
