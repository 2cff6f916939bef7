// Replaces NGUI's UIGrid: lays its active children out in cells (cellWidth x cellHeight) from the
// top left, in hierarchy order, maxPerLine to a line (0: one line), when it starts.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		Transform myTransform = transform;
		int x = 0;
		int y = 0;
		for (int i = 0; i < myTransform.childCount; i++)
		{
			Transform child = myTransform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
