/*
 * Fades a hierarchy of tk2d sprites and text meshes by scaling each one's own alpha. initLists
 * must run before setAlpha or Fade. It collects components on this object and its descendants,
 * stops at any child that has its own tk2dAlphaControl, and records the current alphas as the
 * full-opacity baseline. Fade and DelayedFade wait in real time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tk2dAlphaControl : MonoBehaviour
{
	private List<tk2dBaseSprite> baseSpriteList;
	private List<tk2dTextMesh> textMeshList;
	private float[] baseSpriteDefaulAlpha;
	private float[] textMeshDefaulAlpha;
	private float[] textMeshDefaulAlpha2;
	private Color tmpColor;

	// Use this for initialization
	void Awake ()
	{
		
	}

	public void initLists ()
	{
		baseSpriteList = new List<tk2dBaseSprite> ();
		textMeshList = new List<tk2dTextMesh> ();

		// The root adds a sprite, or a text mesh only if it has no sprite, never both. Children
		// follow the same rule.
		if (gameObject.transform.gameObject.GetComponent<tk2dBaseSprite> ()) {
			baseSpriteList.Add (gameObject.transform.gameObject.GetComponent<tk2dBaseSprite> ());
		} else if (gameObject.transform.gameObject.GetComponent<tk2dTextMesh> ()) {
			textMeshList.Add (gameObject.transform.gameObject.GetComponent<tk2dTextMesh> ());
		}
		getComponentsFromChildren (transform);
		setDefaultAlphaValues ();
	}

	private void getComponentsFromChildren (Transform _t)
	{
		foreach (Transform t in _t) {
			// A child with its own tk2dAlphaControl is skipped along with its whole subtree.
			if (!t.gameObject.GetComponent<tk2dAlphaControl> ()) {
				if (t.gameObject.GetComponent<tk2dBaseSprite> ()) {
					baseSpriteList.Add (t.gameObject.GetComponent<tk2dBaseSprite> ());
				} else if (t.gameObject.GetComponent<tk2dTextMesh> ()) {
					textMeshList.Add (t.gameObject.GetComponent<tk2dTextMesh> ());
				}
				getComponentsFromChildren (t);
			}
		}
	}

	private void setDefaultAlphaValues ()
	{
		// Baselines match the lists by index. They are read from current colors, so calling
		// initLists mid-fade stores the faded alphas.
		textMeshDefaulAlpha = new float[textMeshList.Count];
		textMeshDefaulAlpha2 = new float[textMeshList.Count];
		baseSpriteDefaulAlpha = new float[baseSpriteList.Count];
		for (int i = 0; i < textMeshList.Count; i++) {
			textMeshDefaulAlpha [i] = textMeshList [i].color.a;	
			textMeshDefaulAlpha2 [i] = textMeshList [i].color2.a;
		}
		for (int i = 0; i < baseSpriteList.Count; i++) {
			baseSpriteDefaulAlpha [i] = baseSpriteList [i].color.a;	
		}
	}

	public void setAlpha (float alphaValue)
	{
		for (int i = 0; i < textMeshList.Count; i++) {
			tmpColor = textMeshList [i].color;
			// Alpha is relative to the baseline, e.g. baseline 0.8 times 0.5 gives 0.4.
			tmpColor.a = textMeshDefaulAlpha [i] * alphaValue;
			textMeshList [i].color = tmpColor;
			if (textMeshList [i].useGradient) {
				tmpColor = textMeshList [i].color2;
				tmpColor.a = textMeshDefaulAlpha2 [i] * alphaValue;
				textMeshList [i].color2 = tmpColor;
			}
		}

		for (int i = 0; i < baseSpriteList.Count; i++) {
			tmpColor = baseSpriteList [i].color;
			tmpColor.a = baseSpriteDefaulAlpha [i] * alphaValue;
			baseSpriteList [i].color = tmpColor;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public IEnumerator Fade (float startA, float targetA, float duration)
	{
		float time = 0;
		// Time advances by a fixed step rather than by measured time: 0.09 on LOW quality, else
		// 0.03. With a duration of 0.5 and a step of 0.03, the loop runs 17 times before the final
		// exact setAlpha.
		while (time < duration) {
			float alpha = Mathf.SmoothStep (startA, targetA, time / duration);         
			setAlpha (alpha);
			time += CommonScript.i.quality == QUALITY.LOW?0.09f : 0.03f; // didnt work wit Time.deltaTime 				
			yield return StartCoroutine (WaitForUnscaledSeconds (0.03f));
		}
		setAlpha (targetA);
	}

	public IEnumerator DelayedFade (float startA, float targetA, float duration, float delay)
	{
		yield return StartCoroutine (WaitForUnscaledSeconds (delay));
		// Fade is started but not awaited, so DelayedFade ends right after the delay.
		StartCoroutine (Fade (startA, targetA, duration));
	}

	public static IEnumerator WaitForUnscaledSeconds (float time)
	{
		// realtimeSinceStartup ignores Time.timeScale, so the wait still ends while the game is
		// paused. A time of 0 returns without yielding.
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
	
}
