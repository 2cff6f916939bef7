// Replaces NGUI's UIScrollView: a scrolled panel and the scroll bar that shows its position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
}
