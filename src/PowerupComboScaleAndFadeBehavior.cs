using UnityEngine;

/// <summary>
/// The "x{n}" powerup combo over the player (child "text"). Enabling it shows the current combo and
/// scales the text up from nothing at scaleSpeed a second; it then holds until isReadyToFade is
/// set, fades out at fadeSpeed a second and disables itself.
/// </summary>
public class PowerupComboScaleAndFadeBehavior : MonoBehaviour
{
	public float scaleSpeed;
	public float fadeSpeed;

	[HideInInspector]
	public bool isReadyToFade;

	private tk2dTextMesh text;
	private Vector3 fullScale;
	private Color baseColor;

	private void Awake()
	{
		text = transform.FindChild("text").GetComponent<tk2dTextMesh>();
		fullScale = text.scale;
		baseColor = text.color;
	}

	private void OnEnable()
	{
		isReadyToFade = false;
		text.text = "x" + PowerupComboManager.instance.currentCombo;
		text.scale = Vector3.zero;
		text.color = baseColor;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		text.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
	}

	/// <summary>
	/// Tints the text red: the combo was broken by a hit.
	/// </summary>
	public void SetTextRed()
	{
		text.color = new Color(1f, 0f, 0f, text.color.a);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (text.scale.x < fullScale.x)
		{
			text.scale = Vector3.MoveTowards(text.scale, fullScale, scaleSpeed * Time.deltaTime);
		}
		else if (isReadyToFade)
		{
			Color color = text.color;
			color.a -= fadeSpeed * Time.deltaTime;
			text.color = color;
			if (color.a <= 0f)
			{
				enabled = false;
			}
		}
	}
}
