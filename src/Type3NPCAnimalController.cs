/*
 * Drives a prey animal that flees from the player. Within 40 units of the player it shows its
 * health bar and animates. If the player is also within 17.5 units and not in stealth, it plays
 * its species cry and runs away, steering around obstacles and other animals found by a forward
 * ray. Hits go through HealthManager. When the child slider drops below 0.02, the animal dies,
 * pays 25 coins, updates the quest and, for listed species, grants experience and fills a spawn
 * record with its last recorded pose. A dead body shows the eat panel to the player. It dissolves
 * once, paying 5 coins and 2 XP, when the player goes beyond 23 units or empties the eat bar
 * within 5 units.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Type3NPCAnimalController : MonoBehaviour {

	private HealthManager healthManager;
	private EventHandler hud;
	private PreyBO  toSpawnObject;

	private Animator animalAnim;
	private CharacterController animalController;
	private Transform animalTransform;
	private GameObject player, animalObject;
	private RaycastHit hit;
	private Vector3 moveDirection, angleDifference, recordedPosition;
	private Quaternion rot, recordedRotation;
	/// <summary>
	/// lookAtInterval is how long, in seconds, a turn away from another animal stays locked before
	/// lookAway may steer again.
	/// </summary>
	private float lookAtInterval = 1.0f, detectionRange, visibleRange, hitRange, eatRange, destroyRange, chaseSpeed;
	private float moveSpeed, turnSpeed, runTurnSpeed;
	private float lastRecordedSpeed, recordedTransformTime;
	/// <summary>
	/// isDead, isEaten and expDelivered only ever go from false to true here, which keeps the
	/// death, dissolve and species rewards to one payout each.
	/// </summary>
	private bool isBoundary = false, isDead = false, isEaten = false, expDelivered = false, isHitDuringStealth = false;
	private CanvasGroup eatButtonPanel;
	private Image eatProgressBar;
	/// <summary>
	/// removeString is the "(Clone)" suffix that Instantiate appends to names; it is stripped
	/// before species names are compared.
	/// </summary>
	private string removeString, killedPrey;
	private int index;
	private float lookAtTimeStamp;
	private bool lookAtLock = false, hasPlayedSound;
	private Canvas HealthBarCanvas;

	// Use this for initialization
	void Start () {
		healthManager = GameObject.FindWithTag ("Manager").GetComponent<HealthManager> ();
		hud = GameObject.FindWithTag("Manager").GetComponent <EventHandler>();

		animalObject = this.gameObject;
		animalTransform = this.transform;
		removeString = "(Clone)";

		animalAnim = this.GetComponent<Animator> ();
		animalController = GetComponent<CharacterController> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		eatButtonPanel = GameObject.FindWithTag ("EatButtonPanel").GetComponent<CanvasGroup> ();
		eatProgressBar = GameObject.FindWithTag ("EatProgressBar").GetComponent<Image> ();
		// The start pose is recorded here as well, so a spawn record has a pose even if the animal
		// is killed before it ever flees.
		recordedPosition = animalTransform.position;
		recordedRotation = animalTransform.rotation;

		animalAnim.SetBool("IsIdle",true);

		HealthBarCanvas = GetComponentInChildren<Canvas>();
		HealthBarCanvas.enabled = false;

		detectionRange = 17.5f;
		visibleRange = 40f;
		hitRange = 2.7f;
		eatRange = 5f;
		destroyRange = 23f;

		turnSpeed = 1.5f;
		runTurnSpeed = 1.75f;
		recordedTransformTime = Time.time;

		isBoundary = false;
		isDead = false;
		expDelivered = false;
		isHitDuringStealth = false;
		isEaten = false;
		// The Animator starts off and is switched on by FixedUpdate only once the player comes
		// within visibleRange.
		animalAnim.enabled = false;
	}

	void FixedUpdate() {
		if(!isDead) {
			if (Vector3.Distance (player.transform.position, animalTransform.position) < visibleRange) {
				HealthBarCanvas.enabled = true;

				if(animalAnim.enabled == false) {
					animalAnim.enabled = true;
				}

				// Fleeing needs both conditions. Stealth or a distance between 17.5 and 40 units
				// sends the animal back to idle instead.
				if(Variables.isStealth == false && Vector3.Distance (player.transform.position, animalTransform.position) < detectionRange) {
						
					// Save nearest position of animal, but update it contantly every 20 seconds
					if((Time.time > (recordedTransformTime + 20f))) {
						// The recorded pose changes only during flight, so the spawn record holds
						// a spot the animal actually fled through.
						recordedPosition = animalTransform.position;
						recordedRotation = animalTransform.rotation;
						recordedTransformTime = Time.time;
					}

					// moveDirection points from the player to the animal, so moving along it
					// increases the gap. For example, a player at (0,0,0) and an animal at (3,0,4)
					// give (3,0,4), normalized to (0.6,0,0.8).
					moveDirection = animalTransform.position - player.transform.position;

					// playSound sets hasPlayedSound, and only setSoundState clears it, so the cry
					// does not repeat every physics step.
					if(hasPlayedSound == false) {
						playSound(animalObject.name);
					}
					escapePlayer();
				} else {
					if(animalAnim.GetBool("IsIdle") == false) {
						idleAnimation();
					}
				}

			} else {
				// Out of visible range, the Animator is switched off only when the animal is not
				// idle.
				if(animalAnim.GetBool("IsIdle") == false) {
					animalAnim.enabled = false;
				}
			}
		} else {
			// Once dead, the body's only per-step work is checking whether it should dissolve.
			layDead();
		}
	}

	void layDead() {
		// A body left uneaten while the player is more than 23 units away dissolves and still pays
		// the dissolve reward. The & evaluates both sides but gives the same result as &&.
		if (Vector3.Distance (animalTransform.position, player.transform.position) > destroyRange & !isEaten){
			dissolveBody();
		}

		// The fill amount is set to 1 on death and on trigger entry. Dissolving here needs the
		// player within 5 units with the bar driven down to 0 or below.
		if (Vector3.Distance (animalTransform.position, player.transform.position) < eatRange && eatProgressBar.fillAmount <= 0f && !isEaten) {
			dissolveBody();
		}
	}

	void OnTriggerEnter(Collider other) {
		// Only a dead body reacts to the player's trigger: the eat panel appears and the bar
		// refills to 1.
		if (other.gameObject.CompareTag ("Player") && isDead) {
			if(ExperienceManager.currentQuest == 0){
				SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial::Quest1::EatMouse");
			}
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts = true;
			eatButtonPanel.alpha = 1;
			eatProgressBar.fillAmount = 1;
		}
	}
	/// <summary>
	/// Leaving hides the panel but keeps the current fill, so eating can resume on return until
	/// death or entry refills it.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if (other.gameObject.CompareTag ("Player") && isDead) {
			eatButtonPanel.interactable = false;
			eatButtonPanel.blocksRaycasts = false;
			eatButtonPanel.alpha = 0;
		}
	}

	void setSoundState() {
		hasPlayedSound = false;
	}

	void escapePlayer () {
		// IsLocomotion becomes true inside runAnimation, so the run parameters are set only on the
		// first fleeing step.
		if(animalAnim.GetBool("IsLocomotion") == false) {
			runAnimation();
		}

		// The lock set on meeting another animal expires after lookAtInterval, which is 1 second.
		if(Time.time > (lookAtTimeStamp + lookAtInterval)) {
			lookAtLock = false;
		}
		
		Vector3 forward = transform.TransformDirection (Vector3.forward);
		
		// Going Straight
		if (Physics.Raycast (animalTransform.position, forward, out hit, 15)) {
		
			// The sign of the yaw difference between player and animal picks which way to turn
			// away from an obstacle.
			angleDifference = UtilityFunctions.EulerAnglesBetween(player.transform.rotation, animalTransform.rotation);
			
			// A ray that starts inside the animal's own collider can return it, so that hit is
			// ignored.
			if(hit.transform != animalTransform) {
				if (hit.collider.gameObject.CompareTag ("Tree") || hit.collider.gameObject.CompareTag ("Rock") || hit.collider.gameObject.CompareTag ("TreeTrunk") || hit.collider.gameObject.CompareTag ("Boundary") || hit.collider.gameObject.CompareTag ("WaterPlaneMesh")) {
					
					// An obstacle within 15 units turns the animal at 40 degrees per second.
					// Setting isBoundary suppresses runAway and the flee move below. A yaw
					// difference of exactly 0 marks the boundary without turning.
					if(angleDifference.y > 0) {
						transform.Rotate (0, Time.deltaTime * 40, 0);
					} else if (angleDifference.y < 0) {
						transform.Rotate (0, Time.deltaTime * -40, 0);
					}
					
					isBoundary = true;
				} 
			}
			
			// Another prey ahead makes the animal swing at 100 degrees per second. The lock keeps
			// lookAway from undoing that turn for the next second.
			if (hit.transform != animalTransform && (hit.collider.CompareTag ("Type1Animal") || hit.collider.CompareTag ("Type2Animal") || hit.collider.CompareTag ("Type3Animal"))) {
				if (lookAtLock == false) {
					lookAtLock = true;
					lookAtTimeStamp = Time.time;
				}
				
				transform.Rotate (0, Time.deltaTime * 100, 0);
				
			} else {
				if (lookAtLock == false) {
					lookAway (runTurnSpeed);
				}
				// speedCalculation gives a value from 0.1 to 0.9, used both as the animator speed
				// and as the forward step scale.
				animalAnim.SetFloat("Speed", speedCalculation());
				Vector3 move = transform.TransformDirection (Vector3.forward) * speedCalculation () * chaseSpeed * Time.deltaTime;
				// The forward step stays horizontal; gravity is applied separately below.
				move.y = 0;
				animalController.Move (move);
				lastRecordedSpeed = chaseSpeed;
				
			}
		} else {
		// A clear ray ends boundary mode, so the flee move below runs again.
		isBoundary = false;

		if (lookAtLock == false) {
			lookAway (runTurnSpeed);
		}
		animalAnim.SetFloat("Speed", speedCalculation());
		Vector3 move = transform.TransformDirection (Vector3.forward) * speedCalculation () * chaseSpeed * Time.deltaTime;
		move.y = 0;
		animalController.Move (move);
		lastRecordedSpeed = chaseSpeed;
	}
		
		//Run away from player
		
		if (isBoundary == false && moveDirection != Vector3.zero) {
			// The zero check keeps LookRotation from getting a zero vector when the player stands
			// exactly on the animal.
			runAway ();
		}
		
		// The vertical part is dropped so the flee move stays horizontal. Gravity comes next as a
		// fixed 1 unit per second down while not grounded.
		moveDirection = new Vector3 (moveDirection.x, 0, moveDirection.z);
		
		if (animalController.isGrounded == false) {
			animalController.Move (Vector3.down * Time.deltaTime);
		}

		// A blocked animal adds no flee move. Otherwise speed is chosen by a substring of the
		// name: Hare and Zebra move at double their constant, and any unlisted name uses the rat
		// speed.
		if(isBoundary){
		} else if (animalObject.name.Contains ("Rat")) {
			animalController.Move (moveDirection.normalized * Constants.updatedRatSpeed * Time.deltaTime);
		} else if (animalObject.name.Contains ("Hare")) {
			animalController.Move (moveDirection.normalized * Constants.updatedHareSpeed * Time.deltaTime * 2);
		} else if (animalObject.name.Contains ("Zebra")) {
			animalController.Move (moveDirection.normalized * Constants.updatedZebraSpeed * Time.deltaTime * 2);
		} else {
			animalController.Move (moveDirection.normalized * Constants.updatedRatSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// For a distance d under 9.3 the result is 0.9 - d/9.3, floored at 0.1; farther away it is
	/// 0.1. For example, d = 4.65 gives 0.4, and any d from about 7.44 up gives 0.1, so closer
	/// means faster.
	/// </summary>
	private float speedCalculation ()
	{
		float updatedSpeed;
		if (Vector3.Distance (player.transform.position, animalTransform.position) / 9.3f < 1f) {
			updatedSpeed = 0.9f - Vector3.Distance (player.transform.position, animalTransform.position) / 9.3f;
			if (updatedSpeed < 0.1f) {
				updatedSpeed = 0.1f;
				return updatedSpeed;
			} else {
				return updatedSpeed;
			}
		} else {
			updatedSpeed = 0.1f;
			return updatedSpeed;
		}
	}

	void idleAnimation() {
		animalAnim.SetBool ("IsWalk", false);
		animalAnim.SetBool ("IsLocomotion", false);
		animalAnim.SetBool ("IsIdle", true);
	}

	void runAnimation() {
		animalAnim.SetBool ("IsIdle", false);
		animalAnim.SetBool ("IsWalk", false);
		animalAnim.SetBool ("IsRun", true);
		animalAnim.SetBool ("IsLocomotion", true);
		// In the clear-path and obstacle branches, this 0.6 is replaced by speedCalculation later
		// in the same step; a hit on another animal leaves it in place.
		animalAnim.SetFloat ("Speed", 0.6f);
	}

	void deathAnimation() {
		animalAnim.SetBool ("IsIdle", false);
		animalAnim.SetBool ("IsWalk", false);
		animalAnim.SetBool ("IsRun", false);
		animalAnim.SetBool ("IsDeath", true);
	}

	/// <summary>
	/// The 25 coins and the quest update come only on the first death.
	/// </summary>
	void death() {
		if(isDead == false) {
			hud.SetExtraScore ("+" + 25.ToString() + "$");
			UserPrefs.totalCoins = UserPrefs.totalCoins + 25;
			QuestManager questManager = GameObject.FindWithTag("Manager").GetComponent <QuestManager>();
			questManager.updateQuest(animalObject.name);
		}

		// isDead is set after the reward check, so later hits skip the payout but still refill the
		// bar and replay the death animation.
		isDead = true;
		showEatBar ();

		GameObject.FindWithTag("Manager").GetComponent <HealthManager>().hideHealthBar(animalTransform);
		eatProgressBar.fillAmount = 1f;

		deathAnimation ();
	}

	void showEatBar () {
		
		// The panel shows only if the player is within 5 units. Invoke then hides it by method
		// name after 10 seconds, whether or not the player is still in the trigger.
		if (Vector3.Distance (player.transform.position, this.transform.position) < 5f) {
			eatButtonPanel.alpha = 1;
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts = true;
			eatProgressBar.fillAmount = 1;
			Invoke ("hideEatBar", 10.0f);
		}
	}

	void hideEatBar () {
		eatButtonPanel.alpha = 0;
		eatButtonPanel.interactable = false;
		eatButtonPanel.blocksRaycasts = false;
	}

	public bool getDeathStatus ()
	{
		return isDead;
	}

	public void bodyBeingEaten ()
	{
		// Each call adds 0.2 hunger until the body dissolves; the caller sets how often it is
		// called.
		if(isEaten == false) {
			GameObject.FindWithTag("Manager").GetComponent <EventHandler>().hungerGain(0.2f);
		}
	}

	void dissolveBody ()
	{
		// layDead calls this every physics step, so the isEaten check is what keeps the reward to
		// one payout.
		Debug.LogError("BeforeBodyDissolved");
		if (isEaten == false) {
			Debug.LogError("AfterBodyDissolved");
			hud.SetExtraScore ("+" + 5.ToString() + "$");
			UserPrefs.totalCoins = UserPrefs.totalCoins + 5;

			GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(2);
			hud.SetExtraXP ("+" + (2).ToString () + "XP");

			// The flag is set before the kill call, so later steps that reach this method pay
			// nothing more.
			isEaten = true;

			// Only a listed species has a spawn record (see getHit).
			if (expDelivered)
				GameObject.FindWithTag("Manager").GetComponent <SpawnManager>().saveAnimalTransform(toSpawnObject);
			healthManager.killenemy (animalObject);

			// The bar refill waits 0.3 seconds rather than happening at once.
			Invoke("resetEatProgressBar",0.3f);
		}
	}

	void resetEatProgressBar () {
		eatProgressBar.fillAmount = 1;
	}

	public void getHit(int attackFrom, int childSupportID) {
		Debug.LogError("getHit");

		// A bite (0) and a bullet (1) reduce health the same way. Any other value skips the
		// reduction but still runs the death check.
		if(attackFrom == 0) {
			// bite
			Debug.LogError("AttackForm0");
			healthManager.reduceHealth (animalObject, attackFrom, childSupportID);
		} else if (attackFrom == 1) {
			// bullet
			Debug.LogError("AttackForm1");
			healthManager.reduceHealth (animalObject, attackFrom, childSupportID);
		}

		// Death is read from the first Slider among the children. A hit on an already dead body
		// passes this check again and calls death once more.
		if(GetComponentInChildren<Slider>().value < 0.02f) {
			death ();
			// The sound plays on the killing hit only, not on later hits of the body.
			if (expDelivered == false)
				playSound (this.gameObject.name);

			// For example, "Hare(Clone)" gives index 4, and Remove(4, 7) leaves "Hare". A name
			// without the suffix is used unchanged.
			index = animalObject.name.IndexOf(removeString);
			string preyName = (index < 0) ? animalObject.name : animalObject.name.Remove(index, removeString.Length);

			// Each listed species pays its experience once and gets its animalID; for example, Rat
			// gives 3 XP and ID 11. Once expDelivered is set, no later hit can match any branch.
			if(preyName.Equals("Hare")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 10;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(8);
				hud.SetExtraXP ("+" + (8).ToString () + "XP");
			} else if (preyName.Equals("Rat")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 11;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(3);
				hud.SetExtraXP ("+" + (3).ToString () + "XP");
			} else if (preyName.Equals("Sheep")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 15;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(10);
				hud.SetExtraXP ("+" + (10).ToString () + "XP");
			} else if (preyName.Equals("Chicken")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 23;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(4);
				hud.SetExtraXP ("+" + (4).ToString () + "XP");
			} else if (preyName.Equals("Goat")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 16;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(16);
				hud.SetExtraXP ("+" + (16).ToString () + "XP");
			} else if (preyName.Equals("Buffalo")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = (int)PreyType.Buffalo;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(22);
				hud.SetExtraXP ("+" + (22).ToString () + "XP");
			} else if (preyName.Equals("Lion")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = (int)PreyType.Lion;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(35);
				hud.SetExtraXP ("+" + (35).ToString () + "XP");
			} else if (preyName.Equals("Wolf")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 9;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(24);
				hud.SetExtraXP ("+" + (24).ToString () + "XP");
			} else if (preyName.Equals("Stag")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = 14;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(20);
				hud.SetExtraXP ("+" + (20).ToString () + "XP");
			} else if (preyName.Equals("Zebra")==true&& expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = (int)PreyType.Zebra;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(17);
				hud.SetExtraXP ("+" + (17).ToString () + "XP");
			} else if (preyName.Equals("Bear")==true && expDelivered==false) {
				expDelivered = true;
				toSpawnObject = new PreyBO();
				toSpawnObject.animalID = (int)PreyType.Bear;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager>().saveExp(27);
				hud.SetExtraXP ("+" + (27).ToString () + "XP");
			} 
			
			// The spawn record stores the last recorded pose; names not listed have none.
			if (expDelivered) {
				toSpawnObject.animalPosition = recordedPosition;
				toSpawnObject.animalRotation = recordedRotation;
			}
		}
	}
	/// <summary>
	/// The target faces along moveDirection with its pitch and roll discarded. Slerp covers a
	/// fraction of the remaining turn each step; with a 0.02 s step and speed 1.75, that is 0.035.
	/// </summary>
	private void lookAway(float rotateSpeed)
	{
		rot = Quaternion.LookRotation(moveDirection);
		rot = Quaternion.Euler(new Vector3(0,(rot.eulerAngles.y),0));
		animalTransform.rotation = Quaternion.Slerp(animalTransform.rotation, rot, Time.deltaTime * rotateSpeed);
	}
	
	/// <summary>
	/// runAway uses the same turn as lookAway, scaled by turnSpeed of 1.5. When both run in one
	/// step, the animal turns toward moveDirection twice.
	/// </summary>
	void runAway ()
	{
		rot = Quaternion.LookRotation(moveDirection);
		rot = Quaternion.Euler(new Vector3(0,(rot.eulerAngles.y),0));
		animalTransform.rotation = Quaternion.Slerp(animalTransform.rotation, rot, Time.deltaTime * turnSpeed);
	}

	/// <summary>
	/// The flag is set before the lookup, so a name with no matching case, such as Rat or Wolf, is
	/// silent but still counts as having played.
	/// </summary>
	void playSound (string gameObjectName) {
		
		hasPlayedSound = true;
		string removeString = "(Clone)";
		
		int index = gameObjectName.IndexOf(removeString);
		string preyName = (index < 0) ? gameObjectName : gameObjectName.Remove(index, removeString.Length);
		
		switch (preyName) {
		case "Hare" :
			Debug.LogError("Hare sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (10);
			break;
		case "Sheep" :
			Debug.LogError("sheep sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (13);
			break;
		case "Goat" :
			Debug.LogError("Goat Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (15);
			break;
		case "Zebra" :
			Debug.LogError("Zebra Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (2);
			break;
		case "Chicken" :
            SingeltonBase<SoundManager>.Instance.PlayPreySound(23);
			break;
		case "Buffalo" :
			Debug.LogError("buffalo Sound ");
			SingeltonBase<SoundManager>.Instance.PlayPreySound ((int)PreySound.BuffaloSound);
			break;
		case "Stag" :
			Debug.LogError("stag Sound ");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (14);
			break;
		}
	}
}
