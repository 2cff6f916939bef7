using UnityEngine;

/// <summary>
/// The points bonus of a finished multiplier (child "text"): set its text, then enable it; it
/// scales up from nothing at scaleSpeed a second, fades out at fadeSpeed a second and disables
/// itself.
/// </summary>
public class MultiplierBonusPointsScaleAndFadeBehavior : MonoBehaviour
{
	public float scaleSpeed;
	public float fadeSpeed;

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
		text.scale = Vector3.zero;
		text.color = baseColor;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		text.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
	}

	public void setText(int points)
	{
		text.text = "+" + NumberFormatTool.FormattedNumber(points);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (text.scale.x < fullScale.x)
		{
			text.scale = Vector3.MoveTowards(text.scale, fullScale, scaleSpeed * Time.deltaTime);
		}
		else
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
