/*
 * Celebrates completed quests, grants their hint reward, and animates the hint counter up to the
 * new balance. param is an object array. Its first element is "self" with one Data.Quest, or "all"
 * with an array of QuestCompleteWidgetHandler. Both cases set the texts, read the hint balance
 * into animationCount before calling Wallet.Gain, and save each quest as received.
 * coClearPopupAnimation then turns a gift into a hint and finally tweens animationCount to the
 * count Wallet reports at that point. OnLeavePopup requests quest sync loads and saves and stops
 * the background fades.
 */
using UnityEngine;
using System;
using System.Collections;
using PriveLio;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class QuestCompletePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField]
	private tk2dCamera cam;
	[SerializeField]
	private GameObject curtain;
	
	public GameObject title;
	public GameObject desc;
	public GameObject hint;
	public GameObject gift;
	public GameObject ribbon;
	public GameObject btnRoot;
	public tk2dSprite clearstarbg;
	public tk2dSprite clearstarbg2;
	public GameObject coloredPaper;
	public tk2dTextMesh message1;
	public tk2dTextMesh message3;
	public tk2dTextMesh hintCount;

	public GameObject ribbonRoot;
	public GameObject messageRoot;
	
	public GameObject particle;
	public GameObject particleRoot;
    public tk2dTextMesh hintAnimationText;
    
	private Data.Quest quest;
	
	/// <summary>
	/// The tween at the end of the coroutine addresses this field by the name "animationCount", so
	/// it cannot be renamed on its own.
	/// </summary>
	[HideInInspector] public int animationCount;
	
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		object[] args = (object[]) param;
		if (((string)args[0]).Equals("self"))
		{
		    quest = (Data.Quest) args[1];
	
			message1.text = string.Format("Completed the \"{0}\" Quest", quest.title);
		    message1.Commit();
		    message3.text = quest.rewardCount > 1 ? quest.rewardCount + " Hints" : quest.rewardCount + " Hint";
		    message3.Commit();

            // Read before Wallet.Gain, so the counter starts from the old balance. For example,
            // with 5 hints and a reward of 3, the text first shows "x5" and is later tweened
            // towards the new count.
            animationCount = Wallet.GetItemCount("hint");
            hintAnimationText.text = string.Format("x{0}", Wallet.GetItemCount("hint"));
            hintAnimationText.Commit();
            
            hintCount.text = quest.rewardCount + string.Empty;
            hintCount.Commit();

			// The quest is marked received and saved only after the reward is granted.
			Wallet.Gain(quest.reward, quest.rewardCount, null);
		    
		    quest.record.isRecive = true;
		    quest.SaveContext();
		}
		else if (((string)args[0]).Equals("all"))
		{
	        QuestCompleteWidgetHandler[] questWidgetList = (QuestCompleteWidgetHandler[]) args[1];
			
			message1.text = string.Format("Completed the {0} Quests", questWidgetList.Length);
			message1.Commit();
			// Rewards from all widgets are added together. The whole sum is then granted as the
			// reward type of the first widget.
			int rewardCount = 0;
			for (int i = 0; i < questWidgetList.Length; i++)
			{
			    rewardCount += questWidgetList[i].data.rewardCount;
			    questWidgetList[i].data.record.isRecive = true;
			    questWidgetList[i].data.SaveContext();
			}
			
		    message3.text = rewardCount > 1 ? rewardCount + " Hints" : rewardCount + " Hint";
		    message3.Commit();
									
			animationCount = Wallet.GetItemCount("hint");
            hintAnimationText.text = string.Format("x{0}", Wallet.GetItemCount("hint"));
            hintAnimationText.Commit();
						
            hintCount.text = rewardCount + string.Empty;
            hintCount.Commit();

			Wallet.Gain(questWidgetList[0].data.reward, rewardCount, null);
		}
		
		StartCoroutine(coClearPopupAnimation());
	    CommonAnimation.StartFadeInOutAnimation(clearstarbg, 1f);
	    CommonAnimation.StartFadeInOutAnimation(clearstarbg2, 1.2f);
	}

	public void OnLeavePopup()
	{
		// A sync load of all quests is requested first, then a save.
		FacebookSync.RequestMessage(SYNC_KIND.SYNC_LOAD_QUESTALL);
		FacebookSync.RequestMessage(SYNC_KIND.SYNC_SAVE_QUESTALL);
		
		CommonAnimation.StopFadeInOutAnimation(clearstarbg);
		CommonAnimation.StopFadeInOutAnimation(clearstarbg2);
	}

	void OnClickClose()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
	    Scene.ClosePopup("QuestCompletePopup", null);
	}

	void OnClickOk()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
	    Scene.ClosePopup("QuestCompletePopup", null);
	}
	
	private IEnumerator coClearPopupAnimation()
	{
	    BMSoundHelper.Play("se_questreward", false, 1f);
	    // Every part is reset at the start, so the timeline replays from the same state each time
	    // the popup opens.
	    ribbonRoot.transform.localPosition = new Vector3(ribbonRoot.transform.localPosition.x, 0, 
	        ribbonRoot.transform.localPosition.z);
		messageRoot.transform.localScale = Vector3.zero;	
		gift.gameObject.transform.localScale = Vector3.zero;	
        clearstarbg.gameObject.transform.localScale = Vector3.zero;
        clearstarbg2.gameObject.transform.localScale = Vector3.zero;
        coloredPaper.SetActive(false);
        
        gift.gameObject.SetActive(true);
        hint.gameObject.SetActive(false);
	
		ribbon.gameObject.transform.localScale = new Vector3(0f, 0.5f, 1f);
	
		HOTween.To(ribbon.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.2f);	

        gift.gameObject.Popup(0.5f);
        
        yield return new WaitForSeconds(0.1f);
        clearstarbg.gameObject.Popup(0.5f);
		clearstarbg2.gameObject.Popup(0.5f);
       	yield return new WaitForSeconds(0.5f);
       	
       	Sequence seq = new Sequence();
       	seq.Insert(0f, gift.gameObject.Bounce(0.2f, 2));
       	seq.Insert(0f, gift.gameObject.ShakeRot(1f, 7f));
       	// The rotation is reset before the shake sequence plays, so the shake starts from an
       	// upright gift.
       	gift.transform.localRotation = Quaternion.identity;
       	seq.Play();

       	yield return new WaitForSeconds(0.4f);		
		HOTween.To(gift.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.EaseInBack));   	
		// A new particle instance is parented under particleRoot on every run and starts emitting
		// straight away.
		GameObject particleInstance = (GameObject)GameObject.Instantiate(particle);
		particleInstance.transform.parent = particleRoot.gameObject.transform;
		particleInstance.transform.localPosition = Vector3.zero;
		particleInstance.GetComponent<ParticleEmitter>().emit = true;
		BMSoundHelper.Play("se_gethint", false, 1f);

        coloredPaper.SetActive(true);
		yield return new WaitForSeconds(0.1f);

        // The gift is swapped for the hint icon 0.1 seconds after the burst, while the gift is
        // still scaling up.
        gift.gameObject.SetActive(false);
        hint.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);	
        
        HOTween.To(ribbonRoot.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(ribbonRoot.transform.localPosition.x, 3.25f, 
            ribbonRoot.transform.localPosition.z)).Ease(EaseType.EaseOutBack));   
		HOTween.To(messageRoot.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));   

		yield return new WaitForSeconds(0.5f);
		
		// animationCount goes from the old balance to the current Wallet count over 0.3 seconds.
		// OnCountUpdateCallback writes the value into the text on each update.
		HOTween.To(this,
			   0.3f,
			   new TweenParms().Prop("animationCount", Wallet.GetItemCount("hint"))
		                       .OnUpdate(OnCountUpdateCallback));
	}

	private void OnCountUpdateCallback()
	{
        hintAnimationText.text = string.Format("x{0}", animationCount);
        hintAnimationText.Commit();
	}

	void OnEscape()
	{
	    Scene.ClosePopup("QuestCompletePopup", null);
	}
}
