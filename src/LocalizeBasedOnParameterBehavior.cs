using UnityEngine;

/// <summary>
/// Chooses the localization key by using parameter as an index into keys. It also runs in edit
/// mode.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class LocalizeBasedOnParameterBehavior : MonoBehaviour
{
	public int parameter;
	public string[] keys;
	
	/// <summary>
	/// Manually change the value of whatever the localization component is attached to.
	/// </summary>

	public string value
	{
		set
		{
			// Null or empty values are ignored, leaving the current text or sprite.
			if (!string.IsNullOrEmpty(value))
			{
				UIWidget w = GetComponent<UIWidget>();
				UILabel lbl = w as UILabel;
				UISprite sp = w as UISprite;

				if (lbl != null)
				{
					// If this is a label used by input, we should localize its default value instead
					UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

					if (input != null && input.label == lbl)
					{
						input.defaultText = value;
					}
					else
					{
						lbl.text = value;
					}
				}
				else if (sp != null)
				{
					UIButton btn = NGUITools.FindInParents<UIButton>(sp.gameObject);
					// The button's normal sprite is updated as well, so returning to the normal
					// state shows the localized sprite.
					if (btn != null && btn.tweenTarget == sp.gameObject) btn.normalSprite = value;

					sp.spriteName = value;
					sp.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Localize the widget on enable.
	/// </summary>
	
	void OnEnable() { OnLocalize(); }
	
	/// <summary>
	/// Force-localize the widget.
	/// </summary>
	
	void OnLocalize()
	{
		// parameter must be a valid index into keys. An empty entry leaves the widget unchanged.
		if( !string.IsNullOrEmpty( keys[ parameter ] ) )
		{
			value = Localization.Get( keys[ parameter ] );
		}
	}
}
