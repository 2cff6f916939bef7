/*
 * Plays a coin burst that slows down, drifts, then flies to a target point, revealing coins one at
 * a time. OnEnable emits numCoins particles with a lifetime covering all three phases, optionally
 * places them at initialPoints, and registers SoftUpdate. SoftUpdate advances a clock and picks
 * the phase from it: it eases velocities to zero, holds a constant drift, then moves positions
 * along a curve toward magnetPoint while one trail follows each coin. After the coins expire, it
 * returns the trails to their pool and later disables itself; OnDisable then clears both particle
 * systems and unspawns this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoroGrabCoinMagnetManagerBehavior : MonoBehaviour 
{
	//////////////////////////////////////////////////////
	// Public Variables
	//////////////////////////////////////////////////////
	public int numCoins;
	public float timeToComeToStop;
	public float timeToWaitBeforeMagnet;
	public float timeToArriveAtUI;
	public float minXDrift;
	public float minYDrift;

	public Transform magnetPoint;

	public AnimationCurve slowDownSpeedCurve;
	public AnimationCurve magnettingSpeedCurve;

	public Vector3[] initialPoints;
	public float startPositionRandomness;

	public bool debugPrintValues;

	public float timeBeforeFirstStagger;
	public float timeBetweenStaggers;

	public int initialSparkleEmissionRate;
	public int trailSparkleEmissionRate;

	//////////////////////////////////////////////////////
	// Private Variables
	//////////////////////////////////////////////////////
	private float currentTime;

	private ParticleSystem coins;
	private ParticleSystem sparkles;

	// SLOWING DOWN
	private Vector3[] startSpeeds;
	private Vector3[] startPositions;

	// TRACKING TRANSFORM
	private Transform myTransform;
	private Transform cameraTransform;
	private Vector3 lastPosition;

	// COLORING
	private int numColored;

	// COIN TRAILS
	private List<GameObject> trails;

	private float trailTime;

	//////////////////////////////////////////////////////
	// Monobehavior Functions
	//////////////////////////////////////////////////////
	void Awake()
	{
		coins = GetComponent<ParticleSystem>();
		sparkles = transform.FindChild("sparkles").GetComponent<ParticleSystem>();

		myTransform = transform;
		cameraTransform = Camera.main.transform;
	}

	void OnEnable()
	{
		currentTime = 0.0f;

		// The extra 0.05 seconds keeps coins alive slightly past the end of the magnet phase; for
		// example, phases of 0.5, 0.3 and 0.7 give a lifetime of 1.55.
		coins.startLifetime = timeToComeToStop + timeToWaitBeforeMagnet + timeToArriveAtUI + 0.05f;
		coins.Emit(numCoins);

		// Cleared so the slowdown and magnet phases capture fresh start values from this burst on
		// their first frame.
		startSpeeds = null;
		startPositions = null;

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
		coins.GetParticles(particles);

		PlaceInitialParticles(particles);

		numColored = 0;

		sparkles.emissionRate = initialSparkleEmissionRate;

		trailTime = 0.0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if(coins != null)
		{
			coins.Clear();
		}

		if(sparkles != null)
		{
			sparkles.Clear();
		}

		if(PrefabManager.instance != null)
		{
			// The pool is looked up by this object's name with the "(Clone)" suffix removed, so
			// disabling the component also hands the object back to the pool of that name.
			PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
		}
	}

	//////////////////////////////////////////////////////
	// SoftUpdate Function
	//////////////////////////////////////////////////////
	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		if(coins != null)
		{
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
			coins.GetParticles(particles);

			if(particles != null && particles.Length > 0)		// COINS STILL REMAIN!!
			{
				// COLOR THE COINS!!
				if(numColored < numCoins && currentTime >= timeBeforeFirstStagger + numColored * timeBetweenStaggers)
				{
					// At most one coin is revealed per update, once the clock passes
					// timeBeforeFirstStagger plus one timeBetweenStaggers per coin already shown;
					// with 0.1 and 0.05, the third coin appears at 0.2 seconds. The chosen coin is
					// the hidden one (alpha 0) with the largest x.
					int colorIndex = -1;

					for(int i = 0; i < particles.Length; i++)
					{
						ParticleSystem.Particle particle = particles[i];

						if(particle.color.a <= 0)	// MUST BE BLANK!!
						{
							if(colorIndex >= 0)
							{
								if(particle.position.x > particles[colorIndex].position.x)
								{
									colorIndex = i;
								}
							}
							else
							{
								colorIndex = i;
							}
						}
					}

					if(colorIndex >= 0)
					{
						particles[colorIndex].color = new Color32(particles[colorIndex].color.r, particles[colorIndex].color.g, particles[colorIndex].color.b, 255);
						numColored++;
					}
				}

				if(currentTime <= timeToComeToStop)
				{
					// Velocities are captured on the first slowdown frame, and later frames index
					// this array by particle slot, which assumes the count and order stay the
					// same.
					if(startSpeeds == null)
					{
						startSpeeds = new Vector3[particles.Length];
						for(int i = 0; i < particles.Length; i++)
						{
							startSpeeds[i] = particles[i].velocity;
						}
					}

					if(startSpeeds != null && slowDownSpeedCurve != null)
					{
						for(int i = 0; i < particles.Length; i++)
						{
							Vector3 startSpeed = startSpeeds[i];
							Vector3 endSpeed = Vector3.zero;

							float iterationPercentage = (currentTime / timeToComeToStop);

							float speedPercentage = slowDownSpeedCurve.Evaluate(iterationPercentage);

							// Blends the captured velocity toward zero by the curve value and
							// drops z; for example, a start of (4, 2, 1) with a curve value of
							// 0.25 gives (3, 1.5, 0).
							particles[i].velocity = new Vector3((endSpeed.x - startSpeed.x) * speedPercentage + startSpeed.x, (endSpeed.y - startSpeed.y) * speedPercentage + startSpeed.y, 0.0f);
						}
					}
				}
				else if(currentTime >= timeToComeToStop && currentTime <= timeToComeToStop + timeToWaitBeforeMagnet)
				{
					// During the wait every coin moves at the same constant drift; in debug mode
					// velocities are left alone and positions are only logged. An exact boundary
					// time belongs to the earlier phase because of the else-if order.
					for(int i = 0; i < particles.Length; i++)
					{
						if(debugPrintValues)
						{
							Debug.Log("particles[" + i + "].position = " + particles[i].position);
						}
						else
						{
							particles[i].velocity = new Vector3(minXDrift, minYDrift, 0.0f);
						}
					}
				}
				else if(currentTime >= timeToComeToStop + timeToWaitBeforeMagnet && currentTime <= timeToComeToStop + timeToWaitBeforeMagnet + timeToArriveAtUI)	// MOVES CURVERINO STYLE TOWARDS THE UI BIT!!
				{
					// The first magnet frame records start positions and spawns one pooled trail
					// per coin at its position minus the camera position. It also reads the trail
					// duration from the first trail and switches sparkles to the trail emission
					// rate.
					if(startPositions == null)
					{
						startPositions = new Vector3[particles.Length];
						trails = new List<GameObject>();

						for(int i = 0; i < particles.Length; i++)
						{
							startPositions[i] = particles[i].position;

							GameObject trailClone = PrefabManager.instance.ObjectPool("coinTrail").Spawn(particles[i].position - cameraTransform.position, Quaternion.identity, Vector3.zero);
							trails.Add(trailClone);
						}

						if(trails != null && trails.Count > 0)
						{
							trailTime = trails[0].GetComponent<TrailRenderer>().time;
						}
						else
						{
							trailTime = 0.0f;
						}

						if(sparkles != null)
						{
							sparkles.emissionRate = trailSparkleEmissionRate;
						}
					}

					if(startPositions != null && magnettingSpeedCurve != null)
					{
						for(int i = 0; i < particles.Length; i++)
						{
							particles[i].velocity = Vector3.zero;

							Vector3 startPos = startPositions[i];
							// The target is magnetPoint relative to this object, recomputed each
							// frame so a moving target is still followed.
							Vector3 endPos = magnetPoint.position - myTransform.position;

							// Progress runs from 0 at the start of the magnet phase to 1 at its
							// end; the curve value then blends x and y from start to target, and z
							// keeps its start value.
							float iterationPercentage = ((currentTime - (timeToComeToStop + timeToWaitBeforeMagnet)) / timeToArriveAtUI);

							float speedPercentage = magnettingSpeedCurve.Evaluate(iterationPercentage);

							particles[i].position = new Vector3((endPos.x - startPos.x) * speedPercentage + startPos.x, (endPos.y - startPos.y) * speedPercentage + startPos.y, startPos.z);
						}
					}
				}

				coins.SetParticles(particles, particles.Length); // APPLY THE IMPORTANT BITS!!
			}	// END OF PARTICLES.LENGTH
			else	// PARTICLES CLEARED!!
			{
				// Reached once every coin has expired. Between the coin lifetime plus the trail
				// duration and the coin lifetime plus the sparkle lifetime, the trails are
				// returned to their pools, and resetting the list makes that happen once.
				if(currentTime >= coins.startLifetime + trailTime && currentTime <= coins.startLifetime + sparkles.startLifetime)
				{
					if(trails != null && trails.Count > 0)
					{
						for(int i = 0; i < trails.Count; i++)
						{
							GameObjectPool trailPool = PrefabManager.instance.ObjectPool(trails[i].name.Replace("(Clone)", string.Empty));
							if(trailPool != null)
							{
								trailPool.Unspawn(trails[i]);
							}
						}

						trails = new List<GameObject>();
					}
				}
				else if(currentTime >= coins.startLifetime + sparkles.startLifetime)
				{
					// Disabling runs OnDisable, which clears the systems and unspawns this object.
					enabled = false;
				}
			}
		}
		else
		{
			enabled = false;
		}
	}


	//////////////////////////////////////////////////////
	// PlaceInitialParticles Function
	//////////////////////////////////////////////////////
	private void PlaceInitialParticles(ParticleSystem.Particle[] particles)
	{
		// Positions are set only when there are at least as many initial points as particles;
		// otherwise the coins keep their emitted positions. Each x and y is jittered by up to
		// startPositionRandomness either way, and z is used as given.
		if(initialPoints.Length != 0 && particles.Length > 0)
		{
			if(initialPoints.Length >= particles.Length)
			{
				for(int i = 0; i < particles.Length; i++)
				{
					particles[i].position = new Vector3(initialPoints[i].x + Random.Range(-startPositionRandomness, startPositionRandomness), initialPoints[i].y + Random.Range(-startPositionRandomness, startPositionRandomness), initialPoints[i].z);
				}

				coins.SetParticles(particles, particles.Length);
			}
		}
	}
}
