/*
 * Stuns a ground obstacle by enabling the StunnedBehavior on the touching hit box's own object.
 */
using UnityEngine;

public class PuddleCollisionBehavior : MonoBehaviour
{
	void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			trig.GetComponent<StunnedBehavior>().enabled = true;
		}
	}
}
