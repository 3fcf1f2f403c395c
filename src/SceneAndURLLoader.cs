/*
 * Loads scenes after closing the pause menu, and opens external URLs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour {
    PauseMenu m_PauseMenu;

    void Awake()
    {
        // Searches this object and its children, so a PauseMenu must be there before SceneLoad is
        // called.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

	public void SceneLoad  (string sceneName  ) 
	{
        // Closes the menu first, before the new scene replaces the current one.
        m_PauseMenu.MenuOff();
        
		SceneManager.LoadScene  (sceneName  );
	}

	public void LoadURL  (string url)									// VOID TO OPEN EXTERNAL URL
	{
		Application.OpenURL  (url  );

	}
}
