/*
 * Drives one animal through idle, wander, chase, attack, flee-and-heal, death and being eaten, all
 * relative to the player. Start caches scene objects found by tag and sets per-species speeds from
 * the object name. FixedUpdate then picks one action per physics step from the player's distance.
 * getHit is called from outside: it lowers health through HealthManager and either sends the
 * animal fleeing or kills it. After death only layDead runs; it dissolves the body, pays rewards
 * and hands the spawn record to SpawnManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PreviewLabs;

public class Type1NPCAnimalController : MonoBehaviour
{
	/// <summary>
	/// Start looks these up by tag once and every method below uses them, so the Manager, Player,
	/// EatButtonPanel and EatProgressBar tags must exist when the animal spawns.
	/// </summary>
	private HealthManager healthManager;
	private PlayerController playerController;
	private EventHandler hud;

	/// <summary>
	/// Built in getHit on the first kill of a listed species and handed to SpawnManager when the
	/// body dissolves; for any other name it stays null.
	/// </summary>
	private PreyBO toSpawnObject;
	private Animator animalAnim;
	private CharacterController animalController;
	private GameObject player, animalObject;
	private Transform animalTransform;
	private RaycastHit hit;
	private Slider healthBar;
	private CanvasGroup eatButtonPanel;
	private Image eatProgressBar;
	/// <summary>
	/// moveDirection is overwritten each FixedUpdate with the vector from animal to player, and
	/// lookAtPlayer turns toward it. escapePlayer replaces it with the opposite, flattened vector
	/// before runAway reads it.
	/// </summary>
	private Vector3 moveDirection, angleDifference, recordedPosition;
	private Quaternion rot, recordedRotation;
	/// <summary>
	/// fightRound counts how many low-health hits send the animal fleeing instead of killing it.
	/// attackCount counts delivered bites down to the one that also calls the player's getHit.
	/// </summary>
	private int fightRound, attackCount;
	private float visibleRange, detectionRange, attackRange, eatRange, destroyRange, moveSpeed, casualWalkSpeed, runTurnSpeed, attackTurnSpeed, runAwayTurnSpeed, runAwayTranslateSpeed, chaseSpeed, recordedTransformTime, lastRecordedSpeed;
	private float animalBaseAttack, rhinoBaseAttack, elephantBaseAttack;
	/// <summary>
	/// isRegenerate makes getHit ignore hits until health is full again. expDelivered marks that
	/// kill XP was paid and a spawn record exists. noInvoke keeps casualWalk from queuing more than
	/// one stopToIdle.
	/// </summary>
	private bool isBoundary, isStop, noInvoke, isDead, isEaten, isEscape, isAttack, isRegenerate, expDelivered;
	private string removeString,killedPrey;
	private int index;
	private bool hasPlayedSound;


	//health
	private Canvas HealthBarCanvas;
	/// <summary>
	/// When the chase sees another animal ahead, lookAtLock is set and stamped here. For
	/// lookAtInterval seconds after the stamp, the chase stops steering toward the player so the
	/// turn away is not undone.
	/// </summary>
	private float lookAtTimeStamp;
	private float lookAtInterval = 1f;
	private bool lookAtLock;
	#region Initialization
	//Taking all the necessary Components and the Prey name from the Prey 
	void Start()
	{

		healthManager = GameObject.FindWithTag("Manager").GetComponent<HealthManager>();
		hud = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
		animalObject = gameObject;
		animalTransform = transform;
		removeString = "(Clone)";
		animalAnim = GetComponent<Animator>();
		animalController = GetComponent<CharacterController>();
		player = GameObject.FindWithTag("Player");
		playerController=GameObject.FindWithTag ("Player").GetComponent<PlayerController>();
		healthBar = GetComponentInChildren<Slider>();
		HealthBarCanvas = GetComponentInChildren<Canvas> ();
		eatButtonPanel = GameObject.FindWithTag("EatButtonPanel").GetComponent<CanvasGroup>();
		eatProgressBar = GameObject.FindWithTag("EatProgressBar").GetComponent<Image>();
		// The spawn pose starts as the placed pose and is refreshed every 20 seconds in
		// FixedUpdate while the player is in view.
		recordedPosition = animalTransform.position;
		recordedRotation = animalTransform.rotation;
		//Initialize the animation as idle.
		animalAnim.SetBool("IsIdle",true);
		
		chaseSpeed= 4f;
		visibleRange = 60f;
		detectionRange = 12f;
		attackRange = 4f;
		eatRange = 8f;
		destroyRange = 23f;
		HealthBarCanvas.enabled = false;
		// Speeds are picked by substring, in this order. "Lion" also matches "Lioness", hence the
		// extra exclusion. A name that matches no branch keeps all three speeds at 0, so its
		// wander and flee moves have zero length.
		if (animalObject.name.Contains("Lion") && !animalObject.name.Contains("Lioness")) { runAwayTranslateSpeed = 2.8f;moveSpeed = 0.75f; casualWalkSpeed = 0.65f; }

		else if (animalObject.name.Contains("Lioness")) { runAwayTranslateSpeed = 2.5f;moveSpeed =0.7f; casualWalkSpeed =0.6f; }

		else if (animalObject.name.Contains("Bear")) { runAwayTranslateSpeed = 2f;moveSpeed =0.5f; casualWalkSpeed = 0.5f; } 

		else if (animalObject.name.Contains("Zebra")) { runAwayTranslateSpeed =2.5f;moveSpeed = 0.75f; casualWalkSpeed = 0.6f; }

		else if (animalObject.name.Contains("Buffalo")) { runAwayTranslateSpeed = 2f;moveSpeed =0.5f; casualWalkSpeed =0.5f; }

		else if (animalObject.name.Contains("Rhino")) { runAwayTranslateSpeed = 2f; moveSpeed =0.5f; casualWalkSpeed =0.5f;}

		else if (animalObject.name.Contains("Elephant")) { runAwayTranslateSpeed =2f;moveSpeed =0.5f; casualWalkSpeed = 0.5f; }

		else if (animalObject.name.Contains("Compsognathus")) { runAwayTranslateSpeed =3f;moveSpeed =0.8f; casualWalkSpeed = 0.7f; } 

		else if (animalObject.name.Contains("Parasaurolophus")) { runAwayTranslateSpeed = 2.7f;moveSpeed =0.8f; casualWalkSpeed =0.6f; }

		else if (animalObject.name.Contains("Tyrannosaurus")) { runAwayTranslateSpeed =3f;moveSpeed =0.9f; casualWalkSpeed =0.7f; }
		
		else if (animalObject.name.Contains("Stegosaurus")) { runAwayTranslateSpeed =2f;moveSpeed =0.5f; casualWalkSpeed =0.5f; }

		else if (animalObject.name.Contains("Diplodocus")) { runAwayTranslateSpeed = 2f;moveSpeed =0.5f; casualWalkSpeed =0.5f; }

		else if (animalObject.name.Contains("Sabertooth")) { runAwayTranslateSpeed =2.5f;moveSpeed =0.8f; casualWalkSpeed = 0.6f; }

		recordedTransformTime = Time.time;
		// Base bite damage depends on the mode flag; deliverAttackType1 adds level and quest terms
		// on top, so these values are only the floor of each bite.
		if (Constants.isType1Killable)
		{
			//NNBDamage 
			animalBaseAttack = 10;
			rhinoBaseAttack = 6;
			elephantBaseAttack = 8;
		}
		else
		{
			// For old animal N, NN and NNB Damage
			animalBaseAttack = 40;
			rhinoBaseAttack = 50;
			elephantBaseAttack = 50;
		}
		runTurnSpeed = 1.75f;
		attackTurnSpeed = 1.25f;
		runAwayTurnSpeed = 2.5f;
		isBoundary = false;
		isStop = false;
		noInvoke = false;
		isDead = false;
		isAttack = false;
		isRegenerate = false;
		isEaten = false;
		// At -1 the first hit that brings health below 0.02 kills. At 200 each such hit makes the
		// animal flee and decrements the count instead: 201 fleeing hits take it from 200 down to
		// -1, and only the next one kills.
		if (Constants.isType1Killable)
		{
			//NNB
			fightRound = -1;
		}
		else
		{
			//N and NN
			fightRound =200;
		}
		// Starting at 2 means every third delivered bite also triggers the player's getHit (see
		// deliverAttackType1).
		attackCount = 2;
		// The Animator stays off until FixedUpdate finds the player within visibleRange; the
		// IsIdle flag set above is already in place when it turns on.
		this.GetComponent<Animator>().enabled = false;
	}
	#endregion

	#region Update
	/// <summary>
	/// Dead animals skip all movement and only run the body checks in layDead. Living ones act by
	/// player distance: beyond 60 they idle. Within 12, unless the player is stealthed, they attack
	/// below 4, chase otherwise, or flee while isEscape is set. Between those ranges they wander
	/// unless paused.
	/// </summary>
	void FixedUpdate()
	{
			//should update move direction,check player in view range and if under the range
			//chase or running animation accordingly.
			if (!isDead)
			{
				if (Vector3.Distance(player.transform.position, animalTransform.position) < visibleRange)
				{
					HealthBarCanvas.enabled = true;
					// This runs every step the player is in view, not only while fleeing; it does
					// nothing unless isRegenerate is set.
					healthRegenerate();
					if (!animalAnim.enabled)
					{
						GetComponent<Animator>().enabled = true;
					}
					// Every 20 seconds the respawn point is refreshed: the pose is copied, so on
					// death the last recorded one is used.
					if (Time.time > recordedTransformTime + 20)
					{
						recordedPosition = animalTransform.position;
						recordedRotation = animalTransform.rotation;
						recordedTransformTime = Time.time;
					}
					moveDirection = player.transform.position - animalTransform.position;
					// hasPlayedSound is cleared when the player leaves visibleRange, so the sound
					// plays once each time the player comes back into view.
					if (!hasPlayedSound)
					{
						playSound(animalObject.name);

						hasPlayedSound = true;
					}
					//If player is Inside DetectionRange, pretty self explanatory
					if (!Variables.isStealth && Vector3.Distance(player.transform.position, animalTransform.position) < detectionRange )
					{
						if (!isEscape)
						{
							if (Vector3.Distance(player.transform.position, animalTransform.position) < attackRange)
							{
								// While the menu flag is set, an animal in attack range stops and
								// idles, and the return skips the rest of the step.
								if (!Constants.isMenuAvailable)
								{
									attackPlayer();
								}
								else
								{
									if (!animalAnim.GetBool("IsIdle"))
									{
										idleAnimation();

									}
									return;
								}
							}
							else
							{
								chasePlayer();
							}
						}
						else
						{
							// Setting isRegenerate here makes getHit ignore hits while the animal
							// flees. healthRegenerate clears it together with isEscape once the
							// bar is full, which sends the animal back to chasing.
							isRegenerate = true;
							escapePlayer();
						}
					}
					else if (!isStop)
					{
						// Reached when the player is stealthed or beyond detectionRange. While
						// stopToIdle has set isStop this branch is skipped, so the animal stands
						// idle until idleToWalk clears it.
						casualWalk();
					}
				}
				else
				{
					hasPlayedSound = false;
					if (!animalAnim.GetBool("IsIdle"))
					{
						// The Animator is turned off only after switching to idle, so on re-entry
						// it resumes from the idle flags.
						idleAnimation();
						GetComponent<Animator>().enabled = false;
					}
				}
			}
			//Animal should be dead, but lying on the ground.
			else
			{
				layDead();
			}
			
	}

	/// <summary>
	/// The body is dissolved once the player is more than 23 units away, or within 8 units after
	/// the shared eat bar has drained to zero. dissolveBody's isEaten guard means rewards are paid
	/// at most once.
	/// </summary>
	void layDead()
	{
		//If animal is too far away from the player, dissolve the body.
		if (Vector3.Distance(animalTransform.position, player.transform.position) > destroyRange && !isEaten)
		{
			dissolveBody();
		}
		//If the player has eaten the body, dissolve it as well.
		if (Vector3.Distance(animalTransform.position, player.transform.position) < eatRange && eatProgressBar.fillAmount <= 0 && !isEaten)
		{
			dissolveBody();
		}
	}
	#endregion

	#region Collision

	//Show eating UI if player is inside collider.
	void OnTriggerEnter (Collider other) 
	{           
		// The prompt appears only for a dead animal, and the bar is refilled to 1 on each entry,
		// so leaving and returning restarts the eat progress.
		if (other.gameObject.CompareTag ("Player") && isDead) {
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts = true;
			eatButtonPanel.alpha = 1;
			eatProgressBar.fillAmount = 1;
		}
	}

	//Remove Eating UI if player has left the collider.
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.CompareTag ("Player")&& isDead) {
			eatButtonPanel.interactable = false;
			eatButtonPanel.blocksRaycasts = false;
			eatButtonPanel.alpha = 0;
		}
	}
	#endregion

	#region Character Actions

	//Adds up health to the animal
	void healthRegenerate()
	{
		// While isRegenerate is set, HealthManager is asked for more health every physics step
		// until the slider value reaches 1.
		if (isRegenerate) {
			if (healthBar.value < 1) {
				healthManager.regenerateHealth (animalObject, 0);
			} else {
				isRegenerate = false;
				isEscape = false;
			}
		}
	}

	void attackPlayer()
	{
		// Turns slower than when running (1.25 vs 1.75) and does not move; the damage comes from
		// deliverAttackType1, not from this method.
		lookAtPlayer(attackTurnSpeed);
		if (!animalAnim.GetBool("IsAttack"))
		{
			attackAnimation();
		}
	}

	void chasePlayer()
	{
		if (!animalAnim.GetBool("IsLocomotion"))
		{
			locomotionAnimation();
		}

		// This local is the step to apply; lookAtPlayer still reads the field, which points at the
		// player.
		Vector3 moveDirection;
		if (!animalController.isGrounded)
		{
			// One step of falling, e.g. 0.02 units down at a 0.02 s step, applied before any
			// forward move.
			moveDirection = Vector3.down * Time.deltaTime;
			// The fall step keeps its downward part.
			moveDirection.y = Mathf.Clamp(moveDirection.y, -1, 0);
			animalController.Move(moveDirection);
			
		}
		// The lock ends one lookAtInterval after it was taken; if another animal is still ahead,
		// the next raycast takes it again.
		if (Time.time > lookAtTimeStamp + lookAtInterval)
		{
			lookAtLock = false;
		}
		//Creates a ray to check if the animal is running into another animal
		if (Physics.Raycast(animalTransform.position, transform.forward, out hit, 6f))
		{
			// A hit on the animal itself is treated the same as a clear path.
			if (hit.transform != animalTransform)
			{
				if (hit.collider.CompareTag("Type1Animal") ||(hit.collider.CompareTag("Type2Animal") ||(hit.collider.CompareTag("Type3Animal")))){
					if (!lookAtLock)
					{
						lookAtLock = true;
						lookAtTimeStamp = Time.time;
					}
					// Another animal within 6 units ahead makes it turn at 100 degrees per second
					// and skip the forward move this step.
					transform.Rotate(0, Time.deltaTime * 100, 0);
				}
				else
				{
					if (!lookAtLock)
					{
						lookAtPlayer(runTurnSpeed);
					}
					// At 4.65 units speedCalculation gives 0.4, so the step is 0.4 * 4 * 0.02 =
					// 0.032 units per 0.02 s step; nothing moves between the two calls, so both
					// return the same value.
					animalAnim.SetFloat("Speed", speedCalculation());
					moveDirection = (transform.TransformDirection(Vector3.forward) * speedCalculation()) * chaseSpeed* Time.deltaTime;
					// y is zeroed so the chase never climbs or sinks; falling comes only from the
					// grounded check above.
					moveDirection.y = 0;
					animalController.Move(moveDirection);
					lastRecordedSpeed = chaseSpeed;
				}
			}
			else
			{
				if (!lookAtLock)
				{
					lookAtPlayer(runTurnSpeed);
				}
				animalAnim.SetFloat("Speed", speedCalculation());
				moveDirection = (transform.TransformDirection(Vector3.forward) * speedCalculation()) * chaseSpeed * Time.deltaTime;
				moveDirection.y = 0;
				animalController.Move(moveDirection);
				lastRecordedSpeed = chaseSpeed;
			}
		}
		else
		{
			if (!lookAtLock)
			{
				lookAtPlayer(runTurnSpeed);
			}
			animalAnim.SetFloat("Speed", speedCalculation());
			moveDirection = (transform.TransformDirection(Vector3.forward) * speedCalculation()) * chaseSpeed * Time.deltaTime;
			moveDirection.y = 0;
			animalController.Move(moveDirection);
			lastRecordedSpeed = chaseSpeed;
		}
		
	}

	void escapePlayer()
	{
		// The flee direction is the flattened vector from player to animal. The move uses its
		// normalized form, so the animal flees at runAwayTranslateSpeed units per second whatever
		// the distance.
		moveDirection = animalTransform.position - player.transform.position;
		moveDirection = new Vector3(moveDirection.x, 0, moveDirection.z);
		// LookRotation needs a non-zero vector. When animal and player share x and z, steering is
		// skipped but the zero-length move still runs.
		if (moveDirection != Vector3.zero)
		{
			runAway();
		}
		if (!animalController.isGrounded)
		{
			animalController.Move(Vector3.down * Time.deltaTime);
		}
		if (!animalAnim.GetBool("IsLocomotion"))
		{
			locomotionAnimation();
		}
		// The blend value is mapped by UtilityFunctions.scale from the species flee speed.
		animalAnim.SetFloat("Speed", UtilityFunctions.scale(0f, 0.7f,0f,1f, runAwayTranslateSpeed));
		animalController.Move(moveDirection.normalized * runAwayTranslateSpeed * Time.deltaTime);
		lastRecordedSpeed = runAwayTranslateSpeed;
	}

	void casualWalk()
	{
		if (!animalAnim.GetBool("IsLocomotion"))
		{
			locomotionAnimation();
		}
		animalAnim.SetFloat("Speed", 0);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		//Creates a ray to check if the animal is walking towards a tree
		if (Physics.Raycast(animalTransform.position, forward, out hit, 15))
		{
			if (hit.transform != animalTransform)
			{
				if (hit.collider.gameObject.CompareTag("Tree")|| hit.collider.gameObject.CompareTag("Rock") || hit.collider.gameObject.CompareTag("TreeTrunk") || hit.collider.gameObject.CompareTag("Boundary"))
				{
					transform.Rotate(0, Time.deltaTime*40, 0);
					isBoundary = true;
				}
				else
				{
					isBoundary = false;
				}
			}
			else
			{
				isBoundary = false;
			}
		}
		moveDirection = new Vector3(moveDirection.x, 0, moveDirection.z);
		if (!animalController.isGrounded)
		{
			animalController.Move(Vector3.down * Time.deltaTime);
		}
		//If there's no imminent collision, walk forward, else move away from the tree.
		if (isBoundary)
		{
			// forward is the same transformed forward vector as below, so both branches move at
			// casualWalkSpeed; only the turning differs.
			animalController.Move( forward.normalized * casualWalkSpeed * Time.deltaTime);
		}
		else
		{
			animalController.Move(transform.TransformDirection(Vector3.forward) * casualWalkSpeed * Time.deltaTime);
			// With a clear path the animal drifts 1 degree per second, so the wander traces a wide
			// curve.
			animalTransform.Rotate(0, 1 * Time.deltaTime, 0);
		}
		//Start 6 second timer to randomly stop and idle
		if (!noInvoke)
		{
			// Six seconds after walking starts, stopToIdle idles the animal. noInvoke stays true
			// until then, so each cycle queues a single timer.
			Invoke("stopToIdle", 6f);
			noInvoke = true;
		}
	}
	#endregion

	#region Animator Functions
	//Call Idle Animation
	void idleAnimation()
	{
		// Each of these setters leaves exactly one of IsIdle, IsLocomotion and IsAttack true.
		// Callers check a flag first so they do not reset the state every step.
		animalAnim.SetBool("IsIdle", true);
		animalAnim.SetBool("IsAttack", false);
		animalAnim.SetBool("IsLocomotion", false);
	}
	//Call Run and Chase Animation
	void locomotionAnimation()
	{
		animalAnim.SetBool("IsLocomotion", true);
		animalAnim.SetBool("IsIdle", false);
		animalAnim.SetBool("IsAttack", false);
	}
	//Call Attack Animation
	void attackAnimation()
	{
		animalAnim.SetBool("IsAttack", true);
		animalAnim.SetBool("IsLocomotion",false);
		animalAnim.SetBool("IsIdle",false);	
	}

	//Call Death animation
	void deathAnimation()
	{
		
		animalAnim.SetBool("IsLocomotion", false);
		animalAnim.SetBool("IsIdle", false);
		animalAnim.SetBool("IsAttack", false);
		animalAnim.SetBool("IsDeath",true);
		

	}
	//Gives out exp and score, then plays the death animation
	void death()
	{
		// The isDead guard makes getHit's repeated calls after the kill do nothing. The first call
		// pays 75 coins, marks the death, updates the quest with the raw object name and offers
		// the eat prompt.
		if (!isDead)
		{
			//Hide the health bar and call death animation.
			hud.SetExtraScore( "+" + 75.ToString() + "$");
			UserPrefs.totalCoins += 75;
			hud.SetExtraXP("+5XP");
			healthManager.hideHealthBar(animalTransform);			
			isDead = true;
			// Refilled so that layDead does not read a bar drained by an earlier body as this body
			// already eaten.
			eatProgressBar.fillAmount = 1;
			deathAnimation();
			//Update quests and show the eating prompt.
			QuestManager quests=GameObject.FindGameObjectWithTag("Manager").GetComponent<QuestManager>();
			quests.updateQuest(animalObject.name);
			showEatBar();
		}

	}

	//Show eating prompt
	void showEatBar()
	{
		// The prompt opens only within 7 units and is hidden again 10 s later even if the player
		// stays; farther players get it from OnTriggerEnter when they walk in.
		if (Vector3.Distance(player.transform.position, transform.position)<7f)
		{
			eatButtonPanel.alpha = 1;
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts =true;
			eatProgressBar.fillAmount = 1;
			Invoke("hideEatBar", 10f);
		}
	}

	//Hide the eating prompt again
	void hideEatBar()
	{
		eatButtonPanel.alpha = 0;
		eatButtonPanel.interactable = false;
		eatButtonPanel.blocksRaycasts = false;
	}
	#endregion

	#region Exposed Functions

	public bool getDeathStatus()
	{
		return isDead;
	}
	//Gain hunger while the body is being eaten
	public void bodyBeingEaten()
	{
		if (!isEaten)
		{
			// Each call adds 0.6 hunger through EventHandler until the body has been dissolved.
			GameObject.FindWithTag("Manager").GetComponent<EventHandler>().hungerGain(0.6f);
		}
	}

	//Remove dead animal body, give out coins and exp and record it for respawning
	void dissolveBody()
	{
		// Pays 20 coins and 5 XP and sets isEaten so neither layDead condition fires again. It
		// then hands the object to HealthManager.killenemy.
		if (!isEaten)
		{
			Debug.LogError("Coming here");
			hud.SetExtraScore("+" + 20.ToString() + "$");
			UserPrefs.totalCoins += 20;
			GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(5);
			hud.SetExtraXP("+" + 5.ToString() + "XP");
			isEaten = true;
			// Only a listed species has a spawn record (see getHit).
			if (expDelivered)
				GameObject.FindWithTag("Manager").GetComponent<SpawnManager>().saveAnimalTransform(toSpawnObject);
			healthManager.killenemy(animalObject);
			// The bar is refilled 0.3 s later, after the zero reading that triggered the dissolve
			// has been acted on.
			Invoke("resetEatProgressBar", 0.3f);
		}
	}
	void resetEatProgressBar()
	{
		eatProgressBar.fillAmount = 1;
	}
	#endregion

	#region Coroutines
	void stopToIdle()
	{
		// isStop stops the wandering in FixedUpdate. Clearing noInvoke lets the next casualWalk
		// after idleToWalk queue a new pause.
		isStop = true;
		noInvoke = false;
		idleAnimation();
		// Integer Random.Range excludes its upper bound, so the idle lasts 6 or 7 seconds.
		Invoke("idleToWalk", 5f + UnityEngine.Random.Range(1,3));
	}

	void idleToWalk()
	{
		locomotionAnimation();
		// A Speed of 0 matches the value casualWalk keeps while wandering.
		animalAnim.SetFloat("Speed", 0);
		isStop = false;
	}

	#endregion

	#region Other Functions

	//Animal should always face the player for running animation,
	//Turn speed is different for atack 
	void lookAtPlayer(float rotateSpeed)
	{
		// Only the yaw of the look rotation is kept, so the animal never tilts. Slerp covers dt *
		// rotateSpeed of the remaining turn, e.g. 0.02 * 1.25 = 2.5% per step while attacking.
		rot = Quaternion.LookRotation(moveDirection);
		rot = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
		animalTransform.rotation = Quaternion.Slerp(animalTransform.rotation, rot, Time.deltaTime * rotateSpeed);
	}

	void runAway()
	{
		// The same yaw-only turn as lookAtPlayer, but toward the flee direction and at
		// runAwayTurnSpeed (2.5).
		rot = Quaternion.LookRotation(moveDirection);
		rot = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
		animalTransform.rotation = Quaternion.Slerp(animalTransform.rotation, rot, Time.deltaTime * runAwayTurnSpeed);
	}

	void isAttackFalse()
	{
		isAttack = false;
	}

	public void getHit(int attackFrom, int supportChildID)
	{
		// While regenerating after a flee, every hit is ignored, damage included. attackFrom 0 and
		// 1 both reduce health; any other value applies no damage but still runs the low-health
		// check below.
		if (!isRegenerate)
		{
			//Reduce Health depending on whether player has attacked from bow or sword
			if (attackFrom == 0)
			{
				Debug.LogError("AttackReceived");
				healthManager.reduceHealth(animalObject, attackFrom, supportChildID);
			}
			else if (attackFrom == 1)
			{
				healthManager.reduceHealth(animalObject, attackFrom, supportChildID);
			}

			//Health is 0, kill animal 
			if (GetComponentInChildren<Slider>().value < 0.02f)
			{
				if (fightRound < 0)
				{
					death();
					// The sound plays on the killing hit only, not on later hits of the body.
					if (!expDelivered)
						playSound(gameObject.name);
					// Strips the first "(Clone)": "Lion(Clone)" gives index 4 and "Lion", and a
					// name without it is used as is. Unlike Start, the matches below are exact.
					index = animalObject.name.IndexOf(removeString);
					killedPrey = index < 0 ? animalObject.name : animalObject.name.Remove(index, removeString.Length);
					// Each species pays its XP and creates its spawn record only on the first
					// kill-level hit, because expDelivered then stays true.
					if (killedPrey.Equals("Lion")) {
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Lion;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(35);
							hud.SetExtraXP("+" + 35 + "XP");
						}
					}
					else if (killedPrey.Equals("Lioness")) {
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Lioness;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(35);
							hud.SetExtraXP("+" + 35 + "XP");
						}
					}
					else if (killedPrey.Equals("Bear"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Bear;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(27);
							hud.SetExtraXP("+" + 27 + "XP");
						}
					}
					else if (killedPrey.Equals("Buffalo"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Buffalo;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(22);
							hud.SetExtraXP("+" + 22 + "XP");
						}
					}
					else if (killedPrey.Equals("Zebra")){
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Zebra;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(17);
							hud.SetExtraXP("+" + 17 + "XP");
						}
					}
					else if (killedPrey.Equals("Rhino"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Rhino;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(47);
							hud.SetExtraXP("+" + 47 + "XP");
						}
					}
					else if (killedPrey.Equals("Elephant")){
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Elephant;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(42);
							hud.SetExtraXP("+" + 42 + "XP");
						}
					}
					else if (killedPrey.Equals("Tyrannosaurus"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Tyrannosaurus;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(25);
							hud.SetExtraXP("+" + 25 + "XP");
						}
					}
					else if (killedPrey.Equals("Compsognathus"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Compsognathus;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(22);
							hud.SetExtraXP("+" + 22 + "XP");
						}
					}
					else if (killedPrey.Equals("Diplodocus"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Diplodocus;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(38);
							hud.SetExtraXP("+" + 38 + "XP");
						}
					}
					else if (killedPrey.Equals("Stegosaurus"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Stegosaurus;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(35);
							hud.SetExtraXP("+" + 35 + "XP");
						}
					}
					else if (killedPrey.Equals("Parasaurolophus"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Parasaurolophus;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(30);
							hud.SetExtraXP("+" + 30 + "XP");
						}
					}
					else if (killedPrey.Equals("Sabertooth"))
					{
						if (!expDelivered)
						{
							expDelivered = true;
							toSpawnObject = new PreyBO();
							toSpawnObject.animalID = (int)PreyType.Sabertooth;
							GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(30);
							hud.SetExtraXP("+" + 30 + "XP");
						}
					}
					// toSpawnObject is only created when the name, minus "(Clone)", matches one of
					// the listed species. Any other name has no spawn record.
					if (expDelivered)
					{
						toSpawnObject.animalPosition = recordedPosition;
						toSpawnObject.animalRotation = recordedRotation;
					}
				}
				//Animal is being repeatedly hit.
				//Animal runs away and regenerates (health).
				else {
					// isEscape makes FixedUpdate run escapePlayer, which sets isRegenerate, while
					// the player is within detectionRange.
					isEscape = true;
					fightRound--;
				}
			}
		}
		}

	//Animation Event Function
	public void deliverAttackType1()
	{
		// Bites only a living player within 8 units, twice attackRange. Damage is base + 1.5 *
		// level + 5 * questIterations; e.g. a Rhino in killable mode at level 4 with one quest
		// iteration deals 6 + 6 + 5 = 17.
		if (!playerController.getDeathStatus() && Vector3.Distance(player.transform.position, animalTransform.position) < 8f)
		{
			// Contains matching means any name holding "Rhino" or "Elephant" uses those bases.
			if (animalObject.name.Contains("Rhino"))
			{
				GameObject.FindWithTag("Manager").GetComponent<EventHandler>().healthDecrease(rhinoBaseAttack + 1.5f * PreviewLabs.PlayerPrefs.GetInt("currentExpLevel") + UserPrefs.questIterations * 5);
			}
			else if (animalObject.name.Contains("Elephant"))
			{
				GameObject.FindWithTag("Manager").GetComponent<EventHandler>().healthDecrease(elephantBaseAttack + 1.5f * PreviewLabs.PlayerPrefs.GetInt("currentExpLevel") + UserPrefs.questIterations * 5);
			}
			else
			{
				GameObject.FindWithTag("Manager").GetComponent<EventHandler>().healthDecrease(animalBaseAttack + 1.5f * PreviewLabs.PlayerPrefs.GetInt("currentExpLevel") + UserPrefs.questIterations * 5);
			}
			player.GetComponent<PlayerController>().setHitTime(Time.time);
			// Counts 2, 1, 0, then resets to 2 with a player getHit, so every third bite inside
			// the range triggers it.
			if (attackCount > 0)
			{
				attackCount--;
			}
			else
			{
				attackCount = 2;
				player.GetComponent<PlayerController>().getHit();
			}
		}
	}
	//Animal slows down with distance.
	//Minimum Speed allowed is 0.1x.
	float speedCalculation()
	{
		
	   float speed;
		// Speed falls linearly with distance over a 9.3-unit scale and is floored at 0.1. At 4
		// units it is 0.9 - 0.43 = 0.47; at 8 units 0.04 is raised to 0.1; from 9.3 units on it is
		// 0.1.
		if (Vector3.Distance(player.transform.position, animalTransform.position)/9.3f < 1f)
		{
			speed = 0.9f - (Vector3.Distance(player.transform.position, animalTransform.position)/9.3f);
			if (speed < 0.1f)
			{
				speed = 0.1f;
				return speed;
			}
			else
			{
				return speed;
			}
		}
		else
		{
			speed = 0.1f;
			return speed;
		}
		
	}

	void playSound(string gameObjectName)
	{
		string removeSubstring = "(Clone)";
		int index = gameObjectName.IndexOf(removeSubstring);
		// This strips "(Clone)" the same way getHit does. Names without a case below play nothing,
		// so Lioness, Zebra and the others not listed stay silent.
		string nameObject = index < 0 ? gameObjectName : gameObjectName.Remove(index, removeSubstring.Length);
		switch (nameObject)
		{

			case "Lion":
				Debug.LogError("Lion Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.LionSound);
				break;
			case "Bear":
				Debug.LogError("bear Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.BearSound);
				break;
			case "Buffalo":
				Debug.LogError("buffalo Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.BuffaloSound);
				break;
			case "Rhino":
				Debug.LogError("rhino Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.RhinoSound);
				break;
			case "Compsognathus":
				Debug.LogError("Compsognathus Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.CompsognathusSound);
				break;
			case "Wolf":
				Debug.LogError("wolf Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.WolfSound);
				break;
			case "Tyrannosaurus":
				Debug.LogError("Tyrannosaurus Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.TyrannosaurusSound);
				break;
			case "Elephant":
				Debug.LogError("Elephant Sound ");
				SingeltonBase<SoundManager>.Instance.PlayPreySound((int)PreySound.ElephantSound);
				break;
		}
	}


		
	#endregion

}
