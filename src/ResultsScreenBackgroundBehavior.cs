/*
 * Tints the results background and swaps its two foreground sprites to match the current
 * background area, once each time the component is enabled.
 */
using UnityEngine;

public class ResultsScreenBackgroundBehavior : MonoBehaviour {
    private UISprite background;
    private UISprite foregroundBack;
    private UISprite foregroundFront;

	private void Awake ()
    {
        background = GetComponent<UISprite>();
        foregroundBack = transform.FindChild("foreground back").GetComponent<UISprite>();
        foregroundFront = transform.FindChild("foreground front").GetComponent<UISprite>();
    }
	
	private void OnEnable ()
    {
        // Areas other than SummonersRift and Freljord match no case, so the color and sprites keep
        // whatever values they already had.
        switch (BackgroundManager.instance.currentBackground)
        {
            case Enums.BackgroundAreas.SummonersRift:
                background.color = new Color32(111, 142, 0, 255);
                foregroundBack.spriteName = "gameover-grass-back";
                foregroundFront.spriteName = "gameover-grass-front";
                break;
			case Enums.BackgroundAreas.Freljord:
                background.color = new Color32(40, 106, 128, 255);
                foregroundBack.spriteName = "gameover-grass-back";
                foregroundFront.spriteName = "gameover-grass-front";
                break;
        }

        // Disabling itself makes this a one-shot setup; enabling the component again repeats it
        // against the then-current area.
        enabled = false;
    }
}
