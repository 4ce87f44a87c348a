/*
 * Shows the level-start challenge offer and handles its three buttons. The offered time is the
 * level's time limit minus 20 seconds, and accepting takes those 20 seconds off the clock.
 */
using UnityEngine;

using UnityEngine.UI;
public class TotorialListener : MonoBehaviour {

	public Text challengeText;
		
	void Start () {	
		// Episode and level are 1-based, hence the -1 indices. A 90-second level offers 70
		// seconds.
		string timeText = ((Constants.timePerLevel[UserPrefs.currentEpisode-1,UserPrefs.currentLevel-1])-20).ToString();
		challengeText.GetComponent<Text>().text = "Complete this levele in " + timeText + " seconds without any fault to earn bonus points.";
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick()
	{
		// Close and Reject both leave the challenge off and resume play; Reject also logs.
		if(this.name.Equals("CloseBtn"))
		{
			Destroy(GameObject.FindWithTag("Tutorial"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.GAMEPLAY);
			Constants.ChallengeState=false;
		}else if(this.name.Equals("AcceptBtn"))
		{
			// Matches the 20 seconds subtracted in the text that Start shows.
			SingeltonBase<GameManager>.Instance.AddTime(-20f);
			Constants.ChallengeState=true;
			Destroy(GameObject.FindWithTag("Tutorial"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.GAMEPLAY);
		}else if(this.name.Equals("RejectBtn"))
		{
			Debug.LogError("Challenge Rejected");
			Destroy(GameObject.FindWithTag("Tutorial"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.GAMEPLAY);
			Constants.ChallengeState=false;
		}
	}
}
