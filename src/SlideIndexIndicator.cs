/*
 * Builds a row of Image children, one per page, and marks one of them with iconActive. setPages
 * destroys the existing images and recreates them. currentIndex survives a rebuild, and SetIndex
 * swaps the sprite from the old index to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SlideIndexIndicator : MonoBehaviour
{
    public int numberOfIndicators = 4;
    public Sprite iconPassive;
    public Sprite iconActive;

    private List<Image> indicators = new List<Image> ();
    private int currentIndex = 0;
    
    void Start () {
        setPages (numberOfIndicators);
    }
    public void setPages(int pages) {
        numberOfIndicators = pages;
        foreach(Image im in indicators) {
            Destroy (im.gameObject);
        }
        indicators.RemoveAll(x => true);

        for(int i = 0; i < numberOfIndicators; i++) {
            var img = new GameObject ();
            var imComp = img.AddComponent<Image> ();

            img.transform.SetParent (gameObject.transform, false);
            // Each dot is scaled to 90% of its default size.
            img.transform.localScale = Vector3.one * 0.9f;

            imComp.sprite = iconPassive;
            imComp.preserveAspect = true;

            indicators.Add (imComp);

        }

        // currentIndex keeps its value from before the rebuild, so it must be below the new page
        // count.
        indicators [currentIndex].sprite = iconActive;
    }
    
    public void SetIndex(int newIndex) {
        indicators [currentIndex].sprite = iconPassive;
        currentIndex = newIndex;
        indicators [currentIndex].sprite = iconActive;
    }

}
