/*
 * Keeps a fixed table of prey names for each quest index and tracks which of them the player still
 * has to kill. Start fills the table and then calls setQuestCount, which copies the current
 * quest's names into selectedQuest and sets Constants.currentQuestCount, so updateQuest must not
 * run before Start. updateQuest is fed the name of each killed object and counts matches down.
 * When the count reaches zero it awards experience and coins and advances
 * ExperienceManager.currentQuest, wrapping to 0 after the last quest. It then saves and reloads
 * through ExperienceManager and refreshes the QuestUIListener panel. Quests 11 and 14 also spawn
 * extra scene objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class QuestManager : MonoBehaviour
{
	/// <summary>
	/// One list per quest index, sized by Constants.totalQuests; loadQuest fills only indexes 0 to
	/// 19, and any higher index keeps an empty list.
	/// </summary>
	public List<string>[] questInfo = new List<string>[Constants.totalQuests];
	/// <summary>
	/// Working copy of the current quest's names; matched kills remove entries from it.
	/// </summary>
	private List<string> selectedQuest;
	public GameObject[] snatchQuestSpawnLocArr;
	public GameObject[] cageQuestSpawnLocArr;
	public GameObject meatSnatchLion, meatSnatchBear;
	public GameObject originalWolfCage,bigWolfCage,roboticWolfCage;

	// Use this for initialization
	void Start ()
	{
		for (int i=0; i<Constants.totalQuests; i++) {
			questInfo [i] = new List<string> ();
			// Each list is created before loadQuest runs, because loadQuest adds to it without
			// checking for null.
			loadQuest (i);
		}
		setQuestCount ();

	}

	/// <summary>
	/// Each case lists the names that must all be killed; quest 6, for example, needs a Cow and a
	/// Chicken, so its count starts at 2.
	/// </summary>
	private void loadQuest (int questNumber)
	{
		switch (questNumber) {
		case 0:
			{
				questInfo [0].Add ("Sheep");
				break;
			}
		case 1:
			{
				questInfo [1].Add ("Goat");
				break;
			}
		case 2:
			{
				questInfo [2].Add ("Stag");
				break;
			}
		case 3:
			{
				questInfo [3].Add ("Chicken");
				break;
			}
		case 4:
			{
				questInfo [4].Add ("Hare");
				break;
			}
		case 5:
			{
				questInfo [5].Add ("Fox");
				break;
			}
		case 6:
			{
				questInfo [6].Add ("Cow");
				questInfo [6].Add ("Chicken");
				break;
			}

		case 7:
			{
				questInfo [7].Add ("Zebra");
				break;
			}
		case 8:
			{
				questInfo [8].Add ("Compsognathus");
				break;
			}
		case 9:
			{
				questInfo [9].Add ("Civilian02_StoneAttack");
				break;
			}

		case 10:
			{
				questInfo [10].Add ("Buffalo");
				break;
			}

		case 11:
			{
				questInfo [11].Add ("Chicken");
				break;
			}
		case 12:
			{
				questInfo [12].Add ("Sheep");
				questInfo [12].Add ("Wolf");
				break;
			}
		case 13:
			{
				questInfo [13].Add ("Fox");
				questInfo [13].Add ("Lion");
				break;
			}
			
		case 14:
			{
				
				questInfo [14].Add ("Rhino");
				questInfo [14].Add ("Sheep");
				break;
			}

		case 15:
			{
				questInfo [15].Add ("Civilian01_StickAttack");
				questInfo [15].Add ("Chicken");
				break; 	
			}
	
		case 16:
			{
				questInfo [16].Add ("Bear");
				questInfo [16].Add ("Hare");
				break;
			}

		case 17:
			{
				questInfo [17].Add ("Elephant");
				questInfo [17].Add ("Goat");
				break;
			}
		case 18:
			{
				questInfo [18].Add ("Stag");
				questInfo [18].Add ("Tyrannosaurus");
				break;
			}

		case 19:
			{
				questInfo [19].Add ("Civilian01_StoneAttack");
				questInfo [19].Add ("Zebra");
				break;
			}

		default:
			{
				break;
			}
		}

	}

	public void updateQuest (string preyName)
	{
		QuestUIListener ql = GameObject.FindWithTag ("QuestPanel").GetComponent<QuestUIListener> ();


		//Replace hard string with ""
		string removeString = "(Clone)";
		// For example, "Sheep(Clone)" has "(Clone)" at index 5, and removing its 7 characters
		// leaves "Sheep"; a name without it passes through unchanged.
		int index = preyName.IndexOf (removeString);
		string killedPrey = (index < 0) ? preyName : preyName.Remove (index, removeString.Length);


		// The test uses Contains, so a kill also matches any entry that holds the name as a
		// substring, while the loop below removes only the first entry that is exactly equal.
		if (selectedQuest.Any (s => s.Contains (killedPrey))) {
			Constants.currentQuestCount--;
			setQuestUI (killedPrey);
			foreach (string temp in selectedQuest) {
				if (temp.Equals (killedPrey)) {
					selectedQuest.Remove (temp);
					// Breaking right after Remove is required, because continuing a foreach over a
					// list that has just changed throws.
					break;
				}
			}
		}
		Debug.LogError ("Constants.currentQuestCount" + Constants.currentQuestCount);
		// Check if quests are done (current = 0)
		if (Constants.currentQuestCount <= 0) {

			if (ExperienceManager.currentQuest == 0) {
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::Quest1::KillMouse");
			}

			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.QUESTCOMPLETIONSOUND); //QUEST DONE SOUND
			// This is computed before the increment, so quest 0 pays 20 and quest 4 pays 100.
			int newExp = 20 * (ExperienceManager.currentQuest + 1);
			this.GetComponent<ExperienceManager> ().saveExp (newExp);
			// Incremented before the events below, so the finished quest N is logged by its shown
			// number, "Quest(N+1)".
			ExperienceManager.currentQuest++;
			ql.ShowDescriptionPanel ();
			ql.SendMessage ("BlinkQuestPanel");
			if (ExperienceManager.currentQuest > 0) {
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::Quest" + ExperienceManager.currentQuest + "::Complete");
			}
			UserPrefs.totalCoins += 10;
			UserPrefs.Save ();

			// After the last quest, resetGameQuests sets the quest to 0 and already saves, reloads
			// and recounts; the calls below then run once more for quest 0.
			if (ExperienceManager.currentQuest >= Constants.totalQuests) {

				resetGameQuests ();
			}

			this.GetComponent<ExperienceManager> ().saveQuest ();
			this.GetComponent<ExperienceManager> ().loadQuest ();
			// The spawn side effects of setQuestCount for quests 11 and 14 happen here, as soon as
			// the previous quest finishes.
			setQuestCount ();
			ql.setCountsToDefaults ();
			ql.setUIComponents ();
		} 
	}

	/// <summary>
	/// Clears every object tagged "DeadAnimal" by destroying its parent, then places one lion or
	/// bear prefab at each snatch spawn point. Random.Range with int bounds excludes 2, so randSkin
	/// is 0 or 1 with even odds, and every spawn point gets the same prefab.
	/// </summary>
	void spawnCarrion ()
	{
		if (ExperienceManager.currentQuest == 14) {
			GameObject[] temp = GameObject.FindGameObjectsWithTag ("DeadAnimal");
			if (temp.Length > 0) {
				foreach (GameObject go in temp) {
					Destroy (go.transform.parent.gameObject);
				}
			}
		}



		int randSkin = UnityEngine.Random.Range (0, 2);
		GameObject snatchQuestPrefab = null;

		if (randSkin == 0) {
			snatchQuestPrefab = meatSnatchLion;
		} else {
			snatchQuestPrefab = meatSnatchBear;
		}


		for (int i = 0; i < snatchQuestSpawnLocArr.Length; i++) {
			Instantiate (snatchQuestPrefab, snatchQuestSpawnLocArr [i].transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Destroys existing "Cage" objects so that repeated quest cycles do not stack cages, then
	/// spawns one cage per spawn point using the prefab picked by UserPrefs.playerID. Any ID other
	/// than 0, 1 or 2 spawns nothing.
	/// </summary>
	void spawnCage(){
		if (ExperienceManager.currentQuest == 11) {
			GameObject[] temp = GameObject.FindGameObjectsWithTag ("Cage");
			if (temp.Length > 0) {
				foreach (GameObject go in temp) {
					Destroy (go);
				}
			}

		}
		Debug.LogError ("PlayerID "+UserPrefs.playerID);
		if (UserPrefs.playerID == 0) {              // cat
			for(int i=0; i<cageQuestSpawnLocArr.Length; i++ ){
				Instantiate (originalWolfCage, cageQuestSpawnLocArr [i].transform.position, Quaternion.identity);
			}
		} else if (UserPrefs.playerID == 1) {       // wolf
			for(int i=0; i<cageQuestSpawnLocArr.Length; i++ ){
				Instantiate (bigWolfCage, cageQuestSpawnLocArr [i].transform.position, Quaternion.identity);
			}
		} else if (UserPrefs.playerID == 2) {		// robotic wolf
			for(int i=0; i<cageQuestSpawnLocArr.Length; i++ ){
				Instantiate (roboticWolfCage, cageQuestSpawnLocArr [i].transform.position, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// currentQuest must be below Constants.totalQuests here, otherwise the array index throws;
	/// updateQuest resets it to 0 before calling this.
	/// </summary>
	public void setQuestCount ()
	{

		// A copy, so kills remove names from it and questInfo stays whole for the next cycle.
		List<String> currentQuests = new List<string> (questInfo [ExperienceManager.currentQuest]);
			Constants.currentQuestCount = currentQuests.Count;
			selectedQuest = currentQuests;
		if (ExperienceManager.currentQuest == 14) {
			spawnCarrion ();
		} else if (ExperienceManager.currentQuest == 11) {
			spawnCage ();
		}
	}

	/// <summary>
	/// Starts a new cycle from quest 0, counts the cycle in UserPrefs.questIterations, and rebuilds
	/// the quest state and UI.
	/// </summary>
	void resetGameQuests ()
	{
		ExperienceManager.currentQuest = 0;
		UserPrefs.questIterations++;		//increment quests iteration count
		QuestUIListener ql = GameObject.FindWithTag ("QuestPanel").GetComponent<QuestUIListener> ();

		this.GetComponent<ExperienceManager> ().saveQuest ();
		this.GetComponent<ExperienceManager> ().loadQuest ();

		setQuestCount ();

		ql.setCountsToDefaults ();
		ql.setUIComponents ();
		//save prefs immediately in case app is terminated abruptly
		UserPrefs.Save();
	}

	/// <summary>
	/// Maps the cleaned prey name to a QuestUIListener counter; a name not listed changes no
	/// counter, but the panel is still refreshed.
	/// </summary>
	void setQuestUI (string killedPrey)
	{
		Debug.LogError (":::::::: " + killedPrey);
		QuestUIListener ql = GameObject.FindWithTag ("QuestPanel").GetComponent<QuestUIListener> ();

		if (killedPrey.Equals ("Bear")) {
			ql.bearCount++;
		} else if (killedPrey.Equals ("Rhino")) {
			ql.rhinoCount++;
		} else if (killedPrey.Equals ("Sheep")) {
			ql.sheepCount++;
		} else if (killedPrey.Equals ("Fox")) {
			ql.foxCount++;
		} else if (killedPrey.Equals ("Wolf")) {
			ql.wolfCount++;
		} else if (killedPrey.Equals ("Cow")) {
			ql.cowCount++;
		} else if (killedPrey.Equals ("Tyrannosaurus")) {
			ql.TyrannosaurusCount++;
			Debug.LogError (ql.TyrannosaurusCount);
		} else if (killedPrey.Equals ("Lion")) {
			ql.lionCount++;
		} else if (killedPrey.Equals ("Lioness")) {
			ql.lionessCount++;
		} else if (killedPrey.Equals ("Buffalo")) {
			ql.buffaloCount++;
		} else if (killedPrey.Equals ("Zebra")) {
			ql.zebraCount++;
		} else if (killedPrey.Equals ("Stegosaurus")) {
			ql.stegosaurusCount++;
		} else if (killedPrey.Equals ("Sabertooth")) {
			ql.sabertoothCount++;
		} else if (killedPrey.Equals ("Compsognathus")) {
			ql.compsognathusCount++;
		} else if (killedPrey.Equals ("Parasaurolophus")) {
			ql.parasaurolophusCount++;
		} else if (killedPrey.Equals ("Velociraptor")) {
			ql.velociraptorCount++;
		} else if (killedPrey.Equals ("Diplodocus")) {
			ql.diplodocusCount++;
		} else if (killedPrey.Equals ("Buffalo")) {
			ql.buffaloCount++;
		} else if (killedPrey.Equals ("Rhino")) {
			ql.rhinoCount++;
		} else if (killedPrey.Equals ("Elephant")) {
			ql.elephantCount++;
		} else if (killedPrey.Equals ("Chicken")) {
			ql.ChickenCount++;
		} else if (killedPrey.Equals ("Stag")) {
			ql.stagCount++;
		} else if (killedPrey.Equals ("Civilian01_ArrowAttack") || killedPrey.Equals ("Civilian02_ArrowAttack") || killedPrey.Equals ("Woman_ArrowAttack")) {
			ql.Civilian_ArrowCount++;
		} else if (killedPrey.Equals ("Civilian01_StoneAttack") || killedPrey.Equals ("Civilian02_StoneAttack") || killedPrey.Equals ("Woman_StoneAttack")) {
			ql.Civilian_StoneCount++;
		} else if (killedPrey.Equals ("Civilian01_StickAttack") || killedPrey.Equals ("Civilian02_StickAttack") || killedPrey.Equals ("Woman_StickAttack")) {
			ql.Civilian_StickCount++;
		}
		ql.setUIComponents ();
	}

}
