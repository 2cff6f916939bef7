using UnityEngine;

/// <summary>
/// Depth sorting for the lanes: while enabled the object's z follows its y, so whatever stands
/// lower on the screen is drawn in front.
/// </summary>
public class AdjustZPositionBasedOnYPosition : MonoBehaviour
{
	private Transform myTransform;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// The z an object standing at y gets: lower means closer to the camera.
	/// </summary>
	public float CalculateZForPoint(float y)
	{
		return y;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		Vector3 position = myTransform.position;
		position.z = CalculateZForPoint(position.y);
		myTransform.position = position;
	}
}
