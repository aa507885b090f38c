/*
 * On scene start, shows the app's pending prize and its partner logo in the redeem panel.
 */
using UnityEngine;

public class WinSceneController : MonoBehaviour {

	public RedeemCodePanel redeemPanel;

	void Start () {
        var prize = MApp.instance.pendingPrize;
        print("## SHOW WIN SCREEN FOR PRIZE ##");
        redeemPanel.showPrizeScreen(prize);
        redeemPanel.showLogo(prize.partner);
    }
}
