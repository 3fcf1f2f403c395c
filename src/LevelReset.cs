/*
 * Reloads a scene when this UI element is clicked, which needs an EventSystem to deliver the
 * click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public  class LevelReset : MonoBehaviour,
    IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        // GetSceneAt(0) is the first scene currently loaded, not build index 0.
        SceneManager.LoadScene (SceneManager.GetSceneAt (0).name);
    }

    void Update()
    {
    }
}
