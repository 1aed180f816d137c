/*
 * Shows a pushed message from ControlCenter, with an optional hint reward and an optional link.
 * OnEnterPopup takes the message from param, and SetPushMessage fills the texts and itemAmount
 * from it. OnClickOK then plays a floating "+amount" animation. When that finishes, it marks the
 * message used, closes the popup half a second later, and opens the message's URL if it has one.
 * The scene lock taken before the animation when a URL exists is released only on that URL path.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Diagnostics;

public class PushGiftPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField]
	private tk2dCamera cam;
	[SerializeField]
	private GameObject curtain;
	
	public TextMesh description;
	public tk2dTextMesh rewardInfo;
	public tk2dTextMesh btnText;
	
	public GameObject rewardObject;
	public GameObject btnClose;
	
	public tk2dTextMesh itemAniCount;
	public BoxCollider btnCollider;
	
	private ControlCenter.Msg msg;
	private Vector3 itemAniCountPos;
	private int itemAmount;
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		msg = (ControlCenter.Msg)param;

		Debugger.Assert(msg != null, "PushMessagePopupHandler.OnEnterPopup : message is null");
		SetPushMessage();
	}

	public void OnLeavePopup()
	{
	}
	
	void Awake()
	{
		// The resting position is recorded once, so each OK tap can restart the floating count
		// from the same spot.
		itemAniCountPos = itemAniCount.gameObject.transform.localPosition;
	}
	
	void OnClickClose()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
		Scene.ClosePopup ("PushGiftPopup", null);
	}

	void OnEscape()
	{
		OnClickClose ();
	}

	void OnClickOK()
	{	
		BMSoundHelper.Play("se_btnclick", false, 1f);
				
		// Disabled so a second tap cannot start another sequence, which would call UseMessage
		// again. SetPushMessage is the code that turns it back on.
		btnCollider.enabled = false;

		SequenceParms parms = new SequenceParms()
			.OnComplete(() =>
			{
				ControlCenter.UseMessage(msg);
				TaskManager.DoSecondsAfter(() =>
				{
					Scene.ClosePopup("PushGiftPopup", null);
					if (!string.IsNullOrEmpty(msg.url))
					{
						Application.OpenURL(msg.url);
						Platform.SetRecoverPoint("PushPopup");
						Scene.Unlock();
					}
				}, 0.5f);
			});
			
        if(!string.IsNullOrEmpty(msg.url))
            Scene.Lock("Loading");

		itemAniCount.gameObject.SetActive(itemAmount > 0);

		Vector3 startPos = itemAniCountPos;
		itemAniCount.gameObject.transform.localPosition = itemAniCountPos;
		itemAniCount.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// The count rises one unit over 1 second and fades to transparent over the last half
		// second. The completion handler runs only after both steps.
		startPos.y = itemAniCountPos.y + 1;
		Sequence seq = new Sequence(parms);
		seq.Insert(0f, HOTween.To(itemAniCount.gameObject.transform, 1f, new TweenParms().Prop("localPosition", startPos)));
		seq.Insert(0.5f, HOTween.To(itemAniCount, 0.5f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f))));

		seq.Play();
	}

	void SetPushMessage()
	{
		// With neither item nor description, nothing here is updated, so the popup keeps its
		// earlier texts and button state.
		if (string.IsNullOrEmpty(msg.item) && string.IsNullOrEmpty(msg.desc))
			return;
		
		Debugger.Log("ControlCenter.ShowMessage - " + msg.idx);
		
		string descriptionText = WWW.UnEscapeURL(msg.desc);
	    
		// itemAmount is reset before parsing. If Convert.ToInt32 throws, the error is logged and
		// the amount stays 0, which hides the reward object below.
		itemAmount = 0;
		if (string.IsNullOrEmpty(msg.item) == false)
		{
			try
			{
				itemAmount = Convert.ToInt32(msg.amount);
				Debugger.Assert(itemAmount > 0, "ControlCenter.ShowMessage amount is Zero");
				Debugger.Assert(msg.item.Equals("hint"), "ControlCenter.Showmessage item not hint");
				// When the message has both a description and an item, a newline is added after
				// the description.
				descriptionText += string.IsNullOrEmpty(msg.desc) ? string.Empty : "\n";
		    }
			catch (Exception e)
			{
				Debugger.LogError("PushMessagePopup.SetPushMessage " + e.ToString());
			}
	
			// The raw amount string is shown, and the plural depends on the parsed value. For
			// example, "3" gives "x3 Hints" and "1" gives "x1 Hint".
			rewardInfo.text = "x" + msg.amount + " " + (itemAmount > 1 ? "Hints" : "Hint");
			itemAniCount.text = "+" + msg.amount;
		}
		
		if (!string.IsNullOrEmpty(msg.url))
		{
			btnText.text = "JOIN NOW";
		}
		else
		{
			btnText.text = "OK";
		}
		
		// The close button appears only when there is no reward, so a rewarded message can only be
		// dismissed through OK. Escape still closes it.
		rewardObject.SetActive(itemAmount > 0);
		btnClose.SetActive(itemAmount <= 0);
		itemAniCount.gameObject.SetActive (false);
		
		description.text = descriptionText;
		btnCollider.enabled = true;
	}
}
