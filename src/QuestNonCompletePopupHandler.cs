/*
 * Explains an unfinished quest and offers the way to it. OnEnterPopup shows the title and reward
 * text, then picks one of three buttons from quest.action. A null action shows only OK. A
 * "Scene,LevelScene,<package>" action whose package is locked shows the disabled Go Now button.
 * Any other action shows Go Now. Go Now closes the popup with true, while close and escape close
 * it with false.
 */
using UnityEngine;
using System;
using PriveLio;

public class QuestNonCompletePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField]
    private tk2dCamera cam;
    [SerializeField]
    private GameObject curtain;
    
    public GameObject btnDisableGoNow;
    public GameObject btnGoNow;
    public GameObject btnOk;
    public tk2dTextMesh title;
    public tk2dTextMesh desc;

    private Data.Quest quest;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        quest = (Data.Quest) param;
    
        title.text = quest.title;
        title.Commit();
     
        // All three buttons start hidden, so exactly one is switched on below.
        btnGoNow.SetActive(false);
        btnOk.SetActive(false);
        btnDisableGoNow.SetActive(false);
	    
        if (quest.action != null)
        {
            // The action is a comma-separated list. Only the "Scene,LevelScene,<package name>"
            // form looks up a package by its third field.
            string[] splitAction = quest.action.Split(new char[] { ',' });
            if (splitAction[0].Equals("Scene") && splitAction[1].Equals("LevelScene"))
            {
                int packageIndex = Array.FindIndex(DataContainer<Data.Root>.Data.packages, (Data.Package package) =>
                {
                    return package.name.Equals(splitAction[2]);
                });

                // A rotate-mode package is disabled when the user's rotate mode is locked. Any
                // other package is disabled only when it has an unlock condition and its record is
                // still locked.
                bool disable = false;
                if (DataContainer<Data.Root>.Data.packages[packageIndex].isRotateMode)
                {
                    if (DataContainer<Data.Root>.Data.userdata.record.isRotateLocked)  
					disable = true;
                }
                else if (DataContainer<Data.Root>.Data.packages[packageIndex].unLockCondition != null &&
                    DataContainer<Data.Root>.Data.packages[packageIndex].record.isLocked)
                    disable = true;
                           
                if(disable) 
                    btnDisableGoNow.SetActive(true);
                  
            }
            
            // Go Now appears for every non-null action unless the disabled button was turned on
            // above.
            if (!btnDisableGoNow.activeSelf)
                 btnGoNow.SetActive(true);
        }
        else
        {
            btnOk.SetActive(true);
        }
        
        // For example, 1 gives "1 hint!" and 2 gives "2 hints!". Any count of 1 or less uses the
        // singular.
        desc.text = quest.rewardCount > 1 ? quest.rewardCount + " hints!" : quest.rewardCount + " hint!";
        desc.Commit();
    }

    public void OnLeavePopup()
    {
    }

    void OnClickClose()
    {
    	BMSoundHelper.Play("se_btnclick", false, 1f);
        Scene.ClosePopup("QuestNonCompletePopup", false);
    }
    
    void OnClickGoNow()
    {
    	BMSoundHelper.Play("se_btnclick", false, 1f);
        Scene.ClosePopup("QuestNonCompletePopup", true);
    }

    void OnEscape()
    {
        Scene.ClosePopup("QuestNonCompletePopup", false);
    }
}
