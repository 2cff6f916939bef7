/*
 * Runs a coin burst as a particle effect in three timed phases. In the first, the coins' x
 * velocity slows toward zero by a curve. In the second, they drift at a small constant speed. In
 * the third, they are pulled to the magnet point while trail objects are spawned. The coins start
 * hidden and are revealed one at a time from right to left. When no particles remain, it removes
 * the trails, fires OnFinished and disables itself, and OnDisable then clears both particle
 * systems and returns the object to its pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossPunchCoinMagnetManagerBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);
	public event EventHandler OnFinished;
	
	public int numCoins;
	public float timeToComeToStop;
	public float timeToWaitBeforeMagnet;
	public float timeToArriveAtUI;

	public float minXDrift;
	public float minYDrift;

	public Transform magnetPoint;

	public AnimationCurve slowDownSpeedXCurve;
	public AnimationCurve slowDownSpeedYCurve;
	public AnimationCurve magnettingSpeedCurve;
	
	public Vector3[] initialPoints;
    public float startPositionRandomness;

	private float currentTime;
	
	private ParticleSystem coins;
    private ParticleSystem sparkles;

	private Vector3[] startSpeeds;
	private Vector3[] startPositions;
	
	private Transform myTransform;

    private Vector3 lastPosition;

	/// <summary>
	/// When set, the drift phase logs particle positions and leaves their velocities unchanged.
	/// </summary>
	public bool debugPrintValues;

    /// <summary>
    /// Coin n (counting from 0) is revealed once currentTime reaches timeBeforeFirstStagger + n *
    /// timeBetweenStaggers. With 0.2 and 0.1, the third coin is revealed at 0.4 s.
    /// </summary>
    public float timeBeforeFirstStagger;
    public float timeBetweenStaggers;
    private int numColored;

    public int initialSparkleEmissionRate;
    public int trailSparkleEmissionRate;

    private List<GameObject> trails;
    /// <summary>
    /// The lifetime of the first trail's TrailRenderer; cleanup waits this long beyond the coin
    /// lifetime before destroying the trails.
    /// </summary>
    private float trailTime;
	
	void Awake ()
	{
		this.coins = this.GetComponent<ParticleSystem>();
        this.sparkles = this.transform.FindChild("sparkles").GetComponent<ParticleSystem>();
		
		this.myTransform = this.transform;
	}

	void OnEnable ()
	{
		this.currentTime = 0f;
		
		// The lifetime covers all three phases plus 0.05 s, so the coins live until the magnet
		// phase ends.
		this.coins.startLifetime = this.timeToComeToStop + this.timeToWaitBeforeMagnet + this.timeToArriveAtUI + 0.05f;
		this.coins.Emit(this.numCoins);

		
		// Both arrays are cleared so the first update of each phase takes a new snapshot.
		this.startSpeeds = null;
		this.startPositions = null;
		
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.coins.particleCount];
		this.coins.GetParticles(particles);
		
		this.PlaceInitialParticles(particles);

        this.numColored = 0;
        this.sparkles.emissionRate = this.initialSparkleEmissionRate;

        this.trailTime = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (this.coins != null)
            this.coins.Clear();

        if (this.sparkles != null)
            this.sparkles.Clear();

        if (PrefabManager.instance != null)
            PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(this.gameObject);
	}
	
	private void SoftUpdate (GameObject dispatcher)
	{
        ParticleSystem.Particle[] particles;

        this.currentTime += Time.deltaTime;

        if (this.coins != null)
        {			
    		particles = new ParticleSystem.Particle[this.coins.particleCount];
    		this.coins.GetParticles(particles);

    		if (particles != null && particles.Length > 0)
    		{
                // At most one coin is revealed per frame. Only coins with alpha 0 or less are
                // candidates, and the rightmost one gets alpha 255 with its colour otherwise
                // unchanged.
                if (this.numColored < this.numCoins && this.currentTime >= this.timeBeforeFirstStagger + this.numColored * this.timeBetweenStaggers)
                {
                    int farthestRight = -1;

                    int j = 0;
                    // Particles are scanned in pairs and an odd last one is handled after the
                    // loop. An empty array leaves farthestRight at -1.
                    for (j = 0; j < particles.Length - 1; j += 2)
                    {
                        farthestRight = this.CheckFarthestRight(j, farthestRight, particles);

                        farthestRight = this.CheckFarthestRight(j + 1, farthestRight, particles);
                    }

                    if (j != particles.Length)
                    {
                        farthestRight = this.CheckFarthestRight(j, farthestRight, particles);
                    }

                    if (farthestRight >= 0)
                    {
                        particles[farthestRight].color = new Color32(particles[farthestRight].color.r, particles[farthestRight].color.g, particles[farthestRight].color.b, 255);
                        this.numColored++;
                    }
                }

				// The phase branches overlap at their boundaries, and the earlier branch is the
				// one that runs there.
				if (this.currentTime <= this.timeToComeToStop)
				{
    				// Starting velocities are saved once, on the first slow-down frame, and after
    				// that they are indexed by array position.
    				if (this.startSpeeds == null)
    				{
    					this.startSpeeds = new Vector3[particles.Length];

    					int i = 0;
    					for (i = 0; i < particles.Length - 1; i += 2)
    					{
    						this.startSpeeds[i] = particles[i].velocity;
    						this.startSpeeds[i + 1] = particles[i + 1].velocity;
    					}

    					if (i != particles.Length)
    					{
    						this.startSpeeds[i] = particles[i].velocity;
    					}
    				}
    				
    				if (this.startSpeeds != null && this.slowDownSpeedXCurve != null && this.slowDownSpeedYCurve != null)
    				{
    					for (int i = 0; i < particles.Length; i++)
    					{
    						Vector3 initialSpeed = this.startSpeeds[i];
    						Vector3 finalSpeed = Vector3.zero;
    						
    						float timePercentage = this.currentTime / this.timeToComeToStop;
    						
    						float newX = this.slowDownSpeedXCurve.Evaluate(timePercentage);
    						float newY = this.slowDownSpeedYCurve.Evaluate(timePercentage);

    						// The x velocity moves from its start value toward zero by the x
    						// curve's fraction, while the y velocity is set directly to the y
    						// curve's value and not blended.
    						particles[i].velocity = new Vector3((finalSpeed.x - initialSpeed.x) * newX + initialSpeed.x, newY, 0);
    					}
    				}
				}
				else if (this.currentTime >= this.timeToComeToStop && this.currentTime <= this.timeToComeToStop + this.timeToWaitBeforeMagnet)
				{
					int i = 0;
					for (i = 0; i < particles.Length - 1; i += 2)
					{
						if (this.debugPrintValues)
						{
            				Debug.Log(string.Format("particles[{0}].position = {1}", i, particles[i].position));
            				Debug.Log(string.Format("particles[{0}].position = {1}", i + 1, particles[i + 1].position));
						}
						else
						{
							particles[i].velocity = new Vector3(this.minXDrift, this.minYDrift, 0);
							particles[i + 1].velocity = new Vector3(this.minXDrift, this.minYDrift, 0);
						}
					}
					
					if (i != particles.Length)
					{
						if (this.debugPrintValues)
						{
        					Debug.Log(string.Format("particles[{0}].position = {1}", i, particles[i].position));
						}
						else
						{
							particles[i].velocity = new Vector3(this.minXDrift, this.minYDrift, 0);
						}
					}
				}
				else if (this.currentTime >= this.timeToComeToStop + this.timeToWaitBeforeMagnet && this.currentTime <= this.timeToComeToStop + this.timeToWaitBeforeMagnet + this.timeToArriveAtUI)
				{
					// On the first magnet frame, positions are saved, a trail is spawned at each
					// coin's position minus the camera position, and the sparkle rate switches to
					// the trail rate.
					if (this.startPositions == null)
					{
						this.startPositions = new Vector3[particles.Length];
                        this.trails = new List<GameObject>();
					
						for (int i = 0; i < particles.Length; i++)
						{
							this.startPositions[i] = particles[i].position;

                            GameObject trail = PrefabManager.instance.ObjectPool("coinTrail").Spawn(particles[i].position - CameraManager.instance.main.transform.position, Quaternion.identity);

                            this.trails.Add(trail);
						}

                        if (this.trails != null && this.trails.Count > 0)
                            this.trailTime = this.trails[0].GetComponent<TrailRenderer>().time;
                        else
                            this.trailTime = 0;

                        if (this.sparkles != null)
                            this.sparkles.emissionRate = this.trailSparkleEmissionRate;
					}
				
					if (this.startPositions != null)
					{
						for (int i = 0; i < particles.Length; i++)
						{
							particles[i].velocity = Vector3.zero;
						
							Vector3 initialPosition = this.startPositions[i];
							// The target is the magnet point as an offset from this object, and
							// each particle keeps its starting z.
							Vector3 deltaPosition = (this.magnetPoint.position - this.myTransform.position);
							Vector3 finalPosition = deltaPosition;
							
							// The fraction counts from the start of the magnet phase. For example,
							// with 0.5 s to stop, 0.3 s of waiting and 0.4 s to arrive, t = 1.0
							// gives (1.0 - 0.8) / 0.4 = 0.5.
							float timePercentage = (this.currentTime - (this.timeToComeToStop + this.timeToWaitBeforeMagnet)) / this.timeToArriveAtUI;
							float newCoordinate = this.magnettingSpeedCurve.Evaluate(timePercentage);
							
							particles[i].position = new Vector3((finalPosition.x - initialPosition.x) * newCoordinate + initialPosition.x, (finalPosition.y - initialPosition.y) * newCoordinate + initialPosition.y, initialPosition.z);
						}
					}
				}

    			this.coins.SetParticles(particles, particles.Length);
    		}
            else if (this.currentTime >= this.coins.startLifetime + this.trailTime && this.currentTime <= this.coins.startLifetime + this.sparkles.startLifetime)
            {
                if (this.trails != null && this.trails.Count > 0)
                {
                    for (int i = 0; i < this.trails.Count; i++)
                    {
                        if (this.trails[i] != null)
                            Destroy(this.trails[i]);
                    }

                    this.trails = new List<GameObject>();
                }
            }
            else if (this.currentTime >= this.coins.startLifetime + this.sparkles.startLifetime)
    		{
    			if (this.OnFinished != null)
    			{
    				this.OnFinished(this.gameObject);
    			}
    			
    			this.enabled = false;
    		}
        }
	}
	
    /// <summary>
    /// Coin i starts at initialPoints[i % count], jittered by up to ±startPositionRandomness in x
    /// and y. For example, 5 coins over 2 points use points 0, 1, 0, 1, 0. If there are no points
    /// or no particles, nothing is changed.
    /// </summary>
    private void PlaceInitialParticles(ParticleSystem.Particle[] particles)
	{
		if (this.initialPoints.Length > 0 && particles.Length > 0)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].position = new Vector3(this.initialPoints[i % this.initialPoints.Length].x + UnityEngine.Random.Range(-this.startPositionRandomness, this.startPositionRandomness), this.initialPoints[i % this.initialPoints.Length].y + UnityEngine.Random.Range(-this.startPositionRandomness, this.startPositionRandomness), this.initialPoints[i % this.initialPoints.Length].z);
			}
			
			this.coins.SetParticles(particles, particles.Length);
		}
	}
	
	/// <summary>
	/// Returns i when particle i is still hidden (alpha 0 or less) and lies further right than the
	/// current best, or when there is no best yet (-1); otherwise returns the best unchanged.
	/// </summary>
	private int CheckFarthestRight(int i, int farthestRight, ParticleSystem.Particle[] particles)
	{
		 int r = farthestRight;

         ParticleSystem.Particle p = particles[i];

		if (p.color.a <= 0)
		{
			if (farthestRight >= 0)
			{
				if (p.position.x > particles[farthestRight].position.x)
				{
					r = i;
				}
			}
			else
			{
				r = i;
			}
		}

        return r;
	}
}
