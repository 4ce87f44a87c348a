/*
 * Closes a quest detail panel: shows an ad, queues another ad three seconds later, plays the hide
 * animation, opens a pending unlock menu if flagged, then starts the tutorial.
 */
using UnityEngine;

public class DestroyQuestDetailPanel : MonoBehaviour {

    private Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onBtnClick() {
       SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
       // Invoke finds the method by name string, so renaming LoadNextAd breaks this call.
       this.Invoke("LoadNextAd",3);
        anim.SetBool("goHide", true);
        if (this.GetComponent<InstantiatePendingMenu>().Unlock_menu)
        {
            this.GetComponent<InstantiatePendingMenu>().instantiateUnlockMenu();
        }
        GameObject.Find("Tutorial").GetComponent<TutorialScript>().Tutorial_StartUp();
    }

    private void LoadNextAd(){
        SingeltonBase<AdsManager>.Instance.DisplayAd();
    }
}
