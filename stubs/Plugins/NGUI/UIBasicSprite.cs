// Replaces NGUI's UIBasicSprite: the base of sprite widgets.
public abstract class UIBasicSprite : UIWidget
{
}
