/*
 * Runs a swipeable onboarding carousel whose slides are Panels placed by animatablePosition: 0
 * parks a slide on the left, 0.5 centres it and 1 parks it on the right. slideIndex, currentSlide
 * and the two neighbour targets are shared state, and SetSlideLeftAndRightTargets must run after
 * every index change to keep them in step. During a drag the swipe callbacks move the current
 * slide and one neighbour directly. When the drag ends, SetSlideIndex tweens the slides to their
 * rest positions through iTween, which calls SetAnimatablePosition on each slide. Complete stores
 * the finished flags in PlayerPrefs and loads the camera scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class OnboardingSceneControl : MonoBehaviour {

    public int slideIndex;
    public GameObject slideIndexIndicator;
    public GameObject skip;

    private Panel slideTargetToLeft;
    private Panel slideTargetToRight;
    private Panel currentSlide;

    [HideInInspector]
    public List<GameObject> slides = new List<GameObject>();

    private Vector2 startPos = new Vector2(0,0);

    // Use this for initialization
    void Start () {
        currentSlide = slides[slideIndex].GetComponent<Panel>();
        currentSlide.animatablePosition = 0.5f;
        SetSlideLeftAndRightTargets();
    }

    public void Complete() {
        PlayerPrefs.SetInt(MAppConstants.COMPLETED_ONBOARDING, 1);
        PlayerPrefs.SetInt(MAppConstants.COMPLETED_ONBOARDING_NEWVERSION, 1);
        PlayerPrefs.SetInt(MAppConstants.CAMERA_FIRSTRUN, 1);
        SceneManager.LoadScene(MAppConstants.SCENE_CAMERA);
    }

    /// <summary>
    /// At either end the missing neighbour is null; for example, with 4 slides and index 3 there is
    /// no right target.
    /// </summary>
    void SetSlideLeftAndRightTargets() {
        if (slideIndex > 0) {
            slideTargetToLeft = slides[slideIndex-1].GetComponent<Panel>();
        } else {
            slideTargetToLeft = null;
        }

        if(slideIndex < slides.Count-1) {
            slideTargetToRight = slides[slideIndex+1].GetComponent<Panel>();
        } else {
            slideTargetToRight = null;
        }
    }

    /// <summary>
    /// Moves every slide to 0 at once and then centres the last slide, without tweens, so the
    /// slides in between stay parked on the left.
    /// </summary>
    public void SkipToLastSlide() {
        foreach(GameObject go in slides) {
            go.GetComponent<Panel>().animatablePosition = 0f;
        }

        slideIndex = slides.Count - 1;
        currentSlide = slides [slideIndex].GetComponent<Panel> ();
        currentSlide.animatablePosition = 0.5f;
        SetSlideLeftAndRightTargets();

        if(slideIndexIndicator != null){
            slideIndexIndicator.GetComponent<SlideIndexIndicator> ().SetIndex (slideIndex);
        }
    }

    public void SetSlideIndex(int index) {

        if (skip != null) {
            // The skip control is hidden only on the last slide; with 4 slides, index 3 hides it.
            skip.SetActive (index < slides.Count - 1);
        }

        if (slideIndexIndicator != null) {
            slideIndexIndicator.GetComponent<SlideIndexIndicator> ().SetIndex (index);
        }

        float time = 0.2f;
        string easeType = "easeOutCubic";
        // slideIndex has not been updated yet, so an equal index means the swipe did not change
        // slides, and the snap back uses easeOutBack's overshoot.
        if(slideIndex == index) {
            easeType = "easeOutBack";
        }

        slideIndex = index;
        currentSlide = slides[index].GetComponent<Panel>();
        SetSlideLeftAndRightTargets();

        // Each tween starts from the slide's current position, so a slide that was partly dragged
        // continues smoothly from where it was released.
        if(slideTargetToLeft != null) {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "time", time,
                "from", slideTargetToLeft.animatablePosition,
                "to", 0f,
                "EaseType", easeType,
                "onupdate", "SetAnimatablePosition",
                "onupdatetarget", slideTargetToLeft.gameObject
            ));
        }

        if(slideTargetToRight != null) {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "time", time,
                "from", slideTargetToRight.animatablePosition,
                "to", 1f,
                "EaseType", easeType,
                "onupdate", "SetAnimatablePosition",
                "onupdatetarget", slideTargetToRight.gameObject
            ));
        }

        // Change the position of the current slide
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "time", time,
            "from", currentSlide.animatablePosition,
            "to", 0.5f,
            "EaseType", easeType,
            "onupdate", "SetAnimatablePosition",
            "onupdatetarget", currentSlide.gameObject,
            "oncomplete", "OnSlideAppeared"
        ));
    }

    /// <summary>
    /// Called through the oncomplete of the current-slide tween; DontRequireReceiver lets slides
    /// without a UIAnimation method pass silently.
    /// </summary>
    public void OnSlideAppeared() {
        currentSlide.gameObject.SendMessage("UIAnimation", SendMessageOptions.DontRequireReceiver);
    }

    // Update is called once per frame
    void Update () {

    }

    public void onSwipeStart(Vector2 pos) {
        startPos = pos;
    }

    public void onSwipeUpdate(Vector2 pos) {
        var xDiff = pos.x - startPos.x;
        // Progress is the drag as a fraction of screen width and is not clamped. A 270 px drag to
        // the right on a 1080 px screen gives 0.25, which puts the current slide at 0.625 and the
        // left neighbour at 0.125.
        var progress = Math.Abs(xDiff) / Screen.width;

        if(xDiff > 0) {
            if(slideTargetToLeft != null) {
                slideTargetToLeft.animatablePosition = 0.5f * progress;
            }
            currentSlide.animatablePosition = 0.5f + 0.5f * progress;


        } else if(xDiff < 0) {
            if(slideTargetToRight != null) {
                slideTargetToRight.animatablePosition = 1f - 0.5f * progress;
            }
            currentSlide.animatablePosition = 0.5f - 0.5f * progress;
        }
    }

    public void onSwipeEnd(string dir, float dist, float time) {
        // A LEFT swipe advances and a RIGHT swipe goes back; at either end, or for any other
        // direction, the current index is re-applied, which snaps the slides back.
        if(dir == SwipeDetectorDirection.LEFT && slideIndex < slides.Count-1) {
            SetSlideIndex(slideIndex+1);
        } else if(dir == SwipeDetectorDirection.RIGHT && slideIndex > 0) {
            SetSlideIndex(slideIndex-1);
        } else {
            SetSlideIndex(slideIndex);
        }
    }
}
