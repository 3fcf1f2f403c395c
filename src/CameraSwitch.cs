/*
 * Cycles through a set of objects so that one is active at a time, and shows the active object's
 * name in a UI text. The index starts at 0, and OnEnable only updates the label without changing
 * which objects are active. Each NextCamera call moves to the next object and updates the label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    int m_CurrentActiveObject;

    public Text text;

    void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // Wraps to the first object after the last one; with three objects, index 2 goes to 0.
        var nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            // Turns on only the chosen object and turns off every other one.
            objects[i].SetActive(i == nextactiveobject);
        }
        m_CurrentActiveObject = nextactiveobject;

        text.text = objects[m_CurrentActiveObject].name;
    }
}
