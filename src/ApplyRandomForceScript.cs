/*
 * Gives the rigidbody one random push and one random spin each time the component is enabled, then
 * switches itself off so that the kick is applied once per enable. Each axis is drawn on its own,
 * between its min and max fields.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class ApplyRandomForceScript : MonoBehaviour {

	public float velocityXMin;
	public float velocityXMax;

	public float velocityYMin;
	public float velocityYMax;

	public float velocityZMin;
	public float velocityZMax;

	public float torqueXMin;
	public float torqueXMax;

	public float torqueYMin;
	public float torqueYMax;

	public float torqueZMin;
	public float torqueZMax;

	private Rigidbody myRigidbody;

	void Awake () {
		myRigidbody = GetComponent<Rigidbody>();
	}

	void OnEnable () {
		float velX = Random.Range (velocityXMin, velocityXMax);
		float velY = Random.Range (velocityYMin, velocityYMax);
		float velZ = Random.Range (velocityZMin, velocityZMax);
		Vector3 vel = new Vector3(velX, velY, velZ);
		// AddForce with no mode uses ForceMode.Force, so the "velocity" values act as a force
		// scaled by mass and timestep rather than being set as a velocity.
		myRigidbody.AddForce(vel);

		float torqueX = Random.Range (torqueXMin, torqueXMax);
		float torqueY = Random.Range (torqueYMin, torqueYMax);
		float torqueZ = Random.Range (torqueZMin, torqueZMax);
		Vector3 torque = new Vector3(torqueX, torqueY, torqueZ);
		myRigidbody.AddTorque (torque);

		// Only re-enabling the component fires another random kick.
		enabled = false;
	}
	
}
