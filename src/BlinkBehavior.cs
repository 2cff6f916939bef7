using UnityEngine;

/// <summary>
/// While enabled, shows and hides this sprite part every timeBetweenBlinks seconds; disabling it
/// leaves the part shown.
/// </summary>
public class BlinkBehavior : MonoBehaviour
{
	public float timeBetweenBlinks;

	private MeshRenderer meshRenderer;
	private float currentTime;

	private void Awake()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		meshRenderer.enabled = true;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeBetweenBlinks)
		{
			currentTime -= timeBetweenBlinks;
			meshRenderer.enabled = !meshRenderer.enabled;
		}
	}
}
