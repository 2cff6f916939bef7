/*
 * Copies the slider's value into the game time scale, clamped so it never drops below 0.01.
 */
using UnityEngine;

public class SlowDownSliderBehavior : MonoBehaviour
{
    private UISlider slider;

    private void Awake()
    {
        slider = GetComponent<UISlider>();
    }

    public void UpdateValue()
    {
        GameManager.instance.gameTimeScale = Mathf.Max(0.01f, slider.value);
    }
}
