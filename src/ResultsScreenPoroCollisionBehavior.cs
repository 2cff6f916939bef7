/*
 * Chains the results screen tweens as the poro passes the score unit and then the gold unit. The
 * first score unit touch drops the poro 75 units and starts the gold unit's position and rotation
 * tweens. The first gold unit touch drops it another 75, makes that the tween's to point, doubles
 * the duration, adds a 0.35 delay and plays the tween in reverse. The flags reset only in Awake,
 * so each step happens once per object.
 */
using UnityEngine;

public class ResultsScreenPoroCollisionBehavior : MonoBehaviour
{
	public bool hasHitScore;
	public bool hasHitGold;
	
	private TweenPosition poroTween;
	
	void Awake()
	{
		hasHitScore = false;
		hasHitGold = false;
		
		poroTween = GetComponent<TweenPosition>();
	}
	
	void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("score unit") && hasHitScore == false)
		{
			hasHitScore = true;
			
			// Update position - sets up for next tween
			Vector3 pos = transform.localPosition;
			pos.y -= 75f;
			transform.localPosition = pos;
			
			GameObject goldUnit = transform.parent.FindChild("gold unit").gameObject;
			goldUnit.GetComponent<TweenPosition>().PlayForward();
			goldUnit.GetComponent<TweenRotation>().PlayForward();
		}
		else if (trig.name.Contains("gold unit") && hasHitGold == false)
		{
			hasHitGold = true;
			
			// Update position - sets up for next tween
			Vector3 pos = transform.localPosition;
			pos.y -= 75f;
			transform.localPosition = pos;
			
			// Update the tween
			poroTween.to = pos;
			poroTween.duration *= 2.0f;
			poroTween.delay = 0.35f;
			
			poroTween.PlayReverse();
		}
	}
}
