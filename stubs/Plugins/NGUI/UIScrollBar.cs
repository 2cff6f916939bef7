// Replaces NGUI's UIScrollBar: a slider giving a scroll view's position (0 top, 1 bottom).
public class UIScrollBar : UISlider
{
}
