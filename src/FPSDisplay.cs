/*
 * Draws a frame-time and frames-per-second readout in the top-left corner on each GUI pass, using
 * a frame time that Update smooths so the numbers stay steady.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;    	

    void Update()
    {
        // This is an exponential moving average that moves the estimate 10% toward the latest
        // frame time each frame. For example, 0.016 followed by a 0.026 s frame gives 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
    
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        
        GUIStyle style = new GUIStyle();
        
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
