using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scales its object in when it is enabled and out on Hide, which ends with the object inactive.
/// CommonScript.i.activeAnimation is true while any of them runs.
/// </summary>
public class AnimatedUI : MonoBehaviour {

	public float duration = 0.3f;

	static List<AnimatedUI> running = new List<AnimatedUI>();
	Vector3 defaultScale;

	void Awake () {
		defaultScale = transform.localScale;
	}

	void OnEnable () {
		StartCoroutine(Animate(0, 1));
	}

	void OnDisable () {
		SetRunning(false);
		transform.localScale = defaultScale;
	}

	public void Hide () {
		StopAllCoroutines();
		StartCoroutine(Animate(1, 0));
	}

	IEnumerator Animate (float from, float to) {
		SetRunning(true);
		for(float time = 0; time < duration; time += Time.deltaTime) {
			transform.localScale = defaultScale * Mathf.SmoothStep(from, to, time / duration);
			yield return null;
		}
		transform.localScale = defaultScale * to;
		SetRunning(false);
		if(to == 0) {
			gameObject.SetActive(false);
		}
	}

	void SetRunning (bool value) {
		running.Remove(this);
		if(value) {
			running.Add(this);
		}
		// Objects destroyed while animating (a scene change) no longer count.
		running.RemoveAll(ui => ui == null);
		CommonScript.i.activeAnimation = running.Count > 0;
	}
}
