/*
 * Lets the camera render normally until the end of its first frame, then stops it clearing, and
 * one frame later stops it drawing any layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SingleRenderCamera : MonoBehaviour {
    // Use this for initialization
    void Start () {
        StartCoroutine(freeze());
    }
    
    IEnumerator freeze()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
        yield return null;
        GetComponent<Camera>().cullingMask = 0;
    }
}
