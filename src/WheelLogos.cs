/*
 * Rebuilds the logo images of a wheel. It destroys the old children, then gives each sprite a new
 * Image on an ellipse whose radii are a quarter of the rect's width and height, rotated to point
 * along the middle of its slice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WheelLogos : MonoBehaviour
{
    public void setup(List<Sprite> logos)
    {
        var rt = GetComponent<RectTransform>();

        foreach (Transform child in transform) {
            // Destroy takes effect at frame end, so the old children still exist while the new
            // ones are added.
            Destroy (child.gameObject);
        }

        float width = rt.rect.width;
        float height = rt.rect.height;

        for (int i = 0; i < logos.Count; i++ ) {
            var logo = logos[i];

            var go = new GameObject();
            go.AddComponent<RectTransform>();
            go.AddComponent<CanvasRenderer>();
            go.AddComponent<Image>();
            go.GetComponent<Image>().sprite = logo;
            go.GetComponent<Image>().preserveAspect = true; 

            // With 4 logos this gives 45, 135, 225 and 315 degrees, the centres of the 90-degree
            // slices that start at 0 degrees, like the colour slices in WheelRenderer.
            var elementAngle = (360f / logos.Count) * i + (360f / logos.Count) / 2;

            var elementAngleRadians = elementAngle * Mathf.Deg2Rad;

            var elementPosition = new Vector2(Mathf.Cos(elementAngleRadians) * (width / 4), Mathf.Sin(elementAngleRadians) * (height / 4));

            // Passing false keeps local values, so anchoredPosition below is measured within the
            // wheel.
            go.transform.SetParent(transform, false); 
            go.GetComponent<RectTransform>().anchoredPosition = elementPosition;
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
            // Sets world rotation, turning each logo to face outward along its angle.
            go.transform.eulerAngles = new Vector3(0,0,elementAngle);




        }
    }
}
