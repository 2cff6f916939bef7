/*
 * Deactivates its own GameObject as soon as the component wakes; no platform check is made.
 */
using UnityEngine;

public class SetInactiveOutsideEditorScript : MonoBehaviour
{	
	void Awake()
	{
		this.gameObject.SetActive(false);
	}
}
