/*
 * Shows a tutorial panel with the same text in both text meshes, with the left or the right side
 * object active, and fades in its background. When a target object is given, the target is pulled
 * to the panel's z and the OK buttons are hidden. OnDisable puts the target back to the z it had
 * before.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public static int LEFT = 0;
	public static int RIGHT = 1;
	public GameObject[] btnOK;
	public tk2dTextMesh[] tutorialText;
	public GameObject objLeft;
	public GameObject objRight;
	public tk2dAlphaControl alphaBG;
	[HideInInspector] public Transform tutorialITem;
	[HideInInspector] public GameObject target;
	private float targetStartPositionZ;

	// Use this for initialization
	void Awake ()
	{
		
	}

	void OnDisable ()
	{
		if (target != null) {
			// The target reference is kept after restoring, so disabling the panel again resets
			// the same object to the saved z.
			target.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y, targetStartPositionZ);
		}
	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Confirm ()
	{
		gameObject.SetActive (false);		
	}

	public void ShowTutorial (int side, string text, GameObject targetObj)
	{
		Debug.Log ("SHOW TUTORIAL " + text);
		tutorialText [0].text = text;
		tutorialText [1].text = text;

		if (side == LEFT) {
			objLeft.SetActive (true);
			objRight.SetActive (false);
			
		} else {
			objLeft.SetActive (false);
			objRight.SetActive (true);
		}

		if (targetObj == null) {
			btnOK [0].SetActive (true);
			btnOK [1].SetActive (true);
		} else {
			target = targetObj;	
			// The z is saved before the move so OnDisable can restore it. A second call with a new
			// target overwrites both the reference and the saved z.
			targetStartPositionZ = target.transform.position.z;
			target.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y, gameObject.transform.position.z);
			btnOK [0].SetActive (false);
			btnOK [1].SetActive (false);		
		}

		gameObject.SetActive (true);
		// initLists must run before Fade, because setAlpha walks the lists and baseline alphas
		// that it builds.
		alphaBG.initLists ();
		StartCoroutine (alphaBG.Fade (0f, 1f, 0.5f));
	}


}
