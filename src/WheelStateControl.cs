/*
 * Turns each wheel STATE into shows, hides and iTween animations of the wheel, the spin
 * instructions, the good luck label, the lights and the main camera. Start hides the four objects,
 * so nothing is visible until a state arrives. Tween delays are chosen so effects follow each
 * other: the wheel flies in and turns, and then the instructions grow in. The success state's
 * camera tween ends by sending LandOnPrize to this GameObject, which hands control back to the
 * spin logic.
 */
using UnityEngine;
using System.Collections;

public class WheelStateControl : MonoBehaviour
{
	[Range(0,3)]
	public float animationInTimeForActiveState = 1.5f;
	
	public GameObject wheelObject;
	public GameObject spinInstructions;
	public GameObject goodLuck;
	public GameObject noSpin;
	
	public Light baseLight;
	public Light pointLight1;
	public Light pointLight2;
	
	public GameObject confettiPrefab;
	
	
	void Start()
	{
		spinInstructions.SetActive(false);
		goodLuck.SetActive(false);
		wheelObject.SetActive(false);
		noSpin.SetActive(false);
	}
	
	public void ShowState(STATE state)
	{
		
		if (state == STATE.INTERACTING)
		{
			InstructionsDisappear();
			
			InteractionCamera();
		}
		else if (state == STATE.INTERACTION_FAIL)
		{	
			// back to init
			InstructionsReAppear();
			
			DefaultCamera(.5f);
		}
		else if (state == STATE.INTERACTION_SUCCESS)
		{
			spinInstructions.SetActive(false);
			
			// A delay of 1.2 seconds lets the label appear partway through the 2.2 second camera
			// move started below.
			ShowGoodLuck(0.5f + 0.7f);
			
			string onDone = "LandOnPrize";
			// iTween sends this name as a message to this GameObject when the camera arrives, so a
			// component there with a LandOnPrize method, such as SpinSceneControl, starts the
			// landing.
			SpinInProgressCamera1(onDone);
		}
		else if (state == STATE.INTERACTION_PENDING)
		{
			
			wheelObject.SetActive(true);
			
			
			MoveIn();
			RotateIn();
			
			InstructionsAppear();
		}
		else if (state == STATE.SPIN_SEMI_COMPLETED)
		{
			DisappearGoodLuck();
		}
		else if (state == STATE.SPIN_COMPLETED)
		{
			// Confetti appears at a fixed world position, not relative to the wheel.
			Instantiate(confettiPrefab, new Vector3(0, 13, 0) , Quaternion.identity);
			
		}
		else if (state == STATE.NO_SPIN_AVAILABLE)
		{

			
			// For the inactive look, two lights are switched off and the wheel drifts in over 3
			// seconds, with no instructions shown.
			pointLight1.gameObject.SetActive(false);
			baseLight.gameObject.SetActive(false);
			
			wheelObject.SetActive(true);
			
			MoveInSlow();
			noSpin.SetActive(true);
		}
		
	}
	
	void Update()
	{
		
	}
	
	public enum STATE {INTERACTION_PENDING,INTERACTING, INTERACTION_FAIL, INTERACTION_SUCCESS, SPIN_COMPLETED, SPIN_SEMI_COMPLETED, NO_SPIN_AVAILABLE};
	
	void MoveInSlow()
	{
		Vector3 pos = wheelObject.transform.position;
		// MoveFrom starts the wheel 50 units further along z and animates it back to where it
		// stands now.
		var targetPos = new Vector3(pos.x, pos.y, pos.z + 50);
		
		var moveInHashtable = new Hashtable();
		moveInHashtable.Add("time", 3f);
		moveInHashtable.Add("delay", 0f );
		moveInHashtable.Add("position",  targetPos );
		moveInHashtable.Add("EaseType",  "easeOutQuart" );

		iTween.MoveFrom(wheelObject, moveInHashtable);		
	}
	
	void MoveIn()
	{
		Vector3 pos = wheelObject.transform.position;
		var targetPos = new Vector3(pos.x, pos.y, pos.z + 50);
		
		var moveInHashtable = new Hashtable();
		// Ends 0.2 seconds before the rotation, which runs for the full
		// animationInTimeForActiveState.
		moveInHashtable.Add("time", animationInTimeForActiveState - 0.2f);
		moveInHashtable.Add("delay", 0f );
		moveInHashtable.Add("position",  targetPos );
		moveInHashtable.Add("EaseType",  "easeOutBack" );

		iTween.MoveFrom(wheelObject, moveInHashtable);		
	}
	
	void RotateIn()
	{
		var rotateInHashtable = new Hashtable();
		rotateInHashtable.Add("time", animationInTimeForActiveState);
		rotateInHashtable.Add("delay", 0f );
		// iTween's RotateBy counts in full turns, so a y of 2 is two turns about Y.
		rotateInHashtable.Add("y", 2f );
		rotateInHashtable.Add("EaseType",  "easeOutBack" );

		iTween.RotateBy(wheelObject, rotateInHashtable);
	}
	
	void InstructionsAppear()
	{
		var instructionsHashtable = new Hashtable();
		instructionsHashtable.Add("time",  0.3f );
		// With the default 1.5 seconds, the instructions start growing at 1.6 seconds, after the
		// wheel has moved and turned in.
		instructionsHashtable.Add("delay",  animationInTimeForActiveState + 0.1f );
		instructionsHashtable.Add("y", 0.0f );
		instructionsHashtable.Add("x",  0.0f );
		instructionsHashtable.Add("EaseType",  "easeOutCubic" );
		// Calls SetActive(true) on the instructions once the tween ends, so they stay shown.
		instructionsHashtable.Add("oncomplete", "SetActive" );
		instructionsHashtable.Add("oncompletetarget", spinInstructions );
		instructionsHashtable.Add("oncompleteparams", true );
		// Activated first so the tween can run; ScaleFrom grows it from zero x and y to its
		// current scale.
		spinInstructions.SetActive(true);
		iTween.ScaleFrom(spinInstructions, instructionsHashtable);
	}
	
	void InstructionsReAppear()
	{
		var instructionsHashtable = new Hashtable();
		instructionsHashtable.Add("time",  0.3f );
		instructionsHashtable.Add("delay",  0.2f );
		// Scales back to 1 after InstructionsDisappear shrank it, waiting 0.2 seconds first.
		instructionsHashtable.Add("y", 1f );
		instructionsHashtable.Add("x",  1f);
		instructionsHashtable.Add("EaseType",  "easeOutCubic" );
		instructionsHashtable.Add("oncomplete", "SetActive" );
		instructionsHashtable.Add("oncompletetarget", spinInstructions );
		instructionsHashtable.Add("oncompleteparams", true );
		spinInstructions.SetActive(true);
		iTween.ScaleTo(spinInstructions, instructionsHashtable);
	}
	
	void InstructionsDisappear()
	{
		var instructionsHashtable = new Hashtable();
		instructionsHashtable.Add("time",  0.3f );
		instructionsHashtable.Add("y", 0.0f );
		instructionsHashtable.Add("x",  0.0f );
		// easeInBack swells slightly before shrinking to zero; the object stays active at zero
		// scale.
		instructionsHashtable.Add("EaseType",  "easeInBack" );
		iTween.ScaleTo(spinInstructions, instructionsHashtable);
	}
	
	void InteractionCamera()
	{
		var interactionCamHashtable = new Hashtable();
		interactionCamHashtable.Add("time",  1.2f );
		// Only y is given, so the camera moves to world y -1 and keeps its x and z.
		interactionCamHashtable.Add("y", -1f );
		interactionCamHashtable.Add("EaseType",  "easeInOutCubic" );
		iTween.MoveTo(Camera.main.gameObject, interactionCamHashtable);
	}
	
	void SpinInProgressCamera1(string oncomplete = null)
	{
		var spinInProgressCam1Hashtable = new Hashtable();
		spinInProgressCam1Hashtable.Add("time",  2.2f );
		spinInProgressCam1Hashtable.Add("delay",  0f );
		spinInProgressCam1Hashtable.Add("y", 4f );
		spinInProgressCam1Hashtable.Add("x",  0.0f );
		spinInProgressCam1Hashtable.Add("z",  -13f );
		spinInProgressCam1Hashtable.Add("EaseType",  "easeInOutCubic" );
		
		if (oncomplete != null)
		{
			spinInProgressCam1Hashtable.Add("oncomplete", oncomplete );
			spinInProgressCam1Hashtable.Add("oncompletetarget", base.gameObject );
		}
		iTween.MoveTo( Camera.main.gameObject, spinInProgressCam1Hashtable);
	}
	
	void DefaultCamera(float time)
	{
		var defaultCamHashtable = new Hashtable();
		defaultCamHashtable.Add("time",  time );
		defaultCamHashtable.Add("y", 1f );
		defaultCamHashtable.Add("x",  0.0f );
		// Moves the camera to (0, 1, -20) in the given time; a failed drag passes 0.5 seconds.
		defaultCamHashtable.Add("z",  -20f);
		defaultCamHashtable.Add("EaseType",  "easeInOutCubic" );
		iTween.MoveTo( Camera.main.gameObject, defaultCamHashtable);
	}
	
	void ShowGoodLuck(float delay)
	{
		var goodLuckHashtable = new Hashtable();
		goodLuckHashtable.Add("time",  1.2 );
		goodLuckHashtable.Add("delay",  delay );
		goodLuckHashtable.Add("y", 0.0f );
		goodLuckHashtable.Add("x",  0f);
		goodLuckHashtable.Add("EaseType",  "easeOutCubic" );
		
		goodLuck.SetActive(true);
		iTween.ScaleFrom(goodLuck, goodLuckHashtable);
	}
	
	void DisappearGoodLuck()
	{
		var goodLuckHashtable = new Hashtable();
		goodLuckHashtable.Add("time",  0.8 );
		goodLuckHashtable.Add("x", 0.0f );
		goodLuckHashtable.Add("y",  0f);
		goodLuckHashtable.Add("EaseType",  "easeInBack" );
		
		
		// Shrinks the label to zero x and y without deactivating it.
		iTween.ScaleTo(goodLuck, goodLuckHashtable);
	}
	
}
