/*
 * Lands the prize wheel on the winning partner. At the prize, it takes over the drag speed of
 * WheelInteractionControl, searches for a friction whose decaying spin stops on that partner, and
 * plays that spin frame by frame. After the stop it shows the completion state and, 3.5 seconds
 * later, asks SpinSceneControl to claim the prize. Until a prize is available, it keeps feeding
 * speed into the interaction control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WheelController : MonoBehaviour
{
	public WheelStateControl anims;
	public GameObject spinObject;
	
	public List<ServerPartner> partners;
	
	Dictionary<string, float> fields;
	
	float degreesPerField = 18f;
	
    float degree = 18f;
    float nextDegree()
    {
        degree += degreesPerField * 2;
        return degree;
    }

	bool isPrizeAvailable = false;

																							   
	void Start()
	{
		fields = new Dictionary<string, float>(); 
		// partners must be set before Start runs. Example: 5 partners give 72 degrees each, with
		// centres at 36, 108, 180, 252 and 324. A duplicate id makes Add throw.
		float degreesPerPartner = 360f / partners.Count;
		for (var i = 0; i < partners.Count; i++)
		{
			fields.Add(partners[i].id,  degreesPerPartner * i +  degreesPerPartner / 2);
		}
	}

	
	public Vector3 GetFieldPositionInWorldSpace()
	{
		
		Vector3 pos;
		var angleInDegrees = targetDegrees;
		
		var angleInRad = angleInDegrees * Mathf.Deg2Rad;
		float x = Mathf.Cos(angleInRad);
		float y = Mathf.Sin(angleInRad);
		pos = new Vector3(x, y, 0)*5;
		pos = spinObject.transform.TransformPoint(pos);
		return pos;
	}
	
	float targetDegrees = 0;
	float rotationSpeed = 0;
	float friction = 0;
	bool isLandingOnField = false;
	// The landing in Update and its simulation stop at the same speed, so the wheel stops at the
	// predicted angle.
	const float STOPPED_ROTATION_SPEED = 0.003f;
	public void LandOnField(string partner)
	{
        
		// An id missing from fields throws KeyNotFoundException here.
		targetDegrees = fields[partner];
		
		var controls = spinObject.GetComponent<WheelInteractionControl>();
		rotationSpeed = controls.rotationSpeed;
		friction = controls.friction;
		// Destroy waits for the end of the frame; disabled, the control can't turn the wheel again first.
		controls.enabled = false;
		Destroy(controls);
		
		// A stop within 9 degrees of the centre counts as a hit, whatever the number of partners.
		float tolerance = degreesPerField * 0.5f;
		float initialRotation = spinObject.transform.localRotation.eulerAngles.y;
		friction = frictionToLandOnAngle(friction, targetDegrees, tolerance, initialRotation, rotationSpeed);
		isLandingOnField = true;
	}
	
	/// ROTATION SPEED MUST BE > 14 (on our init value)
	private static float frictionToLandOnAngle(float friction, float targetDegrees, float tolerance, float rotation, float rotationSpeed)
	{
		const float COUNTING_FRICTION = 0.0001f;
		const double MAX_USABLE_FRICTION = 0.6;

		// Tries frictions from the current one downward in steps of 0.0001 and returns the first
		// whose simulated stop lies within tolerance, measured the short way round. Starting from
		// 0.999, that is up to about 3990 simulations before it throws at 0.6.
		for(; friction > MAX_USABLE_FRICTION; friction -= COUNTING_FRICTION)
		{
			var angle = endAngleForFriction(friction, rotationSpeed, rotation);
			Debug.Log("Angle for " + friction + ": " + angle + " (tolerance " +Mathf.Abs(Mathf.DeltaAngle(angle,targetDegrees)) +")");

			if (Mathf.Abs(Mathf.DeltaAngle(angle,targetDegrees)) <= tolerance)
			{
				return friction;
			}
		}
		throw new System.Exception("No angle found :(");
	}
	
	private static float endAngleForFriction(float friction, float rotationSpeed, float rotation)
	{
		// Uses the same step order as Update: add the speed, then scale it by friction. Example:
		// speed 20 with friction 0.99 adds about 1999.7 degrees, so starting from 0 the result is
		// 199.7.
		for(; Mathf.Abs(rotationSpeed) > STOPPED_ROTATION_SPEED; rotationSpeed *= friction)
		{
			rotation += rotationSpeed;
		}
		return rotation % 360;
	}
	
	void Update()
	{
		if (isLandingOnField)
		{
			spinObject.transform.Rotate(new Vector3(0, rotationSpeed));
			rotationSpeed *= friction;
			
			if (Mathf.Abs(rotationSpeed) < STOPPED_ROTATION_SPEED)
			{
				isLandingOnField = false;
				
				anims.ShowState(WheelStateControl.STATE.SPIN_COMPLETED);

				StartCoroutine(OnWinScreen());
			}
			else if (Mathf.Abs(rotationSpeed) < 1.13f)
			{
				// Below 1.13 degrees per frame, the good luck label is sent away; this state is
				// requested again each frame until the stop.
				anims.ShowState(WheelStateControl.STATE.SPIN_SEMI_COMPLETED);
			}
			
		}
		else if(!isPrizeAvailable)
		{
			// With the control's friction at 0.999, the idle speed levels off near 5 degrees per
			// frame, where the added 0.005 equals the 0.1% lost.
			spinObject.GetComponent<WheelInteractionControl>().rotationSpeed += 0.005f;
		}
	}
	
	IEnumerator OnWinScreen()
	{
		yield return new WaitForSeconds(3.5f);
		
		GetComponent<SpinSceneControl>().ClaimPrize();
	}
	
	public void OnSpinStart()
	{
		if (isPrizeAvailable)
		{
			anims.ShowState(WheelStateControl.STATE.INTERACTING);
		}
	}

	public void OnSpinSuccess()
	{
		anims.ShowState(WheelStateControl.STATE.INTERACTION_SUCCESS);
	}

	public void OnSpinFail()
	{
		anims.ShowState(WheelStateControl.STATE.INTERACTION_FAIL);
	}
	
  public void ShowActiveState()
	{
      
		isPrizeAvailable = true;
		anims.ShowState(WheelStateControl.STATE.INTERACTION_PENDING);
	}
	
	public void ShowInactiveState()
	{
		isPrizeAvailable = false;
		anims.ShowState(WheelStateControl.STATE.NO_SPIN_AVAILABLE);
		spinObject.GetComponent<WheelInteractionControl>().isInactiveMode = true;
	}
}
