/*
 * Tweens the target's z rotation from startPos to endPos with iTween.ValueTo, which calls
 * MoveGuiElement on this object with each interpolated angle. startPos is taken from the target's
 * current rotation at Start unless useCurrentPositionAtStart is off. With playOnceOnly set, only
 * the first UIAnimation call plays.
 */
using UnityEngine;

public class UIAnimationRotate : MonoBehaviour {

	public GameObject target;
	public string easeType = "easeOutCubic";
	public float time = 0.2f;
	public float endPos;
	public float startPos;
	public float delay;
	public bool useCurrentPositionAtStart = true;
	public bool playOnceOnly;
	private bool hasPlayed;
	private RectTransform rt;
	
	void Start()
	{
		rt = target.GetComponent<RectTransform>();
		if(useCurrentPositionAtStart)
		{
			startPos = rt.rotation.eulerAngles.z;
		}
	}
	public void UIAnimation()
	{
		bool play = true;
		if(playOnceOnly && hasPlayed)
		{
			play = false;
		}
		if(play)
		{
			// The "onupdate" name is looked up as a string, so renaming MoveGuiElement would
			// silently stop the rotation.
			iTween.ValueTo(gameObject,
			               iTween.Hash(	"time",  time,
			            				"delay", delay,
			                            "from",	startPos,
			                            "to",	endPos,
			                            "onupdatetarget", gameObject,
			                            "onupdate", "MoveGuiElement",
			                            "EaseType", easeType
			                            )
			               					);
		}
		// Set even on a skipped call; it only matters when playOnceOnly is on.
		hasPlayed = true;
	}
	
	public void MoveGuiElement(float rotation) 
    {
        // Replaces the whole rotation, zeroing any x or y tilt.
        target.GetComponent<RectTransform>().rotation = Quaternion.Euler(0,0,rotation);
	}
	void Update () 
    {
        
	}
}
