/*
 * Lets a results-screen poro tumble freely while falling, then locks its rotation on the first
 * contact with a collider whose name contains ground.
 */
using UnityEngine;

public class ResultsScreenPoroFreezeRotationBehavior : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
	
	private void Awake()
	{
        myRigidBody = GetComponent<Rigidbody2D>();
        myRigidBody.fixedAngle = false;
	}

    private void OnCollisionEnter2D(Collision2D trig)
    {
        if (trig.collider.name.Contains("ground"))
        {
            myRigidBody.fixedAngle = true;
        }
    }
}
