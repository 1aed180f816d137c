/*
 * Celebrates clearing the current package with a staged pop-in animation. It can also show an
 * extra unlock message, which arrives as a string param. OnEnterPopup collapses the animated parts
 * to zero scale and picks one of two layouts. It then starts coClearPopupAnimation, which grows
 * them back in on a fixed timeline, while the star backgrounds fade in and out until OnLeavePopup
 * stops them. Both buttons close with true. The static closeMessage tells them apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PackageClearPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField] private tk2dCamera cam;
	[SerializeField]
	private GameObject curtain;
	
	/// <summary>
	/// Reset to "Ok" on every entry and set to "Replay" just before closing. Both buttons pass true
	/// to ClosePopup, so this field is the only difference between them.
	/// </summary>
	public static string closeMessage;
	public GameObject star;
	public GameObject ribbon;
	public GameObject btnRoot;
	public GameObject messageRoot;
	public tk2dTextMesh title;
	public tk2dTextMesh message2;
	public tk2dSprite clearstarbg;
	public tk2dSprite clearstarbg2;		
	
	public Transform unlockParent;
	public Transform keyIcon;
	public tk2dSprite shine;
	public tk2dTextMesh unlockMessage;
	public GameObject messageRoot2;
	public GameObject messageRoot1;
	public GameObject coloredPapaer;
	
	private List<Data.Package> packageList;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		closeMessage = "Ok";
		star.SetActive(true);

		// Everything set to zero scale here is grown back in by the coroutine's Popup calls or
		// tweens. Skipping this would show the parts at full size before the animation starts.
		title.gameObject.transform.localScale = Vector3.zero;
        star.gameObject.transform.localScale = Vector3.zero;
        messageRoot.gameObject.transform.localScale = Vector3.zero;
        clearstarbg.gameObject.transform.localScale = Vector3.zero;
        clearstarbg2.gameObject.transform.localScale = Vector3.zero;

		message2.text = string.Format("\"{0}\" Package!", DataContainer<Data.Root>.Data.currentPackage.display);
		message2.Commit();

		// A null or empty param gives the compact layout with the second message hidden. Any other
		// string is shown as the unlock message, and the buttons move lower to make room.
		if (string.IsNullOrEmpty((string)param))
		{
			messageRoot2.SetActive(false);
			btnRoot.gameObject.transform.localPosition = new Vector3(0f, -4.1f, 0f);
			messageRoot1.transform.localPosition = new Vector3(0f, -0.76f, 0f);
		}
		else
		{
			unlockParent.localPosition = Vector3.zero;
			unlockMessage.text = (string)param;
			unlockMessage.Commit();
			
			messageRoot2.SetActive(true);
			btnRoot.gameObject.transform.localPosition = new Vector3(0f, -6.34f, 0f);
			messageRoot1.transform.localPosition = new Vector3(0f, -0.7f, 0f);

			// Centres the text and shine pair under its parent. For example, if the text's right
			// edge is at 3 and the shine's left edge is at -1, the centre is 1, and the parent
			// moves to -1.
			Bounds bnd = unlockMessage.GetEstimatedMeshBoundsForString(unlockMessage.text);
			float centerX = (bnd.max.x + shine.GetUntrimmedBounds().min.x) * 0.5f;
			
			unlockParent.localPosition = new Vector3(-centerX, 0f, 0f);
			
		}
		
		btnRoot.gameObject.transform.localScale = Vector3.zero;
		// The ribbon starts with zero width and half height, and the coroutine's first tween opens
		// it to full size.
		ribbon.gameObject.transform.localScale = new Vector3(0f, 0.5f, 1f);

		StartCoroutine(coClearPopupAnimation());
	    CommonAnimation.StartFadeInOutAnimation(clearstarbg, 1f);
	    CommonAnimation.StartFadeInOutAnimation(clearstarbg2, 1.2f);
	}

	public void OnLeavePopup()
	{
		CommonAnimation.StopFadeInOutAnimation(clearstarbg);
	    CommonAnimation.StopFadeInOutAnimation(clearstarbg2);
	}

	void OnClick_ok()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);

		Scene.ClosePopup("PackageClearPopup", true);
	}

	void OnClickReplay()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
			
		closeMessage = "Replay";
		Scene.ClosePopup("PackageClearPopup", true);
	}

	/// <summary>
	/// Timeline: the ribbon opens at 0, the sound plays and the star and title pop at 0.2, the
	/// backgrounds pop at 0.3, and the message and confetti appear at 0.4. The buttons scale in
	/// from 0.9 for half a second.
	/// </summary>
	private IEnumerator coClearPopupAnimation()
	{
		HOTween.To(ribbon.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.2f);	
		
		BMSoundHelper.Play("se_packageclear", false, 1f);
		star.gameObject.Popup(0.5f);
		title.gameObject.Popup(0.5f);
		
		yield return new WaitForSeconds(0.1f);
        clearstarbg.gameObject.Popup(0.5f);
		clearstarbg2.gameObject.Popup(0.5f);

		yield return new WaitForSeconds(0.1f);
       	messageRoot.gameObject.Popup(0.5f);

		coloredPapaer.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);

		HOTween.To(btnRoot.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
	    yield return new WaitForSeconds(0.3f);	
	}
}
