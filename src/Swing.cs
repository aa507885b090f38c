/*
 * Rocks the yaw between 160 and 200 degrees, one cycle every 4π seconds.
 */
using UnityEngine;

public class Swing : MonoBehaviour {

    void Update()
    {
        var sine = Mathf.Sin(Time.timeSinceLevelLoad / 2) / 2 + 0.5f;
        transform.eulerAngles = new Vector3(0,160f + sine * 40f,0);
    }
}
