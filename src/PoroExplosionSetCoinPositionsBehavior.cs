/*
 * Repositions the first coin particles once, on the first soft update that finds any live
 * particles. Awake caches the particle system, and OnEnable and OnDisable register and unregister
 * SoftUpdate with the soft-pause handler. SoftUpdate then does one of two things: it writes up to
 * four fixed positions with randomized velocities back into the system, or, in debug mode, it only
 * logs every particle. It then disables itself, so through OnDisable it stops updating until the
 * component is enabled again.
 */
using UnityEngine;

public class PoroExplosionSetCoinPositionsBehavior : MonoBehaviour 
{
	//////////////////////////////////////////////////////
	// Public Variables
	//////////////////////////////////////////////////////
	public bool debugPrintValues;

	public Vector3 position1;
	public Vector3 baseVelocity1;
	/// <summary>
	/// Half-width of the random range applied to each axis of baseVelocity1; for example, a base x
	/// of 2 and a modifier of 0.5 give an x velocity between 1.5 and 2.5. The other three slots
	/// follow the same pattern.
	/// </summary>
	public float velocity1Modifier;

	public Vector3 position2;
	public Vector3 baseVelocity2;
	public float velocity2Modifier;

	public Vector3 position3;
	public Vector3 baseVelocity3;
	public float velocity3Modifier;

	public Vector3 position4;
	public Vector3 baseVelocity4;
	public float velocity4Modifier;

	//////////////////////////////////////////////////////
	// Private Variables
	//////////////////////////////////////////////////////
	private ParticleSystem coins;


	//////////////////////////////////////////////////////
	// Monobehavior Functions
	//////////////////////////////////////////////////////
	void Awake()
	{
		coins = GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	

	//////////////////////////////////////////////////////
	// SoftUpdate Function
	//////////////////////////////////////////////////////
	private void SoftUpdate(GameObject dispatcher)
	{
		// Sized to the live count so GetParticles fills every slot and SetParticles writes them
		// all back.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
		coins.GetParticles(particles);

		// While no particles exist yet, nothing happens and the component stays enabled, so the
		// work waits for the first update after emission.
		if(particles.Length > 0)
		{
			if(!debugPrintValues)	// NOT PRINTING VALUES
			{
				particles[0].position = position1;
				particles[0].velocity = new Vector3(Random.Range(baseVelocity1.x - velocity1Modifier, baseVelocity1.x + velocity1Modifier), Random.Range(baseVelocity1.y - velocity1Modifier, baseVelocity1.y + velocity1Modifier), Random.Range(baseVelocity1.z - velocity1Modifier, baseVelocity1.z + velocity1Modifier));

				// Each further slot is written only if that many particles exist; particles past
				// the fourth are written back with their own values.
				if(particles.Length > 1)
				{
					particles[1].position = position2;
					particles[1].velocity = new Vector3(Random.Range(baseVelocity2.x - velocity2Modifier, baseVelocity2.x + velocity2Modifier), Random.Range(baseVelocity2.y - velocity2Modifier, baseVelocity2.y + velocity2Modifier), Random.Range(baseVelocity2.z - velocity2Modifier, baseVelocity2.z + velocity2Modifier));
				}

				if(particles.Length > 2)
				{
					particles[2].position = position3;
					particles[2].velocity = new Vector3(Random.Range(baseVelocity3.x - velocity3Modifier, baseVelocity3.x + velocity3Modifier), Random.Range(baseVelocity3.y - velocity3Modifier, baseVelocity3.y + velocity3Modifier), Random.Range(baseVelocity3.z - velocity3Modifier, baseVelocity3.z + velocity3Modifier));
				}

				if(particles.Length > 3)
				{
					particles[3].position = position4;
					particles[3].velocity = new Vector3(Random.Range(baseVelocity4.x - velocity4Modifier, baseVelocity4.x + velocity4Modifier), Random.Range(baseVelocity4.y - velocity4Modifier, baseVelocity4.y + velocity4Modifier), Random.Range(baseVelocity4.z - velocity4Modifier, baseVelocity4.z + velocity4Modifier));
				}

				coins.SetParticles(particles, particles.Length);
			}
			else	// PRINTING VALUES INSTEAD OF SETTING VALUES!!
			{
				// Debug mode leaves the particles untouched and only logs each one's current
				// position and velocity.
				Debug.Log("PRINTING VALUES FOR COINS \"" + gameObject.name.ToUpper() + "\"!!");

				for(int i = 0; i < particles.Length; i++)
				{
					Debug.Log("COIN #" + i + ": POSITION = " + particles[i].position + ", VELOCITY = " + particles[i].velocity);
				}

				Debug.Log("ALL DONE!!");
			}

			// DONE
			enabled = false;
		}
	}
}
