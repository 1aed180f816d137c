/*
 * Plays a looping hint animation in which a finger presses the theme button, the settings UI is
 * hidden, and the theme UI slides into place. The sequence is tagged with this object's instance
 * ID, which OnLeavePopup uses to kill it. The OK button is only switched on after the first pass
 * of the loop completes. Close and escape both close the popup with a null result.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class NoticePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
 {
	[SerializeField] private tk2dCamera cam;
	[SerializeField] private GameObject curtain;
	
	public tk2dTextMesh message;
	
	[SerializeField] private Transform finger;
	[SerializeField] private Transform themeBtn;
	[SerializeField] private Transform themeUI;
	[SerializeField] private GameObject settingUI;
	[SerializeField] private GameObject okBtn;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		StartAnimation();
	}

	public void OnLeavePopup()
	{
		// This kills the endless sequence, which is found by the ID that StartAnimation gave it.
		HOTween.Kill(this.GetInstanceID());
	}
	
	private void StartAnimation()
	{
		// Loops(-1) repeats forever. OnStepComplete fires at the end of each pass, so okBtn
		// appears only after the first full run.
		Sequence seq = new Sequence(
			new SequenceParms()
			    .IntId(this.GetInstanceID())
			    .Loops(-1)
			    .OnStepComplete(() => {
					okBtn.SetActive(true);
			        }
			    ));

		// The gap delays the press by half a second. Finger and button shrink and grow from 0.5 to
		// 1.0, return from 1.0 to 1.5, and the theme UI moves from 1.5 to 2.0. The trailing
		// interval then makes each pass last 3 seconds.
		float gap = 0.5f;
        seq.InsertCallback(0f, () => {
			settingUI.SetActive(true); 
			finger.gameObject.SetActive(true);
		});	
		seq.Insert(0f + gap, HOTween.To(finger, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 0.8f)));
		seq.Insert(0f + gap, HOTween.To(themeBtn, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 1.05f)));
		seq.Insert(0.5f + gap, HOTween.To(finger, 0.5f, new TweenParms().Prop("localScale", Vector3.one)));
		seq.Insert(0.5f + gap, HOTween.To(themeBtn, 0.5f, new TweenParms().Prop("localScale", Vector3.one)));
		seq.InsertCallback(1 + gap, () => {
			settingUI.SetActive(false); 
			finger.gameObject.SetActive(false);
		});	
		seq.Insert(1f + gap, HOTween.To(themeUI, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 3.55f, -1))));
		seq.AppendInterval(1.0f);

        seq.Play();
	}

	void SetOutline()
	{
	}

	void Close()
	{
		BMSoundHelper.Play("se_btnclick", false, 1f);
		Scene.ClosePopup("NoticePopup", null);
	}

	void OnEscape()
	{
	    Scene.ClosePopup("NoticePopup", null);
	}
}
