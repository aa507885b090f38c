/*
 * Snaps a horizontal ScrollRect to whole pages. setupPages lays the content's children side by
 * side, one canvas width apart. The drag handlers track how far the normalized position moved
 * between drag events, and on release that position plus twice the last movement is rounded to the
 * nearest page. Update then animates there over 0.3 seconds along the curve. With autoscroll on
 * and no drag in progress, Update moves to the next page, wrapping to the first, after 5 idle
 * seconds, or 10 after a user drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollPaging : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
{
	[HideInInspector]
	public ScrollRect scrollRect;
	
	float width = 0;
	/// <summary>
	/// Null whenever no drag is in progress; Update's autoscroll check relies on this.
	/// </summary>
	float? previousOffset;
	/// <summary>
	/// Change in normalized position between the last two drag events, not a per-second rate.
	/// </summary>
	float scrollVelocity;
	
	struct ScrollTo {
		internal float fromOffset, toOffset, startTime;
	}
	
	float lastInteraction;
	bool hasUserInteraction;
	ScrollTo? scroll;

	[SerializeField]
	AnimationCurve curve;
	[SerializeField]
	bool autoscroll;
	
	public System.Action<int> switchedToPage;
	
	void Awake ()
	{
		scrollRect = GetComponent<ScrollRect>();

		lastInteraction = Time.timeSinceLevelLoad;
	}

	public void setupPages() {
		// Truncated to a whole number; relies on scrollRect having been set in Awake.
		width = (int)GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x;
		var i = 0;
		for (; i < scrollRect.content.childCount; i++) {
			var child = scrollRect.content.GetChild(i);
			child.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * width, 0);
		}
		var newSize = scrollRect.content.GetComponent<RectTransform>().sizeDelta;
		// After the loop i equals the child count, so 4 pages at width 1080 give a content width
		// of 4320.
		newSize.x = i * width;
		scrollRect.content.GetComponent<RectTransform>().sizeDelta = newSize;
	}
	
	public void OnBeginDrag (PointerEventData eventData)
	{
		// Dropping the running animation keeps it from fighting the finger.
		this.scroll = null;
		this.previousOffset = scrollRect.horizontalNormalizedPosition;
	}
	
	public void OnDrag (PointerEventData eventData)
	{
		if (this.previousOffset.HasValue) {
			this.scrollVelocity = scrollRect.horizontalNormalizedPosition - this.previousOffset.Value;
		}
		this.previousOffset = scrollRect.horizontalNormalizedPosition;
	}
	
	public void OnEndDrag (PointerEventData eventData)
	{
		var count = scrollRect.content.childCount - 1;
		// Example: position 0.4 with velocity 0.05 gives 0.5; with 5 children count is 4,
		// Mathf.Round(2) / 4 lands on 0.5, page 2.
		var offset = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition + scrollVelocity * 2);

		scroll = new ScrollTo {
			fromOffset = scrollRect.horizontalNormalizedPosition,
			toOffset = count > 0 ? Mathf.Round(offset * count) / count : 0,
			startTime = Time.timeSinceLevelLoad
		};
		previousOffset = null;
		scrollVelocity = 0;

		if (switchedToPage != null) {
			switchedToPage((int)Mathf.Round(offset * count));
		}
		
		this.hasUserInteraction = true;
		this.lastInteraction = Time.timeSinceLevelLoad;
	}

	void scrollToPage(int page) {
		var count = scrollRect.content.childCount - 1;
		var offset = scrollRect.horizontalNormalizedPosition;

		scroll = new ScrollTo {
			fromOffset = offset,
			toOffset = count > 0 ? (1f / count) * page : 0,
			startTime = Time.timeSinceLevelLoad
		};

		if (switchedToPage != null) {
			switchedToPage(page);
		}
	}
	
	void Update () {
		if (scroll.HasValue) {
			var s = scroll.Value;
			
			// Cleared once the previous frame was past the end, so the target itself has been set.
			if (Time.timeSinceLevelLoad - Time.deltaTime > s.startTime + 0.3f) {
				scroll = null;
				return;
			}
			
			float curvePos = this.curve.Evaluate((Time.timeSinceLevelLoad - s.startTime) / 0.3f);
			
			scrollRect.horizontalNormalizedPosition = s.fromOffset + (s.toOffset - s.fromOffset) * curvePos;
		}

		if (autoscroll && previousOffset == null) {
			if (Time.timeSinceLevelLoad - lastInteraction > (hasUserInteraction ? 10 : 5)) {
				hasUserInteraction = false;

				lastInteraction = Time.timeSinceLevelLoad;
				var count = scrollRect.content.childCount - 1;
				var offset = scrollRect.horizontalNormalizedPosition;
				var index = (int)Mathf.Round(offset * count);
				// The modulo wraps the last page back to page 0.
				scrollToPage((index + 1) % scrollRect.content.childCount);
			}
		}
	}
}
