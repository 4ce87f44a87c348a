/*
 * Drives the quest display: a compact panel of up to three target rows (icon plus a "count / 1"
 * label) and a matching detail panel with icons and written objectives, both filled from
 * ExperienceManager.currentQuest. Start resolves the sprite lookup, loads the quest, hides rows
 * two and three, writes the quest number and reward, and then lets setUIComponents pick icons and
 * text for the current quest. Kill counts are public fields that other code can raise, and
 * setCountsToDefaults zeroes them and rewrites the reward and number labels. BlinkQuestPanel
 * starts a five-second flash of this object's CanvasGroup, driven from LateUpdate and chained
 * Invoke calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestUIListener : MonoBehaviour {

	/// <summary>
	/// Compact panel rows. Each image needs a CanvasGroup, which Start fetches so the row can be
	/// shown or hidden through its alpha.
	/// </summary>
	public Image image_1;
	public Image image_2;
	public Image image_3;
 
	public Text lbl_1;
	public Text lbl_2;
	public Text lbl_3;
	public Text lbl_reward;


	/// <summary>
	/// Detail-panel counterparts of the rows above. setUIComponents gives them the same sprites,
	/// but a written objective in place of a count.
	/// </summary>
	public Image qdimage_1;
	public Image qdimage_2;
	public Image qdimage_3;

	public Text qdlbl_1;
	public Text qdlbl_2;
	public Text qdlbl_3;
	public Text qdlbl_reward;

	/// <summary>
	/// Must carry an Animator with a bool parameter "goHide", which ShowDescriptionPanel and
	/// HideDescriptionPanel toggle.
	/// </summary>
	public GameObject questDetail;



	public GameObject panel_nextQuest;
	public Text lbl_nextQuest;
	public Text lbl_questNumber;
	public Text lbl_specialQuest;
	public CanvasGroup panel_specialQuest;

	public GameObject qdpanel_nextQuest;
	public Text qdlbl_nextQuest;
	public Text qdlbl_questNumber;
	public Text qdlbl_specialQuest;
	public CanvasGroup qdpanel_specialQuest;


	/// <summary>
	/// Cached in Start from the image objects. Alpha 0 hides a row and 1 shows it, so rows 2 and 3
	/// start hidden.
	/// </summary>
	private CanvasGroup panel_1;
	private CanvasGroup panel_2;
	private CanvasGroup panel_3;

	private CanvasGroup qdpanel_1;
	private CanvasGroup qdpanel_2;
	private CanvasGroup qdpanel_3;


	/// <summary>
	/// Sprite keys looked up through ReferenceScript.GetSprite. They stay null until
	/// getspritetextures runs, so that call must come before setUIComponents.
	/// </summary>
	private string lion;
	private string lioness;
	private string bear;
	private string buffalo;
	private string zebra;
	private string rhino;
	private string elephant;
	private string fox;
	private string wildcat;
	private string deer;
	private string snake;
	private string wolf;
	private string stag;
	private string sheep;
	private string goat;
	private string Chicken;
	private string Civilian;
	private string Civilian_Arrow;
	private string Civilian_Stick;
	private string Civilian_Stone;
	private string Tyrannosaurus;
	private string cow;
	private string hare;
	private string rat;
	private string compsognathus;
	private string diplodocus;
	private string parasaurolophus;
	private string sabertooth;
	private string stegosaurus;
	private string velociraptor;

	/// <summary>
	/// Progress counters shown as "count / 1" in the compact panel. They are read only when
	/// setUIComponents runs, so raising one leaves the label unchanged until that method is called
	/// again.
	/// </summary>
	public int ratCount = 0;
	public int hareCount = 0;
	public int compsognathusCount = 0;
	public int diplodocusCount = 0;
	public int parasaurolophusCount = 0;
	public int sabertoothCount = 0;
	public int stegosaurusCount = 0;
	public int velociraptorCount = 0;
	public int anacondaCount = 0;
	public int wildCatCount  = 0;
	public int foxCount  = 0;
	public int deerCount = 0;
	public int wolfCount = 0;
	public int stagCount = 0;
	public int sheepCount  = 0;
	public int goatCount  = 0;
	public int CivilianCount = 0;
	public int ChickenCount = 0;
	public int Civilian_ArrowCount  = 0;
	public int Civilian_StickCount  = 0;
	public int Civilian_StoneCount  = 0;
	public int TyrannosaurusCount = 0;
	public int cowCount = 0;
	
	//Jungle
	public int lionCount = 0;
	public int lionessCount =  0;
	public int bearCount = 0;
	public int zebraCount = 0;
	public int buffaloCount = 0;
	public int rhinoCount = 0;
	public int elephantCount = 0;
	public int carrionCount = 0;
	public int beehiveCount = 0;
	/// <summary>
	/// Blink state: isBlink requests flashing, fadeHealth marks a dim-then-restore cycle in flight,
	/// and stopBlink marks that the five-second stop timer is already scheduled.
	/// </summary>
	private bool isBlink = false;
	private bool fadeHealth = false;
	private bool stopBlink = false;
	private ReferenceScript references;

	// Use this for initialization
	void Start () {
		// Needs a GameObject tagged "Referrer" that carries ReferenceScript, because
		// setUIComponents resolves every icon through it.
		references = GameObject.FindWithTag ("Referrer").GetComponent<ReferenceScript> ();
		isBlink = false;
		fadeHealth = false;
		stopBlink = false;
		// Must run before setUIComponents at the end of Start, because the sprite keys are null
		// until now.
		getspritetextures();
		GameObject obj = GameObject.FindWithTag("Manager");
		// Called before currentQuest is read below, so the labels and rows reflect the loaded
		// quest.
		obj.GetComponent<ExperienceManager>().loadQuest();

		// Only row 1 stays visible at first. setUIComponents turns row 2 on for quests with two
		// targets.
		panel_1 = image_1.GetComponent<CanvasGroup>();
		panel_2 = image_2.GetComponent<CanvasGroup>();
		panel_3 = image_3.GetComponent<CanvasGroup>();
		panel_2.alpha = 0;
		panel_3.alpha = 0;
		panel_specialQuest.alpha = 0;
		
		
		qdpanel_1 = qdimage_1.GetComponent<CanvasGroup>();
		qdpanel_2 = qdimage_2.GetComponent<CanvasGroup>();
		qdpanel_3 = qdimage_3.GetComponent<CanvasGroup>();
		qdpanel_2.alpha = 0;
		qdpanel_3.alpha = 0;
		qdpanel_specialQuest.alpha = 0;
		
		// currentQuest is zero-based, so adding one gives the number shown. For example, index 4
		// shows "Quest: 5 / " followed by Constants.totalQuests.
		int questNumber = ExperienceManager.currentQuest + 1;
		
		lbl_questNumber.GetComponent<Text>().text  = "Quest: " + questNumber.ToString() + " / " + Constants.totalQuests;
		qdlbl_questNumber.GetComponent<Text>().text  = "Quest: " + questNumber.ToString() + " / " + Constants.totalQuests;
		
		// The reward grows linearly with the quest index q: 10 × (q + 1) XP and 25 + 25 × q coins.
		// So q = 0 gives 10 XP and 25 coins, and q = 3 gives 40 XP and 100 coins.
		int rewardXP = 10 * (ExperienceManager.currentQuest + 1);
		lbl_reward.GetComponent<Text>().text  = "Reward:  " + rewardXP + " XP \nCoins:  " + (25 + (25 * ExperienceManager.currentQuest)).ToString() + " coins";
		qdlbl_reward.GetComponent<Text>().text  = "Reward:  " + rewardXP + " XP \nCoins:  " + (25 + (25 * ExperienceManager.currentQuest)).ToString() + " coins";
		
		// Runs last so the quest index, sprite keys and cached CanvasGroups are all in place.
		setUIComponents();
	}
	
	/// <summary>
	/// Fills the sprite keys passed to ReferenceScript.GetSprite. Some keys differ from the field
	/// name, such as hare mapping to "rabbit" and rat to "mouse".
	/// </summary>
	void getspritetextures(){
		// Add in list
		
		//Jungle
		lion = "lion";
		lioness = "lioness";
		bear = "bear";
		buffalo = "buffalo";
		zebra = "zebra";
		rhino = "Rhino";
		elephant = "elephant";
		fox = "fox";
		wildcat = "cat";
		deer = "deer";
		snake = "snake";
		wolf = "wolf";
		goat = "goat";
		stag = "stag";
		Civilian = "Civilian";
		Chicken = "chicken";
		Civilian_Arrow = "barbarian1";
		Civilian_Stick = "barbarian2";
		Civilian_Stone = "barbarian1";
		cow = "cow";
		hare = "rabbit";
		rat = "mouse";
		sheep = "sheep";
		Tyrannosaurus = "Tyrannosaurus";
		diplodocus = "diplodocus";
		parasaurolophus = "parasaurolophus";
		sabertooth = "sabertooth";
		stegosaurus = "stegosaurus";
		velociraptor = "velociraptor";
		compsognathus = "compsognathus";
	}

	/// <summary>
	/// Runs the blink as a loop of timers. The first frame with isBlink set schedules StopBlinking
	/// once, five seconds later. Whenever no cycle is pending, it dims to 0.5 alpha and schedules
	/// ResetFadeHealth, which restores full alpha after 0.5 s and schedules SetFadeHealth another
	/// 0.5 s later to reopen the gate. Each cycle is therefore half a second dim and half a second
	/// bright.
	/// </summary>
	void LateUpdate () {
		 if (isBlink) {
			
			if(!stopBlink){
				// stopBlink keeps this from being scheduled again on every frame, which would
				// queue one StopBlinking call per frame.
				this.Invoke("StopBlinking", 5);
				stopBlink = true;
			}
			if(!fadeHealth){
				GetComponent<CanvasGroup>().alpha = 0.5f;
				fadeHealth = true;
				this.Invoke("ResetFadeHealth",0.5f);
			}
		}
		
	}
	
	private void ResetFadeHealth(){
		GetComponent<CanvasGroup>().alpha = 1f;
		
		this.Invoke("SetFadeHealth",0.5f);
	}
	
	private void SetFadeHealth(){
		fadeHealth = false;
	}
	
	/// <summary>
	/// Clears both flags so the next BlinkQuestPanel call starts a fresh five-second run. A
	/// ResetFadeHealth already queued still fires, which leaves the panel at full alpha.
	/// </summary>
	private void StopBlinking(){
		isBlink = false;
		stopBlink = false;
	}
	
	/// <summary>
	/// Chooses icons and text for ExperienceManager.currentQuest from 0 to 19; any other value
	/// leaves both panels as they were. Quests 6 and 12 to 19 also show row 2, and quests 5 and 7
	/// hide it explicitly. The other single-target cases leave row 2's alpha untouched. Row 3 is
	/// never filled here and stays at the alpha 0 set in Start. Labels take the current counts, so
	/// on quest 0 with sheepCount 0 the label reads "0 / 1".
	/// </summary>
	public void setUIComponents(){
		switch(ExperienceManager.currentQuest){

			// jungle Start
		case 0:
			image_1.sprite = references.GetSprite(sheep);
			lbl_1.GetComponent<Text>().text = sheepCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(sheep);
			qdlbl_1.GetComponent<Text>().text = "Kill one Sheep";
			break;	
		case 1:
			// Index 1 is the only case that also opens the detail panel, by clearing the
			// Animator's "goHide" flag.
			ShowDescriptionPanel();
			image_1.sprite = references.GetSprite(goat);
			lbl_1.GetComponent<Text>().text = goatCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(goat);
			qdlbl_1.GetComponent<Text>().text = "Kill one Goat";
			break;
			
		case 2:
			image_1.sprite = references.GetSprite(stag);
			lbl_1.GetComponent<Text>().text = stagCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(stag);
			qdlbl_1.GetComponent<Text>().text = "Kill one Stag";
			break;
			
		case 3:
			image_1.sprite = references.GetSprite(Chicken);
			lbl_1.GetComponent<Text>().text = ChickenCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(Chicken);
			qdlbl_1.GetComponent<Text>().text = "Kill one Chicken";
			break;
			
		case 4:
			image_1.sprite = references.GetSprite(hare);
			lbl_1.GetComponent<Text>().text = hareCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(hare);
			qdlbl_1.GetComponent<Text>().text = "Kill one Hare";
			break;
			
		case 5:
			image_1.sprite = references.GetSprite(fox);
			lbl_1.GetComponent<Text>().text = foxCount + " / 1";
			// Row 2 is hidden explicitly here and in case 7, so a row shown by an earlier
			// two-target quest does not stay on screen.
			panel_2.alpha = 0;
			
			qdpanel_2.alpha = 0;
			qdimage_1.sprite = references.GetSprite(fox);
			qdlbl_1.GetComponent<Text>().text = "Kill one Fox";
			break;
			
		case 6:
			image_1.sprite = references.GetSprite(cow);
			lbl_1.GetComponent<Text>().text = cowCount + " / 1";
			panel_2.alpha = 1;
			
			image_2.sprite = references.GetSprite(Chicken);
			lbl_2.GetComponent<Text>().text = ChickenCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(cow);
			qdlbl_1.GetComponent<Text>().text = "Hunt a Cow";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(Chicken);
			qdlbl_2.GetComponent<Text>().text = "Kill a Chicken";
			break;
			
		case 7:
			image_1.sprite = references.GetSprite(zebra);
			lbl_1.GetComponent<Text>().text = zebraCount + " / 1";
			
			panel_2.alpha = 0;
			qdpanel_2.alpha = 0;
			qdimage_1.sprite = references.GetSprite(zebra);
			qdlbl_1.GetComponent<Text>().text = "Kill one Zebra";
			break;	
			
			
		case 8:
			image_1.sprite = references.GetSprite(compsognathus);
			lbl_1.GetComponent<Text>().text = compsognathusCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(compsognathus);
			qdlbl_1.GetComponent<Text>().text = "Kill one Compsognathus";
			break;
			
		case 9:
			image_1.sprite = references.GetSprite(Civilian_Stone);
			lbl_1.GetComponent<Text>().text = Civilian_StoneCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(Civilian_Stone);
			qdlbl_1.GetComponent<Text>().text = "Kill one Civilian at well";
			break;
			
		case 10:
			image_1.sprite = references.GetSprite(buffalo);
			lbl_1.GetComponent<Text>().text = buffaloCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(buffalo);
			qdlbl_1.GetComponent<Text>().text = "Kill one Buffalo";
			break;
			
		case 11:
			image_1.sprite = references.GetSprite(Chicken);
			lbl_1.GetComponent<Text>().text = ChickenCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(Chicken);
			qdlbl_1.GetComponent<Text>().text = "Kill one Chicken";
			break;
			
		case 12:
			image_1.sprite = references.GetSprite(sheep);
			lbl_1.GetComponent<Text>().text = sheepCount + " / 1";
			panel_2.alpha = 1;
			
			image_2.sprite = references.GetSprite(wolf);
			lbl_2.GetComponent<Text>().text = wolfCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(sheep);
			qdlbl_1.GetComponent<Text>().text = "Hunt a Sheep";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(wolf);
			qdlbl_2.GetComponent<Text>().text = "Kill a Wolf";
			break;
			
		case 13:
			image_1.sprite = references.GetSprite(fox);
			lbl_1.GetComponent<Text>().text = foxCount + " / 1";
			panel_2.alpha = 1;
			
			image_2.sprite = references.GetSprite(lion);
			lbl_2.GetComponent<Text>().text = lionCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(fox);
			qdlbl_1.GetComponent<Text>().text = "Hunt a Fox";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(lion);
			qdlbl_2.GetComponent<Text>().text = "Kill a Lion";
			break;
			
		case 14:
			image_1.sprite = references.GetSprite(rhino);
			lbl_1.GetComponent<Text>().text = rhinoCount + " / 1";
			panel_2.alpha = 1;
			
			image_2.sprite = references.GetSprite(sheep);
			lbl_2.GetComponent<Text>().text = sheepCount + " / 1";
			
			qdimage_1.sprite = references.GetSprite(rhino);
			qdlbl_1.GetComponent<Text>().text = "Hunt a Rhino";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(sheep);
			qdlbl_2.GetComponent<Text>().text = "Kill a Sheep";
			break;
			
		case 15:
			// From quest 15 on, row 1 is also forced visible in both panels.
			panel_1.alpha = 1;
			image_1.sprite = references.GetSprite(Civilian_Stick);
			lbl_1.GetComponent<Text>().text = Civilian_StickCount + " / 1";
			
			panel_2.alpha = 1;
			image_2.sprite = references.GetSprite(Chicken);
			lbl_2.GetComponent<Text>().text = ChickenCount + " / 1";
			
			qdpanel_1.alpha = 1;
			qdimage_1.sprite = references.GetSprite(Civilian_Stick);
			qdlbl_1.GetComponent<Text>().text = "Kill Civilian near Old House";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(Chicken);
			qdlbl_2.GetComponent<Text>().text = "Hunt a Chicken";
			break;
			
		case 16:
			panel_1.alpha = 1;
			image_1.sprite = references.GetSprite(bear);
			lbl_1.GetComponent<Text>().text = bearCount + " / 1";
			
			panel_2.alpha = 1;
			image_2.sprite = references.GetSprite(hare);
			lbl_2.GetComponent<Text>().text = hareCount + " / 1";
			
			qdpanel_1.alpha = 1;
			qdimage_1.sprite = references.GetSprite(bear);
			qdlbl_1.GetComponent<Text>().text = "Kill Bear";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(hare);
			qdlbl_2.GetComponent<Text>().text = "Hunt a Hare";
			break;
			
		case 17:
			panel_1.alpha = 1;
			image_1.sprite = references.GetSprite(elephant);
			lbl_1.GetComponent<Text>().text = elephantCount + " / 1";
			
			panel_2.alpha = 1;
			image_2.sprite = references.GetSprite(goat);
			lbl_2.GetComponent<Text>().text = goatCount + " / 1";
			
			qdpanel_1.alpha = 1;
			qdimage_1.sprite = references.GetSprite(elephant);
			qdlbl_1.GetComponent<Text>().text = "Kill an Elephant";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(goat);
			qdlbl_2.GetComponent<Text>().text = "Hunt a Goat";
			break;
			
		case 18:
			
			panel_1.alpha = 1;
			image_1.sprite = references.GetSprite(stag);
			lbl_1.GetComponent<Text>().text = stagCount + " / 1";
			
			panel_2.alpha = 1;
			image_2.sprite = references.GetSprite(Tyrannosaurus);
			lbl_2.GetComponent<Text>().text = TyrannosaurusCount + " / 1";
			
			qdpanel_1.alpha = 1;
			qdimage_1.sprite = references.GetSprite(stag);
			qdlbl_1.GetComponent<Text>().text = "Kill Stag";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(Tyrannosaurus);
			qdlbl_2.GetComponent<Text>().text = "Hunt a Tyrannosaurus";
			break;
			
		case 19:
			
			panel_1.alpha = 1;
			image_1.sprite = references.GetSprite(Civilian_Stone);
			lbl_1.GetComponent<Text>().text = Civilian_StoneCount + " / 1";
			
			panel_2.alpha = 1;
			image_2.sprite = references.GetSprite(zebra);
			lbl_2.GetComponent<Text>().text = zebraCount + " / 1";
			
			qdpanel_1.alpha = 1;
			qdimage_1.sprite = references.GetSprite(Civilian_Stone);
			qdlbl_1.GetComponent<Text>().text = "Kill Civilian with Stones at Fence Cottage";
			
			qdpanel_2.alpha = 1;
			qdimage_2.sprite = references.GetSprite(zebra);
			qdlbl_2.GetComponent<Text>().text = "Hunt a Zebra";
			break;
			
		}
	}

	/// <summary>
	/// Both methods only set the Animator's "goHide" bool. The animation controller on questDetail
	/// decides how the panel moves in and out.
	/// </summary>
	public void ShowDescriptionPanel(){
		questDetail.GetComponent<Animator>().SetBool("goHide",false);
	}
	
	public void HideDescriptionPanel(){
		questDetail.GetComponent<Animator>().SetBool("goHide",true);
	}
	
	
	/// <summary>
	/// Only raises the flag, and LateUpdate does the flashing. Calls made while a blink is running
	/// do not extend it, since isBlink is already true.
	/// </summary>
	public void BlinkQuestPanel(){
		if (!isBlink) {
			isBlink = true;
			
		}
	}

	/// <summary>
	/// Prepares the display for the next quest. It rewrites the reward and quest-number labels from
	/// currentQuest with the same formulas as Start, zeroes the kill counters and clears
	/// Constants.isDiggingDone. It does not redraw the rows; setUIComponents does that.
	/// </summary>
	public void setCountsToDefaults(){

		int rewardXP = 10 * (ExperienceManager.currentQuest + 1);
		lbl_reward.GetComponent<Text>().text  = "Reward:  " + rewardXP + " XP \nCoins:  " + (25 + (25 * ExperienceManager.currentQuest)).ToString() + " coins";
		qdlbl_reward.GetComponent<Text>().text  = "Reward:  " + rewardXP + " XP \nCoins:  " + (25 + (25 * ExperienceManager.currentQuest)).ToString() + " coins";
		int questNumber = ExperienceManager.currentQuest + 1;
		lbl_questNumber.GetComponent<Text>().text  = "Quest: " + questNumber.ToString() + " / " + Constants.totalQuests;
		qdlbl_questNumber.GetComponent<Text>().text  = "Quest: " + questNumber.ToString() + " / " + Constants.totalQuests;

		// jungle start
		ratCount = 0;
		hareCount = 0;
		cowCount = 0;
		compsognathusCount = 0;
		diplodocusCount = 0;
		parasaurolophusCount = 0;
		sabertoothCount = 0;
		stegosaurusCount = 0;
		velociraptorCount = 0;
		wildCatCount = 0;
		foxCount = 0;
		deerCount = 0;
		wolfCount = 0;
		stagCount = 0;
		sheepCount = 0;
		goatCount = 0;
		ChickenCount = 0;
		lionCount = 0;
		bearCount = 0;
		zebraCount = 0;
		buffaloCount = 0;
		
		
		carrionCount = 0;
		
		beehiveCount = 0;
		lionessCount = 0;
		rhinoCount = 0;
		elephantCount = 0;
		
		Civilian_ArrowCount = 0;
		Civilian_StickCount = 0;
		Civilian_StoneCount = 0;
		Constants.isDiggingDone = false;

		this.Invoke("ResetText",5);
	}

	private void ResetText(){


	}
}
