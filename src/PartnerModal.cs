/*
 * A partner offer modal. show fills the logo, title, description and an expiry label, keeps the
 * read-more link, then opens and animates in. Close scales out, and read-more opens the stored
 * link in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PartnerModal : Panel
{
	[SerializeField,Header("PartnerModal")]
	private GameObject background;
	[SerializeField]
	private GameObject contents;
	[SerializeField]
	private Image logo;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text expiration;
	[SerializeField]
	private Text description;
	[SerializeField]
	private Button readMoreButton;
	[SerializeField]
	private Button closeButton;

	private URL readMoreLink;



	public override void Start()
	{
		base.Start();

		closeButton.onClick.AddListener(delegate
		{
			animateOut();
		}
		);
		readMoreButton.onClick.AddListener(delegate
		{
			Application.OpenURL(readMoreLink.link);
		});
	}

	public void show(Sprite logo, string title, DateTime expiration, string description, URL readMore, URL terms)
	{
		this.logo.sprite = logo;
		this.title.text = title;
		this.description.text = description;
		// A past expiry shows a fixed label; a future one shows "Indtil" followed by a short
		// time-until string.
		if (expiration < DateTime.Now)
		{
			this.expiration.text = "Udløbet";
		}
		else
		{
			this.expiration.text = "Indtil " + TimeDifference.timeBetween(DateTime.Now, expiration, TimeDifference.Style.Short, true);
		}
		// Kept so the read-more click handler can open it later.
		readMoreLink = readMore;
		// An empty link hides the button, so a click never opens an empty address.
		bool shouldReadMoreBtnShow = readMore.link.Length > 0;
		readMoreButton.gameObject.SetActive(shouldReadMoreBtnShow);
		// Open comes before animateIn so the panel is active while it animates.
		Open();
		animateIn();
	}
	private void animateIn()
	{
		float length = 0.5f;
		CustomAnimator.Fade(background, 0F, 1f, length);
		CustomAnimator.Scale(contents, 0F, 1f, length);
	}
	private void animateOut()
	{
		float length = 0.5f;
		CustomAnimator.Fade(background, 1F, 0f, length);
		CustomAnimator.Scale(contents, 1F, 0f, length, "Close", gameObject);
	}
}
