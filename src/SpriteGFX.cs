/*
 * Plays a one-shot effect after each enable: the timer advances each frame by scaled or unscaled
 * delta time, and both curves are evaluated at timer divided by duration. Alpha sets a white
 * colour's transparency and scale multiplies the size captured in Awake; updates stop once timer
 * reaches duration.
 */
using UnityEngine;

/// <summary>
/// Sprite graph changing by curve
/// </summary>
public class SpriteGFX : MBehaviour {
	public AnimationCurve alphaCurve;
	public AnimationCurve scaleCurve;
	public float duration = 1;
	public bool ignoreTimeScale = false;

	SpriteRenderer sprite;
	Vector3 startSize;
	float inverse;
	float timer;
	
	void Awake () {
		sprite = GetComponent<SpriteRenderer>();
		startSize = transform.localScale;
		// Computed once in Awake, so changing duration later leaves the curve speed unchanged.
		inverse = 1 / duration;
	}
	
	void OnEnable () {
		timer = 0;
	}
	
	void Update () {
		if (timer >= duration) {
			return;
		}
		timer += ignoreTimeScale ?Time.unscaledDeltaTime : Time.deltaTime;
		sprite.color = new Color(1, 1, 1, alphaCurve.Evaluate(timer * inverse));
		transform.localScale = startSize * scaleCurve.Evaluate(timer * inverse);
	}
}
