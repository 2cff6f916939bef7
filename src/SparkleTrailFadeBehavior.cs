/*
 * Fades a coin particle burst and its sparkle and optional smoke child systems on each soft-update
 * tick by rewriting particle alphas. The coins are processed first, and the first coin's new alpha
 * then caps the sparkle and smoke alphas and sets their start colour alpha, so the children fade
 * out with the coins. OnEnable restores full sparkle start alpha and turns the coin position
 * component back on before registering.
 */
using UnityEngine;
using Enums;

public class SparkleTrailFadeBehavior : MonoBehaviour {
	public Color endTrailColor;
	public float trailTimeMultiplier = 0f;
	public bool useSparkles = false;

	private ParticleSystem coins;
	private ParticleSystem sparkles;
	private ParticleSystem smoke;
	private PoroExplosionSetCoinPositionsBehavior coinPositions;

	void Awake() {
		coins = GetComponent<ParticleSystem>();
		sparkles = transform.FindChild("sparkles").GetComponent<ParticleSystem>();
		smoke = transform.FindChild("smoke trail") != null ? transform.FindChild("smoke trail").GetComponent<ParticleSystem>() : null;
		coinPositions = GetComponent<PoroExplosionSetCoinPositionsBehavior>();
	}

	void OnEnable() {
		sparkles.startColor = new Color(sparkles.startColor.r, sparkles.startColor.g, sparkles.startColor.b, 1f);
		if (coinPositions != null) {
			coinPositions.enabled = true;
		}

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		ParticleSystem.Particle[] coinsArr = new ParticleSystem.Particle[coins.particleCount];
		coins.GetParticles(coinsArr);
		if (coinsArr.Length > 0) {
			for (int i = 0; i < coinsArr.Length; i++) {
				float alpha = 255f;
				// Coins stay opaque until their remaining lifetime drops below 40% of their start
				// lifetime, then fade linearly. For example, a 5 s start gives a 2 s window, so
				// with 1.5 s left the alpha is 255 × 0.75 = 191.
				float lifetimeToChangeIn = coinsArr[i].startLifetime / 2.5f;
				if (coinsArr[i].lifetime <= lifetimeToChangeIn) {
					float diffInLifetime = coinsArr[i].lifetime / lifetimeToChangeIn;
					alpha *= diffInLifetime;
				}
				coinsArr[i].color = new Color32(coinsArr[i].color.r, coinsArr[i].color.g, coinsArr[i].color.b, (byte) Mathf.RoundToInt(alpha));
			}
		}
		coins.SetParticles(coinsArr, coinsArr.Length);

		if (useSparkles && sparkles != null) {
			ParticleSystem.Particle[] sparklesArr = new ParticleSystem.Particle[sparkles.particleCount];
			sparkles.GetParticles(sparklesArr);
			if (sparklesArr.Length > 0) {
				for (int i = 0; i < sparklesArr.Length; i++) {
					float alpha = 255f;
					if (coinsArr.Length > 0) {
						float lifetimeToChangeIn = sparklesArr[i].startLifetime;
						if (sparklesArr[i].lifetime <= lifetimeToChangeIn) {
							// Doubling the ratio keeps sparkles above full alpha for the first
							// half of their life. The next two lines scale by the first coin's
							// alpha and clamp to it, so a sparkle is never more opaque than that
							// coin.
							float diffInLifetime = 2 * (sparklesArr[i].lifetime / lifetimeToChangeIn);
							alpha *= diffInLifetime;
						}
						alpha *= coinsArr[0].color.a / 255f;
						alpha = Mathf.Min(alpha, coinsArr[0].color.a);
					} else {
						// With no coins alive, the sparkles are hidden outright.
						alpha = 0f;
					}
					sparklesArr[i].color = new Color32(sparklesArr[i].color.r, sparklesArr[i].color.g, sparklesArr[i].color.b, (byte) Mathf.RoundToInt(alpha));
				}
			}
			float alpha2 = 0f;
			if (coinsArr.Length > 0) {
				Color32 color = coinsArr[0].color;
				alpha2 = color.a / 255f;
			}
			// New sparkles spawn at the first coin's current opacity, or fully transparent once
			// the coins are gone.
			sparkles.startColor = new Color(sparkles.startColor.r, sparkles.startColor.g, sparkles.startColor.b, alpha2);
			sparkles.SetParticles(sparklesArr, sparklesArr.Length);
		}

		if (smoke != null) {
			ParticleSystem.Particle[] smokeArr = new ParticleSystem.Particle[smoke.particleCount];
			smoke.GetParticles(smokeArr);
			if (smokeArr.Length > 0) {
				for (int i = 0; i < smokeArr.Length; i++) {
					float alpha = 255f;
					Color color = smoke.startColor;
					float lifetimeToChangeIn = smokeArr[i].startLifetime;
					if (smokeArr[i].lifetime <= lifetimeToChangeIn) {
						float diffInLifetime = smokeArr[i].lifetime / lifetimeToChangeIn;
						alpha *= diffInLifetime;
					}
					if (coinsArr.Length > 0) {
						alpha *= coinsArr[0].color.a / 255f;
						alpha = Mathf.Min(alpha, coinsArr[0].color.a);
						// Smoke is held to at most 40% of the first coin's alpha.
						alpha /= 2.5f;
					}
					// Tints from the start colour toward endTrailColor as the particle ages, and
					// trailTimeMultiplier scales how far. For example, a value of 2 reaches the
					// end colour at half the particle's life, because Lerp clamps at 1.
					color = Color.Lerp(smoke.startColor, endTrailColor, trailTimeMultiplier*(1-(smokeArr[i].lifetime/lifetimeToChangeIn)));
					smokeArr[i].color = new Color32((byte) Mathf.RoundToInt(color.r * 255), (byte) Mathf.RoundToInt(color.g * 255), (byte) Mathf.RoundToInt(color.b * 255), (byte) Mathf.RoundToInt(alpha));
				}
			}
			float alpha2 = 0f;
			if (coinsArr.Length > 0) {
				alpha2 = coinsArr[0].color.a / 255f;
			}
			smoke.startColor = new Color(smoke.startColor.r, smoke.startColor.g, smoke.startColor.b, alpha2);
			smoke.SetParticles(smokeArr, smokeArr.Length);
		}
	}
}
