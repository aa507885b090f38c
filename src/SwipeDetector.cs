/*
 * Detects swipes from mouse drags on devices without touch support, and from touches otherwise,
 * and reports them through events that can be set in the Inspector. Update fires onSwipeStart when
 * a press or touch begins and onUpdate while it is held or moved. It records start times and
 * positions, and on release passes the start and end points to CheckForSwipe. CheckForSwipe
 * classifies the gesture by its dominant axis and distance, optionally writes a debug readout, and
 * fires onSwipeEnd with the direction, distance and duration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwipeDetector : MonoBehaviour
{
    /// <summary>
    /// Optional; when it is set, its Text component receives a readout after each checked gesture.
    /// </summary>
    public GameObject debugText;
    /// <summary>
    /// Receives the direction string, the distance in pixels along the dominant axis, and the
    /// seconds from press to release. A gesture that is too short gives NONE with distance 0.
    /// </summary>
    public SwipeEvent onSwipeEnd;
    public UpdateEvent onSwipeStart;
    public UpdateEvent onUpdate;

    Vector2 fp;   //First touch position
    Vector2 lp;   //Last touch position
    float dragStartTime;
    float dragEndTime;

    /// <summary>
    /// Minimum travel for a gesture to count as a swipe, given as a percentage of the screen side
    /// along the dominant axis.
    /// </summary>
    [Range(0.0f, 100.0f)]
    public float minScreenPercentForValidSwipe = 20.0f;

    /// <summary>
    /// Holds touch positions from the latest Began onward; the first and last entries become the
    /// swipe endpoints.
    /// </summary>
    List<Vector3> touchPositions = new List<Vector3>();
    private Vector3 startPositionNonTouch = Vector3.zero;
    private Vector3 endPositionNonTouch = Vector3.zero;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The threshold uses the screen width when horizontal travel dominates and the height
    /// otherwise. On a 1080x1920 screen at 20%, a mostly horizontal drag needs more than 216 px and
    /// a vertical one more than 384 px.
    /// </summary>
    void CheckForSwipe(Vector2 start, Vector2 end)
    {
        var distXAbs = Mathf.Abs(end.x - start.x);
        var distYAbs = Mathf.Abs(end.y - start.y);
        var screenSide = Screen.height;
        if (distXAbs > distYAbs)
            screenSide = Screen.width;
        var requiredDist = screenSide * minScreenPercentForValidSwipe / 100.0f;
        var isValidSwipe = Mathf.Abs(end.x - start.x) > requiredDist ||
            Mathf.Abs(end.y - start.y) > requiredDist;

        string swipeDirection = SwipeDetectorDirection.NONE;
        float swipeDist = 0.0f;
        // Both times come from Time.unscaledTime, so the duration is unaffected by Time.timeScale.
        float swipeTime = dragEndTime - dragStartTime;

        // Equal horizontal and vertical travel counts as vertical, because only strictly larger
        // horizontal travel selects LEFT or RIGHT.
        if (isValidSwipe)
        {

            //if the swipe has a distance which is greater than horizontal height
            if (Mathf.Abs(end.x - start.x) > Mathf.Abs(end.y - start.y))
            {
                //If the movement was to the right)
                if (end.x > start.x)
                    swipeDirection = SwipeDetectorDirection.RIGHT;  //Right swipe
                //Otherwise (the movement was to the left)
                else
                    swipeDirection = SwipeDetectorDirection.LEFT;   //Left swipe

                swipeDist = distXAbs;
            }


            //Otherwise, the difference of y axis is greater than x axis
            else
            {
                //If the movement was up
                if (end.y > start.y)
                    swipeDirection = SwipeDetectorDirection.UP;     //Up swipe
                //Otherwise (the movement was down)
                else
                    swipeDirection = SwipeDetectorDirection.DOWN;   //Down swipe

                swipeDist = distYAbs;
            }
        }
        if (debugText != null)
        {
            var text = "Screen.width: " + Screen.width + "\n";
            text += "end.x: " + end.x + " start.x: " + start.x + "\n";
            // The distX label shows swipeDist, which is the dominant-axis distance or 0.
            text += "Swiped : " + swipeDirection + " distX : " + swipeDist +
                " distY: " + distYAbs + " time: " + swipeTime;
            debugText.GetComponent<Text>().text = text;
        }
        if (onSwipeEnd != null)
        {
            onSwipeEnd.Invoke(swipeDirection, swipeDist, swipeTime);
        }
    }

    //Update() is called once per frame
    void Update()
    {
        // Without touch support, the left mouse button stands in for a finger. The start position
        // is kept in a field because the press and the release happen in different frames.
        if (!Input.touchSupported)
        {
            if (Input.GetMouseButtonDown(0))
            {
                dragStartTime = Time.unscaledTime;
                startPositionNonTouch = Input.mousePosition;
                if (onSwipeStart != null)
                {
                    onSwipeStart.Invoke(new Vector2(Input.mousePosition.x, 
                                                    Input.mousePosition.y));
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (onUpdate != null)
                {
                    onUpdate.Invoke(new Vector2(Input.mousePosition.x, 
                                                Input.mousePosition.y));
                }
            }

            // This is a separate if rather than an else, so the release is checked regardless of
            // the branches above; the stored positions are zeroed after the check.
            if (Input.GetMouseButtonUp(0))
            {
                dragEndTime = Time.unscaledTime;
                endPositionNonTouch = Input.mousePosition;
                CheckForSwipe(startPositionNonTouch, endPositionNonTouch);
                startPositionNonTouch = endPositionNonTouch = Vector3.zero;
            }
        }
        else
        {
            // All active touches share one position list, and a Began on any touch clears it.
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    touchPositions.Clear();
                    dragStartTime = Time.unscaledTime;
                    // The start point is recorded so a touch that ends without moving still has
                    // endpoints. First and last are then the same point, which gives NONE.
                    touchPositions.Add(touch.position);
                    if (onSwipeStart != null)
                    {
                        onSwipeStart.Invoke(touch.position);
                    }
                }

                if (touch.phase == TouchPhase.Moved)
                {
                    touchPositions.Add(touch.position);
                    if (onUpdate != null)
                    {
                        onUpdate.Invoke(touch.position);
                    }
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    // A touch ending with no recorded positions returns, which also skips any
                    // remaining touches this frame.
                    if (touchPositions.Count == 0)
                        return;
                    fp = touchPositions[0];
                    lp = touchPositions[touchPositions.Count - 1];
                    dragEndTime = Time.unscaledTime;
                    CheckForSwipe(fp, lp);
                }
            }
        }
    }//Update()

    /// <summary>
    /// These are serializable subclasses so the generic UnityEvents can be shown and wired up in
    /// the Inspector.
    /// </summary>
    [System.Serializable]
    public class SwipeEvent : UnityEvent<string, float, float> { }

    [System.Serializable]
    public class UpdateEvent : UnityEvent<Vector2> { }
}//class SwipeDetector
