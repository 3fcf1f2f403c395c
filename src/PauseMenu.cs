using UnityEngine;

/// <summary>
/// The race menu's pause panel.
/// </summary>
public class PauseMenu : MonoBehaviour {

	public void MenuOff () {
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}
}
