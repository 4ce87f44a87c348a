/*
 * Drives the player animal from a mobile joystick on every physics step, moving and turning its
 * rigidbody, and keeps one animator state bool true at a time for idle, locomotion, attack, hit,
 * eat, dig, sleep, yes or death. The flags isAttack, isEat, isDig, isHit and isdead gate movement:
 * while any is set, FixedUpdate skips playerMovement. The public action methods raise a flag, play
 * an animation and store a target in attackedAnimal, which deliverAttack and eatAnimal later act
 * on. The flags are cleared by timers started with Invoke, by the public setters, or not at all
 * once isdead is set. Up to two support animals, found by tag, are told to walk or run and are
 * handed attack targets, while the trigger callbacks handle pickups and water splashes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Needs objects tagged Manager (carrying EventHandler, SpawnManager and StealthManager) and
/// Joystick in the scene. Tag lookups on either one dereference the result without a null check.
/// </summary>
public class PlayerController : MonoBehaviour {

	private Animator playerAnim;


	/// <summary>
	/// Stays null until FixedUpdate finds it. playerMovement dereferences it on every step where no
	/// action flag is set.
	/// </summary>
	private EasyMobileJoystick joyStick;
	private EventHandler HUDMenu;


	/// <summary>
	/// The support animals and their controllers stay null until supportAnimalCheck or
	/// supportMatedAnimalCheck fills them. The UserPrefs flags decide which slots are looked up.
	/// </summary>
	private GameObject supportAnimal1;
	private GameObject supportAnimal2;
	private SupportController supportController1;
	private SupportController supportController2;


	private Transform playerTransform;
	private Rigidbody playerRigidBody;
	private GameObject emptyBody;
	private GameObject sprayPos;
	/// <summary>
	/// Holds the target last chosen by playerAttack or playerEat through attackCollide.
	/// deliverAttack, eatAnimal and bloodSplatter act on whatever is stored here.
	/// </summary>
	private GameObject attackedAnimal;
	private GameObject bloodEffect;
	private GameObject sleepEffect;
	private GameObject levelUpEffect;
	private GameObject digEffect;
	private GameObject beeEffect;
	private GameObject waterSplashEffect;
	private GameObject attackBuffEffect;
	private GameObject stealth1UpEffect;

	private Vector3 attackFOV;


	/// <summary>
	/// Holds the state recorded by getHit: 0 idle, 1 locomotion, 2 Attack1, 3 Attack2.
	/// movePreviousState reads it 0.8 s later.
	/// </summary>
	private int previousState;
	private float joystickXRotation;
	private float joystickYRotation;
	private float joystickForwardSpeed;  // For increasing animation speed according to joystick movement
	private float joystickBackwardSpeed;  // For increasing animation speed according to joystick movement
	private float joystickRightSpeed;  // For increasing animation speed according to joystick movement
	private float joystickLeftSpeed;  // For increasing animation speed according to joystick movement
	/// <summary>
	/// Holds the result of the Lerp in playerSpeed. Any value above 0.5 turns running on.
	/// </summary>
	private float speedAdjust;
	/// <summary>
	/// Timestamp and intervals that throttle splash spawns in OnTriggerStay.
	/// </summary>
	private float waterSplashRunInterval;
	private float waterSplashWalkInterval;
	private float waterSplashTimeStamp;
	private float waterSplashHeight;
	private float blendingPosY = 0.06f;
	private float blendingPosX = 0.3f;

	/// <summary>
	/// attackRadius is used around a point one unit in front of the player. eatRadius is used
	/// around the player itself.
	/// </summary>
	private float attackRadius;
	private float eatRadius;
	private float stinkRadius;

	/// <summary>
	/// These speeds multiply Constants.walkSpeed. backWalkSpeed is negative, so the forward vector
	/// is reversed when backing up.
	/// </summary>
	private float runSpeed;
	private float walkSpeed;
	private float backWalkSpeed;
	private float walkTurnSpeed;
	private float runTurnSpeed;
	/// <summary>
	/// Holds the Time.time of the last thrown-object hit, written by OnCollisionEnter and read
	/// through getHitTime.
	/// </summary>
	private float hitTime;

	/// <summary>
	/// Only Start writes this flag, setting it false. While it is false, FixedUpdate retries the
	/// joystick lookup whenever joyStick is null.
	/// </summary>
	private bool isLevelFinished;
	private bool isRun;
	private bool isAttack;
	private bool isEat;
	private bool isDrink;
	private bool isHit;
	private bool isDig;
	private bool isdead;
	private bool isSpray;
	/// <summary>
	/// Remembers the last run state sent to the support controllers, so setRun is called only when
	/// that state changes.
	/// </summary>
	private bool isSupportRun;
	/// <summary>
	/// While this is false, playerHeightCheck pushes the body down on every step in which its
	/// height is above 1.
	/// </summary>
	private bool isAboveGround;
	private bool isSleep;

	/// <summary>
	/// Throttles the splash sound so it plays at most once every waterSplashSoundPlayTime seconds
	/// while running in water.
	/// </summary>
	private float waterSplashSoundPlayTime;
	private float waterSplashSoundTimeStamp;

	private GameObject manager;


	void Start (){
		// Logs the first-start analytics event once, and only while the static
		// Constants.PlayFirstTime flag stays false.
		if (!Constants.PlayFirstTime) {
			Constants.PlayFirstTime = true;
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::LevelStartFirstTime");
		}
		playerTransform = transform;
		playerRigidBody = GetComponent<Rigidbody>();
		// Resources.Load returns null when the path does not hold a GameObject. A later
		// Instantiate of that field would then throw.
		bloodEffect = Resources.Load("BloodSplat") as GameObject;
		sleepEffect = Resources.Load("Effects/SleepEffect") as GameObject;
		attackBuffEffect = Resources.Load("Effects/AttackBuffEffect") as GameObject;
		digEffect = Resources.Load ("Effects/DigEffect") as GameObject;
		waterSplashEffect = Resources.Load ("Effects/WaterSplashEffect") as GameObject;
		levelUpEffect = Resources.Load ("Effects/LevelUpEffect") as GameObject;
		stealth1UpEffect = Resources.Load ("Effects/Stealth1UpEffect") as GameObject;

		emptyBody = GameObject.Find("EmptyBody");
		// If no object has the Manager tag, FindWithTag returns null and the GetComponent call
		// throws.
		HUDMenu = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
		manager = GameObject.FindGameObjectWithTag ("Manager");

		playerAnim = GetComponent<Animator>();
		// Starting with IsIdle true means the first idle reading in playerMovement skips
		// idleAnimation and the support update.
		playerAnim.SetBool("IsIdle", true);

		attackRadius = 3f;
		eatRadius = 2.7f;
		stinkRadius = 8f;

		// runSpeed doubles the forward step when running. For example, at y = 1 and a 0.02 s step,
		// a run moves 0.04 × Constants.walkSpeed while a walk moves 0.02 × Constants.walkSpeed.
		runSpeed = 2f;
		walkSpeed = 0.5f;
		backWalkSpeed = -0.5f;
		walkTurnSpeed = 25f;
		runTurnSpeed = 30f;
		hitTime = 0;

		// A running player spawns a splash at most every 0.05 s, a walking one every 0.2 s. Each
		// splash is raised 0.08 above the feet.
		waterSplashRunInterval = .05f;
		waterSplashWalkInterval = .2f;
		waterSplashTimeStamp = Time.time;
		waterSplashHeight = .08f;

		waterSplashSoundTimeStamp = Time.time;

		isLevelFinished = false;
		isRun = false;
		isAttack = false;
		isEat = false;
		isHit = false;
		isdead = false;
		isSpray = false;
		isDig = false;
		isSleep = false;

		waterSplashSoundPlayTime = 1.2f;
		}


	/// <summary>
	/// Each hit by a ThrownObjects-tagged body takes 3 health through EventHandler and stamps
	/// hitTime. The Manager is looked up again on every collision.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if (col.gameObject.CompareTag("ThrowObjects")) {
			Debug.LogError("Reduce Health");
			GameObject.FindWithTag("Manager").GetComponent<EventHandler>().healthDecrease(3f);
			setHitTime(Time.time);
		}
	}

	/// <summary>
	/// The order matters here: joystick lookup, support lookup, then height correction, and only
	/// then movement. This way playerMovement never runs before joyStick is assigned, unless the
	/// Joystick tag is missing, in which case the lookup itself throws.
	/// </summary>
	void FixedUpdate () {

		// The joystick is looked up before the level is finished, whatever the input mode, since
		// playerMovement reads joyStick every physics step after this.
		if (joyStick == null && !isLevelFinished) {
			joyStick = GameObject.FindWithTag ("Joystick").GetComponent<EasyMobileJoystick> ();
		}

		// supportAnimalCheck looks up both slots, so a null in either slot triggers a full lookup.
		// A slot whose UserPrefs flag is off stays null, and the lookup then repeats on every
		// physics step.
		if (supportAnimal1 == null) {
			supportAnimalCheck ();
		}
		if (supportAnimal2 == null) {
			supportAnimalCheck ();
		
		}

		// The height correction runs even while dead or busy, so it is never skipped by the action
		// flags.
		playerHeightCheck();

		// Every action blocks all movement, both translation and turning, until its flag is
		// cleared by a timer or a setter.
		if(isdead == false  && isAttack == false && isEat == false && isDig == false && isHit == false){
			playerMovement();
		}

	}


	void LateUpdate () {
	}

	/// <summary>
	/// Whenever a UserPrefs support flag is set, an object with the matching SupportPlayer tag must
	/// exist. Otherwise FindWithTag gives null and GetComponent throws.
	/// </summary>
	public void supportAnimalCheck() {
		if (UserPrefs.supportAnimal1) {
			supportAnimal1 = GameObject.FindWithTag("SupportPlayer1");
			supportController1 = supportAnimal1.GetComponent<SupportController>();
	}

		if (UserPrefs.supportAnimal2) {
			supportAnimal2 = GameObject.FindWithTag("SupportPlayer2");
			supportController2 = supportAnimal2.GetComponent<SupportController>();
	}
	}

	/// <summary>
	/// Refreshes only the slot named by child_ID, ignoring the UserPrefs flags. Any id other than 1
	/// or 2 does nothing.
	/// </summary>
	public void supportMatedAnimalCheck(int child_ID) {
		if (child_ID.Equals (1)) {
				supportAnimal1 = GameObject.FindWithTag("SupportPlayer1");
				supportController1 = supportAnimal1.GetComponent<SupportController>();
		}
		if (child_ID.Equals (2)) {
				supportAnimal2 = GameObject.FindWithTag("SupportPlayer2");
				supportController2 = supportAnimal2.GetComponent<SupportController>();
		}
	}

	/// <summary>
	/// Applies a large downward force along the body's up axis on every physics step while it is
	/// higher than 1, pulling it back toward the ground.
	/// </summary>
	void playerHeightCheck() {
		if (playerTransform.position.y > 1 && !isAboveGround) {
			playerRigidBody.AddRelativeForce(transform.up * -100000);
		}
	}

	/// <summary>
	/// Runs two passes over the stick. The y axis picks idle, forward or backward and moves the
	/// body; the x axis then picks turning. Idle is y between -0.1 and 0.05, which is not
	/// symmetric, so a y of exactly 0.05 or -0.1 matches no branch in the first pass.
	/// </summary>
	void playerMovement () {

		// ********************** 4 directional movements *********************
		if (joyStick.position.y > -0.1f && joyStick.position.y < 0.05f) { // Idle
			// These state changes happen only on the transition into idle, because IsIdle stays
			// true afterward. The run status is still pushed to the HUD on every step.
			if (!playerAnim.GetBool("IsIdle")) {
				idleAnimation ();
				setSupportWalk ();
				playerRigidBody.isKinematic = false;
				
				if (supportAnimal1) {
					supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
				}
				if (supportAnimal2) {
					supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
				}
			}
			HUDMenu.setPlayerRunStatus(false);
			
		} else if (joyStick.position.y > 0.05f) {  // Forward

			// The first forward push logs an analytics event once, guarded by the static
			// Constants.MoveFirstTime flag.
			if (!(Constants.MoveFirstTime)) {
				Constants.MoveFirstTime = true;
				SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::MoveFoxFirstTime");

				if (UserPrefs.tutorialLevel == 0 && !UserPrefs.tutorialDone) {
				}
			}
			if (!(playerAnim.GetBool("IsLocomotion"))) {
				locomotionAnimation ();
				playerRigidBody.isKinematic = false;
				if (supportAnimal1) {
					supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
				}
				if (supportAnimal2) {
					supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
				}
			}
			// scale is given the bounds 0.1 to 1 and 0.6 to 1 here, while the backward branch
			// passes -1 to -0.1 and 0 to 0.4. The result drives the animator's DirectionY.
			joystickForwardSpeed = UtilityFunctions.scale(0.1f,1f,0.6f,1f,joyStick.position.y);
			playerAnim.SetFloat("DirectionY", joystickForwardSpeed);

			// isRun is set only by playerSpeed, so the run or walk choice follows the last speed
			// that method computed.
			if (isRun) {
				setSupportRun();

				HUDMenu.setPlayerRunStatus(true);

				// The step is taken along the player's facing and scales with how far the stick is
				// pushed. For example, at y = 0.5 with a 0.02 s step, the run step is
				// Constants.walkSpeed × 0.02 × 2 × 0.5 = 0.02 × Constants.walkSpeed.
				playerRigidBody.velocity = new Vector3 (0, 0, Constants.walkSpeed * Time.deltaTime * runSpeed * Mathf.Abs (joyStick.position.y));
				playerRigidBody.MovePosition (playerTransform.position + transform.forward * Time.deltaTime * Constants.walkSpeed * runSpeed * Mathf.Abs(joyStick.position.y));
				// Clamps x to the range -100.59 to 1000 after the move. The backward branch
				// applies no such clamp.
				playerRigidBody.position = new Vector3 (Mathf.Clamp(playerRigidBody.position.x, -100.59f, 1000), playerRigidBody.position.y, playerRigidBody.position.z);
			}
			else {
				setSupportWalk();

				HUDMenu.setPlayerRunStatus(false);

				playerRigidBody.velocity = new Vector3 (0, 0, Constants.walkSpeed * Time.deltaTime * runSpeed * Mathf.Abs (joyStick.position.y));
				// The walk step leaves out runSpeed. At y = 0.5 and 0.02 s it moves 0.01 ×
				// Constants.walkSpeed along the facing.
				playerRigidBody.MovePosition (playerTransform.position + transform.forward * Time.deltaTime * Constants.walkSpeed * Mathf.Abs (joyStick.position.y));
				playerRigidBody.position = new Vector3 (Mathf.Clamp(playerRigidBody.position.x, -100.59f, 1000), playerRigidBody.position.y, playerRigidBody.position.z);
			}
		} else if (joyStick.position.y < -0.1f) { // Backward
			if (!(playerAnim.GetBool("IsLocomotion"))) {
				locomotionAnimation ();
				playerRigidBody.isKinematic = false;
				if (supportAnimal1) {
					supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
				}
				if (supportAnimal2) {
					supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
				}
			}
			setSupportWalk();
			joystickBackwardSpeed = UtilityFunctions.scale(-1f,-0.1f,0f,0.4f,joyStick.position.y);
			playerAnim.SetFloat("DirectionY", joystickBackwardSpeed);

			HUDMenu.setPlayerRunStatus(false);

			playerRigidBody.velocity = new Vector3 (0, 0, Constants.walkSpeed * Time.deltaTime * runSpeed * Mathf.Abs (joyStick.position.y));
			// backWalkSpeed of -0.5 reverses the facing vector at half the walk rate. For example,
			// at y = -1 and 0.02 s, the body moves 0.01 × Constants.walkSpeed backward.
			playerRigidBody.MovePosition (playerTransform.position + transform.forward * Time.deltaTime * Constants.walkSpeed * backWalkSpeed * Mathf.Abs(joyStick.position.y));
		}


		//******************** 360 directional movements *********************

		if (!isAttack &&  !isEat && !isDig) {
			// Idle here needs both axes inside the dead zone. This repeats the first pass's idle
			// handling whenever the stick is centred.
			if (joyStick.position.x > -0.1f && joyStick.position.x < 0.1f && joyStick.position.y > -0.1f && joyStick.position.y < 0.05f) { // Idle
				if (!playerAnim.GetBool("IsIdle")) {
					idleAnimation ();
					setSupportWalk();
					playerRigidBody.isKinematic = false;
					if (supportAnimal1) {
						supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
					}
					if (supportAnimal2) {
						supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
					}
				}
				HUDMenu.setPlayerRunStatus(false);
			} else if (joyStick.position.x > -0.1f && joyStick.position.x < 0.1f && joyStick.position.y > 0.05f) { // Forward
				if (!(playerAnim.GetBool("IsLocomotion"))) {
					locomotionAnimation ();
					playerRigidBody.isKinematic = false;
					if (supportAnimal1) {
						supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
					}
					if (supportAnimal2) {
						supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
					}
				}
				playerAnim.SetFloat("DirectionX", 0.5f);
				return;
			} else if (joyStick.position.x > 0.1f) { // Turn Right
				if (!(playerAnim.GetBool("IsLocomotion"))) {

					locomotionAnimation ();
					playerRigidBody.isKinematic = false;
					if (supportAnimal1) {
						supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
					}
					if (supportAnimal2) {
						supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
					}
				}

				joystickRightSpeed = UtilityFunctions.scale(0.1f,1f,0.5f,1f,joyStick.position.x);

				if (isRun) {
					setSupportRun();
					HUDMenu.setPlayerRunStatus(true);
					playerTransform.Rotate(0, runTurnSpeed * Time.deltaTime * joyStick.position.x, 0);
				}
				else {
					setSupportWalk();
					HUDMenu.setPlayerRunStatus(false);
					playerTransform.Rotate(0, walkTurnSpeed * Time.deltaTime * joyStick.position.x, 0);
				}
			} else if (joyStick.position.x < -0.1f) { // Turn Left
				if (!(playerAnim.GetBool("IsLocomotion"))) {
					locomotionAnimation ();
					playerRigidBody.isKinematic = false;
					if (supportAnimal1) {
						supportAnimal1.GetComponent<Rigidbody>().isKinematic = false;
					}
					if (supportAnimal2) {
						supportAnimal2.GetComponent<Rigidbody>().isKinematic = false;
					}
				}

				joystickLeftSpeed = UtilityFunctions.scale(-1f,-0.1f,0f,0.5f,joyStick.position.x);
				if (isRun) {
					setSupportRun();
					HUDMenu.setPlayerRunStatus(true);
					playerTransform.Rotate(0, runTurnSpeed * Time.deltaTime * joyStick.position.x, 0);
				}
				else {
					setSupportWalk();
					HUDMenu.setPlayerRunStatus(false);
					playerTransform.Rotate(0, walkTurnSpeed * Time.deltaTime * joyStick.position.x, 0);
				}
			}
		}
	}

	/// <summary>
	/// Pickups are recognised by tag. Each one records its id, position and rotation with
	/// SpawnManager before Destroy, then shows the unlock popup if none is open.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("AttackBuffItem")) {
	
			// The first attack buff spawns the buff effect. While Variables.isAttackBuff is set,
			// an AttackBuff-tagged object must exist, and its timer is reset instead of a second
			// effect being spawned.
			if (!Variables.isAttackBuff) {
				Instantiate (attackBuffEffect, playerTransform.position, attackBuffEffect.transform.rotation);
			} else {		
				GameObject attackBuff = GameObject.FindWithTag ("AttackBuff");
				attackBuff.GetComponent<AttackBuffEffectController> ().resetAttackBuffTimer ();
			}

			PowerUpBO powerUpData = new PowerUpBO ();
			powerUpData.powerUpID = 0;
			powerUpData.powerUpPosition = other.transform.position;
			powerUpData.powerUpRotation = other.transform.rotation;
			GameObject.FindWithTag ("Manager").GetComponent<SpawnManager>().savePowerUpTransform (powerUpData);

			Destroy (other.gameObject);


			// The popup is instantiated and then found by its label tag in the same call.
			// Instantiate makes it findable at once, so the text can be set immediately.
			if (GameObject.FindWithTag ("LevelAnimalUnlock") == null) {
				Variables.animalUnlock = false;
				Instantiate (Resources.Load ("uGUIMenus/LevelAnimalUnlock"));
				Debug.LogError(GameObject.FindWithTag ("LevelAnimalUnlock"));
				Debug.LogError(GameObject.FindWithTag ("lbl_LevelAnimalUnlock"));
				GameObject.FindWithTag ("lbl_LevelAnimalUnlock").GetComponent<Text>().text = "Attack Power activated.\n Attack damage enhanced.";
			}
		}

		if(other.CompareTag("StealthModeItem")){
			// The stealth count only rises while UserPrefs.stealthCounter is below 5. The pickup
			// is still consumed and recorded when the count is full.
			if (UserPrefs.stealthCounter < 5) {
				GameObject.FindWithTag("Manager").GetComponent<StealthManager>().incrementStealthCount();
				GameObject.FindWithTag("Manager").GetComponent<StealthManager>().displayStealthLabelCount();
			}

			PowerUpBO powerUpData = new PowerUpBO ();
			powerUpData.powerUpID = 1;
			powerUpData.powerUpPosition = other.transform.position;
			powerUpData.powerUpRotation = other.transform.rotation;
			GameObject.FindWithTag ("Manager").GetComponent<SpawnManager>().savePowerUpTransform (powerUpData);

			Instantiate(Resources.Load("Effects/StealthEffect1"), other.transform.position, Quaternion.identity);

			Destroy (other.gameObject);

			if (GameObject.FindWithTag ("LevelAnimalUnlock") == null) {
				Variables.animalUnlock = false;
				Instantiate (Resources.Load ("uGUIMenus/LevelAnimalUnlock"));
				GameObject.FindWithTag ("lbl_LevelAnimalUnlock").GetComponent<Text>().text = "Stealth Power +1.\n Use stealth to silently kill preys.";
			}
		}
	}



	/// <summary>
	/// While inside the water trigger and in locomotion, splashes spawn at the run or walk
	/// interval. For example, with the timestamp at 10.00, a runner's next splash comes after 10.05
	/// and a walker's after 10.20.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.CompareTag ("WaterPlaneMesh")) {

			if (isRun && playerAnim.GetBool("IsLocomotion") && waterSplashTimeStamp + waterSplashRunInterval < Time.time) {
				waterSplashTimeStamp = Time.time;
				Vector3 waterSplashPosition = new Vector3 (playerTransform.position.x, playerTransform.position.y + waterSplashHeight, playerTransform.position.z);
				Instantiate (waterSplashEffect, waterSplashPosition, Quaternion.identity);
			} else if (!isRun && playerAnim.GetBool("IsLocomotion") && waterSplashTimeStamp + waterSplashWalkInterval < Time.time) {
				waterSplashTimeStamp = Time.time;
				Vector3 waterSplashPosition = new Vector3 (playerTransform.position.x, playerTransform.position.y + waterSplashHeight, playerTransform.position.z);
				Instantiate (waterSplashEffect, waterSplashPosition, Quaternion.identity);
			}

			// The splash sound plays only while running, at most once every 1.2 s, through the
			// GameManager sound state.
			if (isRun && waterSplashSoundTimeStamp + waterSplashSoundPlayTime < Time.time) {
				waterSplashSoundTimeStamp = Time.time;
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.WATERSPLASHSOUND);
			}
		}
	}


	// ------------------------ Normal functions ----------------------

	public bool getAttackStatus(){
		return isAttack;
	}

	public void setAttackStatus(bool attackStatus){
		isAttack = attackStatus;
	}

	public bool getDigStatus(){
		return isDig;
	}

	public void setDigStatus(bool digStatus){
		isDig = digStatus;
	}

	public bool getEatStatus(){
		return isEat;
	}

	public void setEatStatus(bool eatStatus){
		isEat = eatStatus;
	}

	public void setDrinkStatus(bool drinkStatus){
		isDrink = drinkStatus;
	}

	public float getHitTime(){
		return hitTime;
	}

	public void setHitTime(float time){
		hitTime = time;
	}

	/// <summary>
	/// Sends setRun(false) only on a change away from running. It assumes the support controllers
	/// were filled by supportAnimalCheck, which FixedUpdate runs before playerMovement.
	/// </summary>
	void setSupportWalk(){
		if (isSupportRun) {
			isSupportRun = false;
			if (UserPrefs.supportAnimal1) {
				supportController1.setRun (false);
			}
			if (UserPrefs.supportAnimal2) {
				supportController2.setRun (false);
			}
	}
	}
	/// <summary>
	/// The mirror of setSupportWalk: sends setRun(true) only once per change into running.
	/// </summary>
	void setSupportRun(){
		if (!isSupportRun) {
			isSupportRun = true;
			if (UserPrefs.supportAnimal1) {
				supportController1.setRun (true);
			}
			if (UserPrefs.supportAnimal2) {
				supportController2.setRun (true);
			}
	}
	}
	// ------------------ Animation Functions ----------------

	void locomotionAnimation() {
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsLocomotion", true);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
	}
	
	/// <summary>
	/// Clears isSleep, so going idle after sleepAnimation ends the sleep state.
	/// </summary>
	void idleAnimation() {
		if (isSleep) {
			isSleep = false;
		}
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsIdle", true);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
	}
	
	/// <summary>
	/// For any type other than 3, Random.Range(0, 2) returns 0 or 1 with equal chance, choosing
	/// Attack1 or Attack2. For example, a 0 gives Attack1.
	/// </summary>
	void attackAnimation (int type) {
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
		if (type == 3) {
			playerAnim.SetBool("IsAttack3", true);
			playerAnim.SetBool("IsAttack2", false);
			playerAnim.SetBool("IsAttack1", false);
		} else if (UnityEngine.Random.Range(0,2) == 0) {
			playerAnim.SetBool("IsAttack3", false);
			playerAnim.SetBool("IsAttack2", false);
			playerAnim.SetBool("IsAttack1", true);
		} else {
			playerAnim.SetBool("IsAttack3", false);
			playerAnim.SetBool("IsAttack1", false);
			playerAnim.SetBool("IsAttack2", true);
		}

	}
	
	void hitAnimation () {
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsAttack1", false);
			playerAnim.SetBool("IsAttack2", false);
			playerAnim.SetBool("IsAttack3", false);
			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsHit1", false);
			playerAnim.SetBool("IsHit2", true);
			playerAnim.SetBool("IsEat", false);
			playerAnim.SetBool("IsSpray", false);
			playerAnim.SetBool("IsDig", false);
			playerAnim.SetBool("IsSleep", false);
			playerAnim.SetBool("IsYes", false);
	}

	void eatAnimation () {
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", true);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
	}

	void sprayAnimation() {
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", true);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
	}

	void digAnimation() {
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", true);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", false);
	}

	public void yesAnimation() {
		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsSleep", false);
		playerAnim.SetBool("IsYes", true);
	}
	
	/// <summary>
	/// Sets isSleep, which idleAnimation later clears.
	/// </summary>
	public void sleepAnimation() {
		if (!isSleep) {
			isSleep = true;
		}

		playerAnim.SetBool("IsLocomotion", false);
		playerAnim.SetBool("IsAttack1", false);
		playerAnim.SetBool("IsAttack2", false);
		playerAnim.SetBool("IsAttack3", false);
		playerAnim.SetBool("IsIdle", false);
		playerAnim.SetBool("IsHit1", false);
		playerAnim.SetBool("IsHit2", false);
		playerAnim.SetBool("IsEat", false);
		playerAnim.SetBool("IsSpray", false);
		playerAnim.SetBool("IsDig", false);
		playerAnim.SetBool("IsSleep", true);
		playerAnim.SetBool("IsYes", false);
	}
	
	/// <summary>
	/// Guarded by isdead, so the sound, ad, analytics event and reload run once per life. isdead is
	/// never cleared here, so movement and every action stay blocked until the scene reloads.
	/// </summary>
	public void deathAnimation(){
		if (!isdead) {
			if(SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.PLAYERDEATHSOUND)
			{
				SingeltonBase< GameManager>.Instance.ChangeState(GameManager.SoundState.PLAYERDEATHSOUND);
			}
			
			isdead = true;
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsAttack1", false);
			playerAnim.SetBool("IsAttack2", false);
			playerAnim.SetBool("IsAttack3", false);
			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsHit1", false);
			playerAnim.SetBool("IsHit2", false);
			playerAnim.SetBool("IsEat", false);
			playerAnim.SetBool("IsSpray", false);
			playerAnim.SetBool("IsDig", false);
			playerAnim.SetBool("IsDeath", true);

			SingeltonBase<AdsManager>.Instance.DisplayAd();
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Fox::Death");
			
			// Invoke finds ResetGame by its string name, so renaming that method would stop the
			// reload without a compile error.
			Invoke("ResetGame", 4.0f);
		}
	}
	
	public bool getDeathStatus() {
		return isdead;
	}

	
	void ResetGame () {
		// Reloads the scene by name after the 4 s delay. That scene must be listed in the build
		// for the load to succeed.
		Application.LoadLevel("Wolf Sim Env_02");
	}
	
	// -------------------------------------------------

	// ------------------ Player and Animation Speed Functions ----------------


	public void playerSpeed(float initialSpeed, float finalSpeed, float speedTransitionSpeed){
		speedAdjust = Mathf.Lerp(finalSpeed, initialSpeed, Time.deltaTime * speedTransitionSpeed);
		playerAnim.SetFloat("Speed", speedAdjust);
		if (speedAdjust > 0.5f) {
			isRun = true;
		}else {
			isRun = false;
		}
	}
	// ---------------------- Player controlling function -------------------------------

	public void getHit() {
		if (!isdead) {

			if (playerAnim.GetBool ("IsIdle")) {
				previousState = 0;
			} else if (playerAnim.GetBool ("IsLocomotion")) {
				previousState = 1;
			} else if (playerAnim.GetBool ("IsAttack1")) {
				previousState = 2;
			} else if (playerAnim.GetBool ("IsAttack2")) {
				previousState = 3;
			}

			Debug.LogError ("check not Dead");
			hitAnimation ();
			isHit = true;


			// Each hit schedules its own callback, so several hits inside 0.8 s queue several
			// clears of isHit.
			Invoke ("movePreviousState", 0.8f);
		}
	}

	/// <summary>
	/// Every branch clears isHit, and states 2 and 3 also clear isAttack. No animation is restored
	/// here; with IsIdle and IsLocomotion both false after the hit, the next playerMovement call
	/// re-enters idle or locomotion.
	/// </summary>
	void movePreviousState() {

		if (previousState == 0) {
			isHit = false;
		} else if (previousState == 1) {
			isHit = false;
		} else if (previousState == 2 || previousState == 3) {
			isAttack = false;
			isHit = false;
		}
	}

	/// <summary>
	/// Drinking reuses the dig flag and animation, so it blocks movement until isDig is cleared.
	/// </summary>
	public void playerDrink() {
		if (!playerAnim.GetBool ("IsEat") && !isAttack && !isEat && !isdead && !isSpray && !isDig) {
			isDig = true;
			digAnimation ();
		}
	}


	/// <summary>
	/// Searches the eatRadius sphere for edible targets. The loop does not stop at a match, so each
	/// match overwrites attackedAnimal and calls eatAnimal again, leaving the last match in the
	/// array as the target.
	/// </summary>
	public void playerEat() {
		
		if (!playerAnim.GetBool ("IsEat") && !isEat && ! isAttack && !isdead && !isDig) {
			Collider[] eatColliders = Physics.OverlapSphere (playerTransform.position, eatRadius);
			if (eatColliders.Length > 0) {
				for (int i = 0; i < eatColliders.Length; i++) {						
					if (eatColliders [i].CompareTag("Type1Animal")) {
						// The centre-distance limits of 7, 7, 5 and 2.7 are checked on top of the
						// 2.7 overlap. The overlap tests collider surfaces, so a large collider
						// can touch the sphere while its centre is farther away.
						if (Vector3.Distance(playerTransform.position, eatColliders [i].gameObject.transform.position) < 7 && eatColliders[i].GetComponent<Type1NPCAnimalController>().getDeathStatus()) {
							isEat = true;
							eatAnimation ();
							attackCollide (eatColliders [i].gameObject);

							eatAnimal();
						}
					}

					if (eatColliders [i].CompareTag("Type2Animal")) {
						if(Vector3.Distance(playerTransform.position, eatColliders [i].gameObject.transform.position) < 7 && eatColliders [i].GetComponent<Type2NPCAnimalController>().getDeathStatus()){
							isEat = true;
							eatAnimation ();
							attackCollide (eatColliders [i].gameObject);

							eatAnimal ();
						}
					}

					if (eatColliders [i].CompareTag("Type3Animal")) {
						if(Vector3.Distance(playerTransform.position, eatColliders [i].gameObject.transform.position) < 5 && eatColliders [i].GetComponent<Type3NPCAnimalController>().getDeathStatus()){
						isEat = true;
						eatAnimation ();
						attackCollide (eatColliders [i].gameObject);

							eatAnimal ();
						}
					}
					if (eatColliders [i].CompareTag("DeadAnimal")) {
						if (Vector3.Distance(playerTransform.position, eatColliders [i].gameObject.transform.position) < 2.7f) {
							isEat = true;
							eatAnimation ();
							attackCollide (eatColliders [i].gameObject);

							eatAnimal ();
						}
					}
					// Eatable objects only start the eat animation and set isEat. They are not
					// stored as a target and get no bodyBeingEaten call.
					if (eatColliders [i].CompareTag ("Eatable")) {
						if (Vector3.Distance(playerTransform.position, eatColliders [i].gameObject.transform.position) < 2.7f) {
							isEat = true;
							eatAnimation();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Guarded against attack, eat, death and an active dig, so digging cannot restart while isDig
	/// is still set.
	/// </summary>
	public void playerDig (){

		if (!playerAnim.GetBool ("IsDig") && !isAttack && ! isEat && !isdead && !isDig) {
			isDig = true;
			digAnimation ();
		}
	
	}

	/// <summary>
	/// Spawns the dust 0.3 above the player's position, using the player's local rotation.
	/// </summary>
	public void dustEffectOnDig(){
		Vector3 digEffectPos = new Vector3 (playerTransform.position.x, playerTransform.position.y + .3f, playerTransform.position.z);
		Instantiate (digEffect, digEffectPos, playerTransform.localRotation);
	}

	/// <summary>
	/// isAttack is set before the search, so even a miss plays an attack and blocks movement until
	/// the timer ends. The sphere of radius 3 is centred one unit ahead, because transform.forward
	/// has length 1.
	/// </summary>
	public void playerAttack() {
		if (!playerAnim.GetBool("IsAttack1") && !playerAnim.GetBool("IsAttack2") && !isAttack && !isEat && !isdead && !isSpray && !isDig) {
			isAttack = true;
			int attackType = 0; 
			Collider[] attackColliders = Physics.OverlapSphere (playerTransform.position + transform.forward, attackRadius);
				// Each matching collider overwrites attackedAnimal and the support targets, so the
				// last match in the array wins. A Type3 or CivilianAttack match sets attackType
				// even when its 5-unit distance check fails.
				for(int i = 0; i < attackColliders.Length; i++) {
					if (attackColliders[i].CompareTag("Type1Animal")) {
						attackType = 1;
						Debug.LogError(attackColliders[i].name);
						attackCollide(attackColliders[i].gameObject);
						setSupportAttackTarget(attackColliders[i].gameObject);
					}

				if (attackColliders[i].CompareTag("Type2Animal")) {
						attackType = 2;
						Debug.LogError(attackColliders[i].name);
						attackCollide(attackColliders[i].gameObject);
						setSupportAttackTarget(attackColliders[i].gameObject);
					}

				if (attackColliders[i].CompareTag("Type3Animal")) {
						attackType = 1;
						Debug.LogError(attackColliders[i].name);
					if(Vector3.Distance(playerTransform.position, attackColliders [i].gameObject.transform.position) < 5) {
						attackCollide(attackColliders[i].gameObject);
						setSupportAttackTarget(attackColliders[i].gameObject);
						}
					}

				if (attackColliders[i].CompareTag("CivilianAttack")) {
						attackType = 2;
						Debug.LogError(attackColliders[i].name);
					if(Vector3.Distance(playerTransform.position, attackColliders [i].gameObject.transform.position) < 5) {
							attackCollide(attackColliders[i].gameObject);
							setSupportAttackTarget(attackColliders[i].gameObject);
						}
					}
				if (attackColliders[i].CompareTag("Cage")) {
					attackCollide(attackColliders[i].gameObject);
					Variables.isAttackCage = true;
				}
			}
			attackAnimation(attackType);
			// The unlock delay is 0.8 s for playerID 2, 0.7 s for attack type 3 and 1.05 s
			// otherwise. isAttackFalse is found by its string name.
			if (UserPrefs.playerID == 2) {
				Invoke("isAttackFalse", 0.8f);
			}
			else if (attackType == 3)
				Invoke("isAttackFalse", 0.7f);
			 else {
				Invoke("isAttackFalse", 1.05f);
			}
		}
	}

	/// <summary>
	/// Passes the same target to each support animal enabled in UserPrefs.
	/// </summary>
	void setSupportAttackTarget(GameObject enemy){
		if (UserPrefs.supportAnimal1) {
			supportController1.setAttackTarget (enemy);
		}
		if (UserPrefs.supportAnimal2) {
			supportController2.setAttackTarget (enemy);
		}
	}

	void isAttackFalse() {
		isAttack = false;
	}

	void isEatFalse() {
		isEat = false;
	}

	void isDigFalse () {
		isDig = false;
	}

	void attackCollide(GameObject animal) {
		attackedAnimal = animal;
	}


	/// <summary>
	/// Calls bodyBeingEaten on the stored target's controller, chosen by tag. It does nothing when
	/// no target is stored or the player is dead.
	/// </summary>
	public void eatAnimal(){
		if (attackedAnimal != null && !isdead) {
			if (attackedAnimal.CompareTag ("Type1Animal")) {
				attackedAnimal.GetComponent<Type1NPCAnimalController> ().bodyBeingEaten ();
			}
			if (attackedAnimal.CompareTag ("Type2Animal")) {
				attackedAnimal.GetComponent<Type2NPCAnimalController> ().bodyBeingEaten ();
			}
			if (attackedAnimal.CompareTag ("Type3Animal")) {
				attackedAnimal.GetComponent<Type3NPCAnimalController> ().bodyBeingEaten ();
			}
			if(attackedAnimal.CompareTag ("DeadAnimal")) {
				attackedAnimal.GetComponent<CarrionController>().bodyBeingEaten();
			}


		}
	}

	public void deliverAttackType1() {
	}
	
	public void digAnimal() {
	}
		
	/// <summary>
	/// Hits the stored target only while it is within 6 units. Each tag maps to its own controller,
	/// and for Type1 the code falls back to MeatSnatchAnimalController when the Type1 controller is
	/// absent.
	/// </summary>
	public void deliverAttack() {
		if(attackedAnimal != null && !isdead) {
			Debug.LogError("dist: "+ Vector3.Distance(playerTransform.position, attackedAnimal.transform.position));
			if (Vector3.Distance(playerTransform.position, attackedAnimal.transform.position) < 6f) {
				Debug.LogError("here");
				if(attackedAnimal.CompareTag("Type1Animal")){
					Instantiate(bloodEffect, attackedAnimal.transform.position, Quaternion.identity);
					if(attackedAnimal.GetComponent<Type1NPCAnimalController>() != null){
						attackedAnimal.GetComponent<Type1NPCAnimalController>().getHit(0, 0);
					}else{
						attackedAnimal.GetComponent<MeatSnatchAnimalController>().getHit(0, 0);
					}
				}

				if(attackedAnimal.CompareTag("Type2Animal")){
					Debug.LogError("in type 2");
					Instantiate(bloodEffect, attackedAnimal.transform.position, Quaternion.identity);
					attackedAnimal.GetComponent<Type2NPCAnimalController>().getHit(0, 0);
				}

				if(attackedAnimal.CompareTag("Type3Animal")) {
					// Type3 and CivilianAttack share the Constants.AttackFirstTime flag, so only
					// the first of either logs the event.
					if (!(Constants.AttackFirstTime)) {
						SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::Quest1::AttackRatFirstTime");
						Constants.AttackFirstTime = true;
					}
					Debug.Log(Instantiate(bloodEffect, attackedAnimal.transform.position, Quaternion.identity));
					attackedAnimal.GetComponent<Type3NPCAnimalController>().getHit(0, 0);
				}

				if(attackedAnimal.CompareTag("CivilianAttack")) {
					if (!(Constants.AttackFirstTime)) {
						SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial::Quest1::AttackRatFirstTime");
						Constants.AttackFirstTime = true;
					}
					Debug.Log(Instantiate(bloodEffect, attackedAnimal.transform.position, Quaternion.identity));
					attackedAnimal.GetComponent<CivilianAttackManager>().getHit(0, 0);
				}
				// Cages get their own getHit call with no blood effect.
				if (attackedAnimal.CompareTag ("Cage")) {
					attackedAnimal.GetComponent<CageController>().getHit();
				}
			}
		}
	}

	/// <summary>
	/// Spawns blood at the stored target without any distance check.
	/// </summary>
	public void bloodSplatter() {
		if (attackedAnimal != null) {
			Instantiate(bloodEffect, attackedAnimal.transform.position, Quaternion.identity);
		}
	}
	/// <summary>
	/// Updates the stats through EventHandler and stamps SleepController.timeStamp with the current
	/// time. It then shows a congratulations menu that is destroyed after 5 s and spawns the sleep
	/// effect at the player.
	/// </summary>
	public void SleepEffect() {
		GameObject.FindGameObjectWithTag ("Manager").GetComponent<EventHandler>().setPlayerStatsOnSleep ();
		SleepController.timeStamp = Time.time;
		GameObject congratsMenu = (GameObject)Instantiate(Resources.Load("uGUIMenus/CongratulationsMenu"));
		Destroy(congratsMenu, 5f);
		Instantiate (sleepEffect, transform.position, sleepEffect.transform.rotation);
	}

	/// <summary>
	/// Plays the hit sound by switching GameManager to HITSOUND.
	/// </summary>
	public void PlayHitSound() {
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.HITSOUND);
	}
}
