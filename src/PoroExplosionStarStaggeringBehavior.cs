/*
 * Fades the star particles in one after another, driven by the time since the component was
 * enabled. On each soft update, particle i waits until (i + 1) * timeInterval. It then ramps its
 * alpha from 0 to 255 over timeToBecomeVisible, and back to 0 over its start lifetime.
 */
using UnityEngine;

public class PoroExplosionStarStaggeringBehavior : MonoBehaviour
{
	//////////////////////////////////////////////////////
	// Public Variables
	//////////////////////////////////////////////////////
	public float timeInterval;
	public float timeToBecomeVisible;
	
	//////////////////////////////////////////////////////
	// Private Variables
	//////////////////////////////////////////////////////
	private ParticleSystem stars;

	private float currentTime;


	//////////////////////////////////////////////////////
	// Monobehavior Functions
	//////////////////////////////////////////////////////
	void Awake()
	{
		stars = GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		// Restarting the clock here makes the stagger replay from the first star each time the
		// component is enabled.
		currentTime = 0.0f;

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
		currentTime += Time.deltaTime;

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[stars.particleCount];
		stars.GetParticles(particles);

		if(particles.Length > 0)
		{
			for(int i = 0; i < particles.Length; i++)
			{
				// Example with timeInterval 0.2, timeToBecomeVisible 0.5 and a start lifetime of
				// 1: particle 1 starts at 0.4, is fully visible at 0.9 and has faded out at 1.9;
				// at 0.65 its alpha is 128.
				float startTime = (i + 1) * timeInterval;
				float midTime = startTime + timeToBecomeVisible;
				float endTime = midTime + particles[i].startLifetime;

				float alphaToSet = 0.0f;
				if(currentTime > startTime)
				{
					if(currentTime < midTime)
					{
						alphaToSet = Mathf.Lerp(0f, 255f, (currentTime - startTime) / (midTime - startTime));
					}
					else
					{
						// Mathf.Lerp clamps its factor, so past endTime the alpha stays at 0.
						alphaToSet = Mathf.Lerp(255f, 0f, (currentTime - midTime) / (endTime - midTime));
					}
				}
				else
				{
					// Until its turn comes, a particle's remaining lifetime is held at the
					// system's start lifetime, so waiting stars do not expire before they are
					// shown.
					particles[i].lifetime = stars.startLifetime;
				}

				particles[i].color = new Color32(particles[i].color.r, particles[i].color.g, particles[i].color.b, (byte)Mathf.RoundToInt(alphaToSet));
			}

			stars.SetParticles(particles, particles.Length);
		}
	}
}
