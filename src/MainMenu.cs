using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu bar with the player's prize and ticket counts. On the camera scene it also holds the
/// front page: the campaign's title pages and the active partners.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public Text prizesCount;
    public Text ticketsCount;

    public ScrollPaging titlePages;
    public SlideIndexIndicator pageIndicator;
    public TitlePage titlePagePrefab;
    public Transform partnerList;
    public Button partnerPrefab;
    public PartnerModal partnerModal;

    void Start()
    {
        updateNumbers();
        if (titlePages != null)
        {
            showFrontPage();
        }
    }

    void showFrontPage()
    {
        var status = MApp.instance.GetStatus();
        foreach (var frontpage in status.frontpages)
        {
            var page = Instantiate(titlePagePrefab);
            page.transform.SetParent(titlePages.scrollRect.content, false);
            page.setData(frontpage.smallTitle, frontpage.bigTitle, frontpage.imageLink);
        }
        titlePages.setupPages();
        pageIndicator.setPages(status.frontpages.Count);
        titlePages.switchedToPage = pageIndicator.SetIndex;

        foreach (var partner in status.partners.Where(p => p.active))
        {
            var logo = Instantiate(partnerPrefab);
            logo.transform.SetParent(partnerList, false);
            logo.image.sprite = partner.logo;
            logo.onClick.AddListener(() => partnerModal.show(partner.logo, partner.name, partner.endDate, partner.description, partner.detailsLink, partner.termsLink));
        }
    }

    public void updateNumbers()
    {
        var user = MApp.instance.server.currentUser();
        prizesCount.text = user.prizes.ToString();
        ticketsCount.text = user.tickets.ToString();
    }

    public void Disable(bool disabled)
    {
        foreach (var button in GetComponentsInChildren<Button>(true))
        {
            button.interactable = !disabled;
        }
    }
}
