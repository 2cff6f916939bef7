/*
 * On enable, picks random x and y velocities and a per-tick z rotation within their configured
 * ranges. Each soft update pulls the y velocity down by gravity, moves the position by velocity
 * times delta time on the axes not ignored, and spins by the fixed angle. With moveDuringSoftPause
 * set, the same tick is also registered for soft pause.
 */
using System;
using UnityEngine;

public class Simple2DPhysicsScript : MonoBehaviour
{
	private Transform myTransform;

	public float gravity;
	public float terminalVelocity;
	public float xVelocityMin;
	public float xVelocityMax;
	public float yVelocityMin;
	public float yVelocityMax;
	public float rotationMin;
	public float rotationMax;

	public bool ignoreX;
	public bool ignoreY;

	public bool moveDuringSoftPause;

	private float xVelocity;
	private float yVelocity;
	private float _rotation;

	private void OnEnable()
	{
		myTransform = transform;
		xVelocity = UnityEngine.Random.Range(xVelocityMin, xVelocityMax);
		yVelocity = UnityEngine.Random.Range(yVelocityMin, yVelocityMax);
		_rotation = UnityEngine.Random.Range(rotationMin, rotationMax);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(moveDuringSoftPause)
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		// Removal reads moveDuringSoftPause at disable time, so changing it while enabled leaves
		// the two registrations out of step.
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(moveDuringSoftPause)
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// Gravity accumulates even when ignoreY is set; the position simply doesn't use it.
		yVelocity -= gravity * Time.deltaTime;

		Vector3 position = myTransform.position;

		if(!ignoreX)
			position.x += xVelocity * Time.deltaTime;

		if(!ignoreY)
			position.y += yVelocity * Time.deltaTime;

		myTransform.position = position;
		
		var rotation = myTransform.rotation;
		var rot = new Vector3(0f, 0f, _rotation);
			
		// The angle is applied once per tick without delta time, so the spin depends on the tick
		// rate: 5 degrees per tick at 60 ticks per second is 300 degrees per second.
		myTransform.rotation = rotation * Quaternion.Euler(rot);
	}

}
