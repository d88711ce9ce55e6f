/*
 * Shows a smoothed frame rate in the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSViewer : MonoBehaviour
{
    float deltaTime;
    Text text;
    void Start()
    {
        text = GetComponent<Text>();   
    }

    // Update is called once per frame
    void Update()
    {
        // Moving average that goes 10% toward each unscaled frame time; e.g. from 0.01 with a
        // frame of 0.02 it becomes 0.011, shown as 91 fps.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;
        string displayText = string.Format("{0:0.} fps", fps);
        text.text = displayText;
    }
}
