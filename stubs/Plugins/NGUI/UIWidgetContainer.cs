// Replaces NGUI's UIWidgetContainer: the base of buttons, toggles, bars and grids.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
