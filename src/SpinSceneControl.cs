/*
 * Sets up the spin scene by giving the wheel the active partners and their icons, then asks the
 * server for a pending spin. A result is stored as the pending prize and shows the active wheel,
 * while a failure shows the inactive wheel. LandOnPrize and ClaimPrize are the later steps of a
 * spin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;
using System.Linq;

public class SpinSceneControl : MonoBehaviour
{
	public WheelController wheelController;
	public WheelRenderer wheelRenderer;
	
	void Start()
	{
		var partners = MApp.instance.GetStatus().partners.Where(p => p.active).ToList();
		
		wheelController.partners = partners;
		
		// Built from the same filtered list, so the logos keep the partners' order.
		wheelRenderer.logos = partners.Select(p => p.wheelIcon).ToList();
		wheelRenderer.ReloadLogos();
				
		ParseServer server = MApp.instance.server;
		Task<ServerPrize> task = server.getPendingSpin();
		task.ContinueOn(server.queue, onPendingSpin);
	}
	
	public void LandOnPrize()
	{
		
		string partnerId = MApp.instance.pendingPrize.partner.id;
		wheelController.LandOnField(partnerId);
	}
	
	public void onPendingSpin(Task<ServerPrize> task)
	{
      	// Unity reports a destroyed object as null, so this drops the answer if the scene was left
      	// before the server replied.
      	if (this == null)
        {
          return;
        }
      
		try
		{
			Debug.Log(task.Result);
			MApp.instance.pendingPrize = task.Result;
			ShowSpinState();
		}
		catch (System.AggregateException e)
		{
			Debug.Log("Getting pending spins failed: " + e.InnerExceptions.First().Message);
			
			ShowInactiveState();
		}
	}
	
	public void ClaimPrize()
	{
		SceneManager.LoadScene(MAppConstants.SCENE_WIN);
	}
	
	public void ShowSpinState()
	{
		print("active wheel state");
		wheelController.ShowActiveState();
	}
	
	public void ShowInactiveState()
	{
		print("inactive wheel state");
		wheelController.ShowInactiveState();
	}
}
