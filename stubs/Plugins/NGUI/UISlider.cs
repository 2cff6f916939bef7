// Replaces NGUI's UISlider: a progress bar the user drags (the host sets value).
public class UISlider : UIProgressBar
{
}
