/*
 * Lets the player turn an object about its Y axis by dragging with the mouse or touch, and lets it
 * coast afterwards. While dragging, the object eases toward the pointer's angle, and rotationSpeed
 * records the per-frame change. On release, a speed above minRotationSpeedForSpin raises
 * onSpinSuccess and sets spinInProgress, which stops friction and input. A slower release raises
 * onSpinFail, and isInactiveMode raises neither.
 */
using UnityEngine;
using UnityEngine.Events;

public class WheelInteractionControl : MonoBehaviour
{	
	public UnityEvent onSpinStart;
	public UnityEvent onSpinFail;
	public UnityEvent onSpinSuccess;
	
	public Collider collider;
	private Vector3 startPos;
	bool isInteracting = false;
	bool spinInProgress = false;
	
	float baseAngle;
	Quaternion lastRot;
	public float rotationSpeed = 0;
	
	[Range(0,1)]
	public float dragDelay = 0.01f;
	
	[Range(0,1)]
	public float dragDelayModifier = 0.12f;
	
	[Range(0,1)]
	public float maxDragDelay = 0.7f;
	
	[Range(0,1)]
	public float friction = 0.999f;
	
	public float minRotationSpeedForSpin = 14;
	
	public bool isInactiveMode = false;
	
	float dragSlerp = 0;
	
	void Start()
	{
		
	}

	void handleDragEnd()
	{
		isInteracting = false;
		
		if (!isInactiveMode)
		{
			// SPIN
			if (Mathf.Abs(rotationSpeed) > minRotationSpeedForSpin)
			{
				spinInProgress = true;
				if (onSpinSuccess != null)
				{
					onSpinSuccess.Invoke();
				}
			}
			else if (onSpinFail != null)
			{
				onSpinFail.Invoke();
			}
		}
	}

    void handleDragProgress()
    {
        var objectScreenPoint = Camera.main.WorldToScreenPoint(transform.position);

        var direction = Input.mousePosition - objectScreenPoint;
        var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - baseAngle;
        // The slerp factor grows each frame, so the object lags the pointer at first. With the
        // defaults it runs 0.01, 0.13, 0.25, 0.37, 0.49 and 0.61, then stays at 0.7.
        this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.AngleAxis(angle, new Vector3(0f, -1f, 0f)), dragSlerp);

        dragSlerp = dragSlerp + dragDelayModifier;
        dragSlerp = Mathf.Min(dragSlerp, maxDragDelay);
        // Speed is the Euler y change over one frame, taken the short way across 0/360.
        rotationSpeed = Mathf.DeltaAngle(lastRot.eulerAngles.y, this.transform.localRotation.eulerAngles.y);
        lastRot = this.transform.localRotation;
    }

	void handleDragStart()
	{
		dragSlerp = dragDelay;
        
        print("handledrag start");
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(startPos);
		// Only a press that hits this collider starts a drag.
		if (collider.Raycast(ray, out hit, 10000.0f))
		{
            Debug.Log("Hit detected on object " + name + " at point " +hit.point);
            if (hit.transform.gameObject == collider.gameObject)
            {
                isInteracting = true;

                var objectScreenPoint = Camera.main.WorldToScreenPoint(transform.position);
                var direction = Input.mousePosition - objectScreenPoint;
                baseAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // baseAngle is the pointer angle minus the object's current angle, so the first
                // drag target equals the present rotation and the object doesn't jump.
                baseAngle -= Mathf.Atan2(transform.right.y, transform.right.x) * Mathf.Rad2Deg;
                lastRot = this.transform.localRotation;

                if (onSpinStart != null)
                {
                    onSpinStart.Invoke();
                }
            }
        }
	}
	
	void Update()
	{
		if (!isInteracting)
		{
			this.transform.Rotate(new Vector3(0, rotationSpeed));
			// After a successful spin, friction is no longer applied, so the speed stays fixed
			// until another component takes over.
			if (!spinInProgress)
			{
				rotationSpeed *= friction;
			}
		}

		if (!spinInProgress)
		{
			if (!Input.touchSupported)
			{
				
				if (Input.GetMouseButtonDown(0))
				{
					startPos = Input.mousePosition;
					handleDragStart();
				}
				else if (Input.GetMouseButton(0) && isInteracting)
				{
					handleDragProgress();
				}
				if (Input.GetMouseButtonUp(0) && isInteracting)
				{
					handleDragEnd();
				}
			}
			else
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Began)
					{
						// Each new touch restarts the drag from the first touch's position.
						startPos = Input.GetTouch(0).position;
						handleDragStart();
					}
					else if (touch.phase == TouchPhase.Ended && isInteracting)
					{
						handleDragEnd();
					}
					else if(touch.phase == TouchPhase.Moved)
					{
								
					}
				}
				// Runs every frame while interacting, whether or not a touch moved.
				if (isInteracting)
				{
					handleDragProgress();
				}
			}
		}
	}
}
