/*
 * Asks the player to confirm leaving play. OK closes the popup with true, while the close button
 * and escape close it with false.
 */
using UnityEngine;
using PriveLio;

public class PlayExitPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField]
	private tk2dCamera cam;
	[SerializeField]
	private GameObject curtain;
	
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
	}

	public void OnLeavePopup()
	{
	}

	void OnClickClose()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
	    Scene.ClosePopup("PlayExitPopup", false);
	}

	void OnClickOk()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
	    Scene.ClosePopup("PlayExitPopup", true);
	}

	void OnEscape()
	{
	    Scene.ClosePopup("PlayExitPopup", false);
	}
}
