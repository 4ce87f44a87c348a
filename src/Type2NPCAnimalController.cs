using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Drives one spawned creature: wander, chase and attack the player, die when shot, then pay
/// rewards and hand its respawn data to the spawn manager. Behaviour is picked by substrings of the
/// GameObject name, so prefab names must keep the animal words used below.
/// </summary>
public class Type2NPCAnimalController : MonoBehaviour
{
	private HealthManager healthManager;
	private PlayerController playerController;//reference to acccess appropriate behavorial traits
	private PreyBO toSpawnObject;//object capsule that caches current information of this animal
	private Animator animalAnim;//animator handle
	private CharacterController animalController;//CC handle
	private GameObject player;//player object reference
	private GameObject animalObject;//this gameobject
	private Transform animalTransform;//transform of this gameobject
	/// <summary>
	/// A copy of the pose, taken in Start and every 20 seconds in view: where the creature
	/// respawns.
	/// </summary>
	private Vector3 recordedPosition;
	private Quaternion recordedRotation;
	private RaycastHit hit;
	private Slider healthBar;
	private CanvasGroup eatButtonPanel;
	private Image eatProgressBar;
	private Vector3 moveDirection;
	private Vector3 angleDifference;
	private Vector3 forward;
	private Quaternion rot;
	//These values must be non-negative
	private int attackCount;//number of times this gameobject launches an attack
	private float eatRange;//dictates the range within this enemy can be eaten
	private float visibleRange;//dictates the range within which this enemy can be seen and detected
	private float detectionRange;//dictates the range at which this enemy starts moving towards the player
	private float attackRange;//Dictates the range at which this enemy starts attacking the player
	private float destroyRange;//the range at which this enemy object will be destroyed if player escapes
	private float moveSpeed;//the speed at which this animal walks when idling around
	private float casualWalkSpeed;//speed at which this animal wanders around
	private float runTurnSpeed;//the speed at which the animal rotates while running towards the player visibble for this animal
	private float attackTurnSpeed;//the speed at which the enemy rotates while attacking
	private float runAwayTranslateSpeed;//the speed at which the animal translates itself while running from the player
	private float runAwayTurnSpeed;//the speed at which the animal enemy rotates while running from the player
	private float chaseSpeed;//the speed at which the aninal enemy translates itself after the player
	private float recordedTransformTime;//the time count since the last transform of this enemy was recorded
	private float snakePivotRotate;
	private float lastRecordedSpeed;
	private float animalBaseAttack;//contains the value by which this enemy reduces the players' health in a successful attack
	private bool isBoundary;
	private bool isStop;
	private bool noInvoke;
	private bool isDead;
	private bool isEaten;
	private bool isAttack;//is attacking boolean flag
	private bool expDelivered;

	private Canvas HealthBarCanvas;//handle to slider
	private string removeString;
	private string killedPrey;
	private int index;
	private bool hasPlayedSound=false;
	private static Dictionary<string,int> dw;
	/// <summary>
	/// This method identifies the type of animal this script has been attached to and assigns the values to the parameters mentioned below
	/// 
	/// Attributes Assigned:chaseSpeed,visibleRange,detectionRange,attackRange,destroyRange,runAwayTranslateSpeed,moveSpeed,
	/// casualWalkSpeed,
	/// </summary>
	void Start ()//performs basic assignments
	{
		eatRange = 5.0f;
		healthManager = GameObject.FindWithTag("Manager").GetComponent<HealthManager>();//handle to access health manager behaviours
		animalObject = this.gameObject;//game object reference initialized to this gameobject by default
		animalTransform = this.transform;//transforms related to this gameobject
		removeString = "(Clone)";
		animalAnim = GetComponent<Animator> ();//animator reference
		animalController = GetComponent<CharacterController> ();//character controller reference
		player = GameObject.FindWithTag ("Player");//reference to player object
		playerController = GameObject.FindWithTag ("Player").GetComponent<PlayerController>();//reference to player controller object
		healthBar = GetComponentInChildren<Slider> ();// references slider attached to this object
		HealthBarCanvas = GetComponentInChildren<Canvas> ();
		eatButtonPanel = GameObject.FindWithTag ("EatButtonPanel").GetComponent<CanvasGroup> ();//reference to eat button pannel
		eatProgressBar = GameObject.FindWithTag ("EatProgressBar").GetComponent<Image>();//reference to ied type effect object
		recordedPosition = animalTransform.position;
		recordedRotation = animalTransform.rotation;
		animalAnim.SetBool ("IsIdle", true);
		chaseSpeed=3.5f;
		visibleRange = 60.0f;//maximum visibility threshold = 60ft
		detectionRange = 8.0f;//maximum detection threshold = 30f
		attackRange = 3.5f;//maximum range at which the animal launches the assigned attack (really close) = 5f;
		destroyRange = 23.0f;//maximum destroy range for animals = 50f;
		HealthBarCanvas.enabled = false;//hides health bar by default
		//Setting the parameters for various types of animals
		if (animalObject.name.Contains("Fox")) {//for foxes
			runAwayTranslateSpeed = 2f;
			moveSpeed = 0.9f;
			casualWalkSpeed = 0.8f;
		} else if (animalObject.name.Contains("Anaconda")) {
			runAwayTranslateSpeed = 1.8f;
			moveSpeed = 0.5f;
			casualWalkSpeed = 0.3f;
			snakePivotRotate = 90.0f;
		} else if (animalObject.name.Contains("WildCat")) {
			runAwayTranslateSpeed = 2.2f;
			moveSpeed = 0.7f;
			casualWalkSpeed = 0.55f;
		} else if (animalObject.name.Contains ("Wolf")) {
			runAwayTranslateSpeed =2f;
			moveSpeed = 0.85f;
			casualWalkSpeed = 0.8f;
			attackRange = 4f;
		} else if (animalObject.name.Contains ("Cow")) {
			runAwayTranslateSpeed =2f;
			moveSpeed = 0.85f;
			casualWalkSpeed = 0.8f;
			attackRange = 5.5f;
		} else if (animalObject.name.Contains ("Deer")) {
			runAwayTranslateSpeed = 1.8f;
			moveSpeed = 0.65f;
			casualWalkSpeed = 0.5f;
		} else if (animalObject.name.Contains ("Stag")) {
			runAwayTranslateSpeed = 1.8f;
			moveSpeed = 0.65f;
			casualWalkSpeed = 0.5f;
		} else if (animalObject.name.Contains ("Goat")) {
			runAwayTranslateSpeed = 2f;
			moveSpeed = 0.6f;
			casualWalkSpeed = 0.5f;
		} else if(animalObject.name.Contains("Civilian")){
			runAwayTranslateSpeed = 2f;
			moveSpeed = 0.6f;
			casualWalkSpeed = 0.5f;
			visibleRange = 60.0f;//maximum visibility threshold = 60ft
			detectionRange = 8.0f;//maximum detection threshold = 30f
			attackRange = 4.0f;//maximum range at which the animal launches the assigned attack (really close) = 5f;
			destroyRange = 23.0f;//maximum destroy range for animals = 50f;
		
		}
		
	
		// A lower base hit is used when Type 2 creatures are killable. Otherwise the creature
		// deals 30 per hit.
		if (Constants.isType2Killable)
		{
			animalBaseAttack = 4f;
		}
		else
			animalBaseAttack = 30f;
		runTurnSpeed = 3.0f;
		attackTurnSpeed = 1.0f;//maximum turnspeed for animal enemy = 3
		runAwayTurnSpeed = 2.5f;//maximum turn speed for animal enemy to run away = 2;
		recordedTransformTime = Time.time;
		isBoundary = false;
		noInvoke = false;
		isStop = false;
		isDead = false;//set to true after animal enemy has been killed
		isAttack = false;//set to true after animal enemy has launched an attack
		expDelivered=false;
		isEaten = false;
		attackCount = 3;//attack count is 3 initially
		animalAnim.enabled = false;
	}

	void FixedUpdate()//enemy behaviour script
	{
			if (!isDead) {//when animal is still active and can be attacked by player
				if (Vector3.Distance (player.transform.position, animalTransform.position) < visibleRange) {
					HealthBarCanvas.enabled = true;
				
					// Health only regenerates while the player is within visible range and the bar
					// is not full.
					if (healthBar.value < 1.0f) {
						healthManager.regenerateHealth (animalObject, 1);
					}
				
					// The animator is kept off while the player is out of sight; Start also
					// disables it. It is switched on here the first time the player is seen.
					if (!animalAnim.enabled) {
						animalAnim.enabled = true;
					}
				
					// The recorded transform is refreshed at most once every 20 seconds.
					if (Time.time > recordedTransformTime + 20f) {
						recordedPosition = animalTransform.position;//recording transform so as to spawn it back at the same place after every 20 secs
						recordedRotation = animalTransform.rotation;
						recordedTransformTime = Time.time;
					}
				
					moveDirection = player.transform.position - animalTransform.position;
					if (!hasPlayedSound) {

						playSound (animalObject.name);
					
				
						hasPlayedSound = true;
					}
					/*if player is stealthed then don't alert, wander around normally*/
					if (!Variables.isStealth && Vector3.Distance (player.transform.position, animalTransform.position) < detectionRange) {//perform attack

					
					
						if (Vector3.Distance (player.transform.position, animalTransform.position) < attackRange) {//if animal enemy is close enough, perform attack
							// While a menu is open, the creature returns to idle and skips the
							// rest of the step, so it deals no damage.
							if (!Constants.isMenuAvailable) {
								attackPlayer ();
							} else {//if menu available  then don't attack the player
								if (animalAnim.GetBool ("IsIdle") == false) {//stop attack in any other animation other than idle
									idleAnimation ();
								}
								return;
							}
						} else {//if player not close enough run towards player
							chasePlayer ();
						}
					} else if (!isStop) {//wander around casually
						casualWalk ();
					}
				} else {//if player is not within visible range, make the animal idle
					// The animator is disabled only when the idle flag was false, so an already
					// idle creature whose animator was re-enabled keeps it on.
					if (animalAnim.GetBool ("IsIdle") == false) {//stop attack in any other animation other than idle
						idleAnimation ();
						animalAnim.enabled = false;
					}
					// Clearing this flag lets the sighting sound play again the next time the
					// player comes into visible range.
					hasPlayedSound = false;
				}
			
			
			} else {//when animal enemy is killed by the player
				layDead ();
			}
		

	}

	/// <summary>
	/// Method controls what happens to the animal once its dead . Destroy based on diatance and eating
	/// </summary>
	private void layDead()
	{
		// Civilians are not eaten; their body dissolves 3 seconds after death. Because layDead
		// runs every FixedUpdate, Invoke is queued again each step, and only isEaten stops the
		// repeats from paying out.
		if (this.gameObject.name.Contains ("Woman_StickAttack") || this.gameObject.name.Contains ("Civilian01_StickAttack") || this.gameObject.name.Contains ("Civilian02_StickAttack")) {
			Invoke ("dissolveBody",3.0F);
		}
		// The body is dissolved if the player moves beyond destroyRange without eating it.
		if (Vector3.Distance (animalTransform.position, player.transform.position) > destroyRange &&!isEaten) {//destroy animal corpse if player escapes the scene
			
			dissolveBody ();
		}
		// The body is dissolved once the player is within eatRange and the eat progress bar has
		// been emptied, meaning the player has finished eating. death(), OnTriggerEnter and
		// resetEatProgressBar refill the bar to 1 so that this check does not fire immediately.
		if (Vector3.Distance (animalTransform.position, player.transform.position) < eatRange && eatProgressBar.fillAmount <= 0f && !isEaten) {
			dissolveBody ();
		}
	}

	/// <summary>
	/// Method that sets the eat panel once the player comes close to the animal body
	/// </summary>
	/// <param name="other">GameObject colliding</param>
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("Player") && isDead) {//if the object colliding is the player and the enemy is dead, then show the eat button 
			
			
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts = true;
			eatButtonPanel.alpha = 1f;
			eatProgressBar.fillAmount = 1.0f;
		}
	}

	/// <summary>
	/// Method that removes the eat button once the playr steps away from this body
	/// </summary>
	/// <param name="other">other gameobject</param>
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.CompareTag ("Player") && isDead) {//if the object exiting this collider is the player, then remove the pannel then set the eat panel alpha b 
			
			eatButtonPanel.interactable = false;
			eatButtonPanel.blocksRaycasts = false;
			eatButtonPanel.alpha=0f;
		}
	}

	/// <summary>
	/// This method invokes attack behaviour of this animal gameobject
	///Attributes Used:hit,moveDirection,animalTransform,animalAnim,animalController,chaseSpeed,eatDamage
	/// </summary>
	private void attackPlayer()
	{
		lookAtPlayer(attackTurnSpeed);
		// The animator flag stops the attack from restarting while the attack animation is already
		// set. isAttack is never set in this class.
		if (animalAnim.GetBool ("IsAttack") == false && !isAttack) {//launch attack
			attackAnimation ();
		}
	}

	/// <summary>
	/// This method controls the runnning movement of the animal towards the player
	///Attributes Used:moveDirection,animalTransform,chaseSpeed;
	/// </summary>
	private void chasePlayer ()
	{
		lookAtPlayer (runTurnSpeed);
		if (animalAnim.GetBool ("IsLocomotion") == false) {
			locomotionAnimation ();
		}
		if (!animalController.isGrounded) {
			animalController.Move (Vector3.down * Time.deltaTime);
		}
		animalAnim.SetFloat ("Speed", speedCalculation ());
		if (animalObject.name.Contains ("Anaconda")) {
			// The anaconda model's forward axis is its local left. This matches the 90 degree
			// snakePivotRotate used in lookAtPlayer and the left ray used in casualWalk.
			animalController.Move (base.transform.TransformDirection (Vector3.left) * speedCalculation () * chaseSpeed * Time.deltaTime);
		} else {
			animalController.Move (base.transform.TransformDirection (Vector3.forward) * speedCalculation () * chaseSpeed * Time.deltaTime);
		}
		lastRecordedSpeed = chaseSpeed;
	}
	/// <summary>
	/// Method which controls the escape movement of the animal from the player
	/// 
	///Parameters Used:moveDirection,animalTransform,animalCC,franslateSpeed
	/// </summary>
	private void escapePlayer()
	{
		
				moveDirection = animalTransform.position - player.transform.position;//calculate direction of movement
				moveDirection = new Vector3 (moveDirection.x, 0f, moveDirection.z);//direction vector for looking towards player
				// LookRotation needs a non-zero vector, so turning away is skipped when the
				// creature and the player share the same horizontal position.
				if (moveDirection != Vector3.zero)//if look direction is not zero, then translate towards the player
				{
						runAway ();
				}
				if (!animalController.isGrounded) {
						animalController.Move (Vector3.down * Time.deltaTime);
				}
				if (animalAnim.GetBool ("IsLocomotion") == false) {
						locomotionAnimation ();
				}
				// The animator speed comes from rescaling runAwayTranslateSpeed with
				// UtilityFunctions.scale.
				animalAnim.SetFloat ("Speed", UtilityFunctions.scale (0f, 0.7f, 0f, 1f, runAwayTranslateSpeed));
				animalController.Move (moveDirection.normalized * runAwayTranslateSpeed * Time.deltaTime);
				lastRecordedSpeed = runAwayTranslateSpeed;
	
	}
	
	/// <summary>
	/// This method randomly plays while this animal is idling.Animates it in its forward direction
	/// </summary>
	private void casualWalk ()
	{
		
		if (animalAnim.GetBool ("IsLocomotion") == false)
		{
			locomotionAnimation ();
		}
		animalAnim.SetFloat ("Speed", 0f);//0f to play walking anim
		if (animalObject.name.Contains("Anaconda"))
		{
			forward = base.transform.TransformDirection (Vector3.left);
		} else
			forward = base.transform.TransformDirection (Vector3.forward);
		// Obstacles tagged Tree, Rock, TreeTrunk or Boundary within 15 units make the creature
		// turn at 40 degrees per second while it keeps moving forward.
		if (Physics.Raycast (animalTransform.position, forward, out hit, 15.0F))//raycast towards forward direction to check for obstacles
		{
			if (hit.transform != animalTransform) {//make sure hit object is not itself
				if (hit.collider.gameObject.CompareTag ("Tree") || hit.collider.gameObject.CompareTag ("Rock") || hit.collider.gameObject.CompareTag ("TreeTrunk") || hit.collider.gameObject.CompareTag ("Boundary")) {
						base.transform.Rotate (0f, Time.deltaTime * 40f, 0f);
						isBoundary = true;
				} else {
					isBoundary = false;
				}
			} else {
				isBoundary = false;
			}
		}
		moveDirection = new Vector3 (moveDirection.x, 0f, moveDirection.z);//direction vector for looking towards player
		if (!animalController.isGrounded) {
			animalController.Move (Vector3.down * Time.deltaTime);
		}
		if (isBoundary) {
			animalController.Move (forward.normalized * casualWalkSpeed * Time.deltaTime);
		} else {
			// SimpleMove applies gravity itself and takes speed per second, which is why there is
			// no deltaTime here. The Move calls take a displacement per step.
			animalController.SimpleMove (forward * casualWalkSpeed);
			animalTransform.Rotate (0, 1 * Time.deltaTime, 0);
		}
		// noInvoke keeps a single stopToIdle timer pending. stopToIdle clears the flag for the
		// next walk cycle.
		if (!noInvoke)
		{
			Invoke ("stopToIdle", 4f);
			noInvoke = true;
		}
	}
	/// <summary>
	/// Sets the anim controlelr to idle animation
	/// </summary>
	private void idleAnimation()
	{
		animalAnim.SetBool ("IsLocomotion", false);
		animalAnim.SetBool ("IsAttack", false);
		animalAnim.SetBool ("IsIdle", true);
	}

	/// <summary>
	/// Sets the anim controlelr to locomotion animation
	/// </summary>
	private void locomotionAnimation()
	{
		animalAnim.SetBool ("IsIdle", false);
		animalAnim.SetBool ("IsAttack", false);
		animalAnim.SetBool ("IsLocomotion", true);
	}

	/// <summary>
	/// Sets the anim controler to attack animation
	/// </summary>
	private void attackAnimation()
	{
		animalAnim.SetBool ("IsLocomotion", false);
		animalAnim.SetBool ("IsIdle", false);
		animalAnim.SetBool ("IsAttack", true);
	}

	/// <summary>
	/// Sets the anim controlelr to death animation
	/// </summary>
	private void deathAnimation()
	{
		animalAnim.SetBool ("IsLocomotion", false);
		animalAnim.SetBool ("IsIdle", false);
		animalAnim.SetBool ("IsAttack", false);
		animalAnim.SetBool ("IsDeath", true);
	}

	/// <summary>
	/// This method shows the eat bar for this dead animal only if the player 
	/// comes under its threshold
	/// </summary>
	private void death ()
    {
        if (!isDead)
		{
				
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent<EventHandler> ();
				//show score
				eventHandler.SetExtraScore("+"+50.ToString()+"$");
				UserPrefs.totalCoins+=50;

				isDead = true;//set enemy to dead
		        eatProgressBar.fillAmount = 1.0f;//set the progress bar to some value might be temporary
                deathAnimation();
		        GameObject.FindWithTag ("Manager").GetComponent<HealthManager> ().hideHealthBar (animalTransform);//hide health bar after the animal dies
		        eatProgressBar.fillAmount = 1.0f;//reset eat progress bar fill amount
				QuestManager questManager = GameObject.FindGameObjectWithTag ("Manager").GetComponent<QuestManager> ();
				questManager.updateQuest (animalObject.name);
				showEatBar ();
			
			
	}
	}

	private void showEatBar()
	{
		// Civilians never show the eat panel. The panel is hidden again after 10 seconds.
		if (Vector3.Distance (player.transform.position, this.transform.position) < 5f && !this.gameObject.name.Contains("Woman_StickAttack") && !this.gameObject.name.Contains("Civilian01_StickAttack") && !this.gameObject.name.Contains("Civilian02_StickAttack")) {
			eatButtonPanel.alpha = 1.0f;//show eat panel for the user to eat this
			eatButtonPanel.interactable = true;
			eatButtonPanel.blocksRaycasts = true;
			eatProgressBar.fillAmount = 1.0f;//set the value of ied bar to full as th player eats the enemy
			Invoke("hideEatBar",10.0f);
		}	
	}

	private void hideEatBar()
	{
		eatButtonPanel.alpha = 0f;
		eatButtonPanel.interactable = false;
		eatButtonPanel.blocksRaycasts = false;
	}

	public	bool getDeathStatus()
	{
		return isDead;
	}

	public void bodyBeingEaten()
	{
		// Hunger is gained only before the body has been dissolved.
		if (!isEaten)
		GameObject.FindWithTag ("Manager").GetComponent<EventHandler>().hungerGain(0.5f);
	}

	/// <summary>
	/// Sets the game object state to destroy
	/// 
	/// Attribute Used:IsEaten
	/// </summary>
	private void dissolveBody()
	{
		// isEaten guards the whole method. Both layDead paths and the delayed Invoke call it
		// repeatedly each physics step, so without this guard the coins, experience and respawn
		// save would be granted many times.
		if(!isEaten){
						EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent<EventHandler> ();
						//show score
						eventHandler.SetExtraScore ("+" + 10.ToString () + "$");
						UserPrefs.totalCoins += 10;
						GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (3);
						eventHandler.SetExtraXP ("+" + 3.ToString () + "XP");
						isEaten = true;
						// This relies on getHit having built toSpawnObject at death, for a listed
						// name. The saved position is recordedPosition, which is refreshed at most
						// every 20 seconds while the player is in view.
						if (expDelivered)
							GameObject.FindWithTag ("Manager").GetComponent<SpawnManager> ().saveAnimalTransform (toSpawnObject);//to save animal gameobject
						healthManager.killenemy (animalObject);
						Invoke ("resetEatProgressBar",0.3f );
				}
	
	}
				
	private void resetEatProgressBar()
	{
		eatProgressBar.fillAmount=1.0f;
	}

	/// <summary>
	/// This method stops the animal from idling and starts walking around casually
	/// </summary>
	private void stopToIdle()
	{
		isStop = true;
		noInvoke = false;
		idleAnimation ();
		// The creature idles for 5 to 8 seconds before walking again, because the int Random.Range
		// excludes its upper bound of 4.
		Invoke ("idleToWalk", 5f + UnityEngine.Random.Range (0, 4));
	}

	/// <summary>
	/// Method helps in transition of idle animation to casual walk animation
	/// </summary>
	private void idleToWalk()
	{
		locomotionAnimation ();
		animalAnim.SetFloat ("Speed", 0f);
		isStop = false;
	}

	/// <summary>
	/// Method with the help of a passed rotateSpeed and moveDirection rotates the animal to face the player.
	/// </summary>
	/// <param name="rotateSpeed">Rotate speed.</param>
	void lookAtPlayer(float rotateSpeed){

		// moveDirection is set every FixedUpdate before attackPlayer or chasePlayer runs, so it
		// always points from the creature to the current player position. Pitch and roll are
		// dropped so the creature only yaws.
		rot = Quaternion.LookRotation (moveDirection);
		if (animalObject.name.Contains("Anaconda")) {
			// The anaconda's facing is offset by snakePivotRotate (90) so that its local left
			// points at the player.
			rot = Quaternion.Euler (0, rot.eulerAngles.y + snakePivotRotate, 0);
		} else {
			rot = Quaternion.Euler (0, rot.eulerAngles.y, 0);
		}
		// Slerp by deltaTime times the speed turns the creature gradually, a fraction of the
		// remaining angle each step, rather than snapping to face the player.
		animalTransform.rotation = Quaternion.Slerp (animalTransform.rotation, rot, Time.deltaTime * rotateSpeed);
	}


	/// <summary>
	/// Method which orients it in away from the player, can be used to escape the player 
	/// </summary>
	void runAway(){

		rot = Quaternion.LookRotation (moveDirection);
		rot = Quaternion.Euler (0, rot.eulerAngles.y, 0);
		animalTransform.rotation = Quaternion.Slerp (animalTransform.rotation, rot, Time.deltaTime * runAwayTurnSpeed);
	}

/// <summary>
/// Method that reduces the player's health during an attack
/// </summary>
	public void deliverAttackType2()
	{
        // This is called from outside the class. The 5.5 unit reach is fixed here and does not
        // depend on attackRange.
        if (!playerController.getDeathStatus () && Vector3.Distance (player.transform.position, animalTransform.position) < 5.5F)
		{
				
			// Damage grows with level and quest iterations. Example: base 4, level 2 and 1
			// iteration gives 4 + 3 + 5 = 12.
			GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ().healthDecrease(animalBaseAttack + 1.5F * PreviewLabs.PlayerPrefs.GetInt("currentExpLevel") + UserPrefs.questIterations * 5);
			player.GetComponent<PlayerController> ().setHitTime (Time.time);
		// The hit reaction plays on every fourth successful attack: the count goes 3, 2, 1, 0, and
		// the reaction fires on the next hit, when it resets to 3.
		if (attackCount > 0)
		{
				attackCount--;//reduce attack count before callign the animation again
		} else
		{
			attackCount=3;//reset the attack count
			player.GetComponent<PlayerController> ().getHit();//play hit animation
		}
			
		}
			
	}


	/// <summary>
	/// Method that gets the bullet shooting from the player collides with the animals body
	/// </summary>
	/// <param name="attackFrom">Type of the attack source</param>
	/// <param name="supportChildID">ID of the supporting child that attacked</param>
	public void getHit(int attackFrom,int supportChildID)
	{
		if(attackFrom == 0)
		{
			GameObject.FindWithTag ("Manager").GetComponent<HealthManager> ().reduceHealth (animalObject, attackFrom, supportChildID);
		}else if (attackFrom == 1)
		{
			GameObject.FindWithTag ("Manager").GetComponent<HealthManager> ().reduceHealth (animalObject, attackFrom, supportChildID);
		}
       

	    //recieve damage from bullet/grenade
		if (GetComponentInChildren<Slider> ().value < 0.02f) {//once the animals healt is zero
			// death() sets isDead only on its first call, so the 50-coin reward and the quest
			// update happen once. The sound below plays on the killing hit only.
			death ();
			if (!expDelivered)
				playSound (this.gameObject.name);
		 // Instantiated prefabs carry the "(Clone)" suffix. It is stripped so the exact-name
		 // checks below match.
		 index= animalObject.name.IndexOf(removeString);
			string name=index < 0? animalObject.name : animalObject.name.Remove(index,removeString.Length);
		 
			// expDelivered makes sure experience is paid only once, even though getHit keeps
			// running on hits taken after death.
			if (name.Equals("Fox") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 5;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (14);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 14 + "XP");
			} else if (name.Equals("Anaconda") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 6;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (18);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 18 + "XP");
			} else if (name.Equals("Deer") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 7;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (11);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 11 + "XP");
			} else if (name.Equals("WildCat") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 8;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (9);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 9 + "XP");
			} else if (name.Equals("Cow") && !expDelivered) {
				Debug.LogError ("killed Cow");
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 24;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (9);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 9 + "XP");
			} else if (name.Equals("Wolf") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 9;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (24);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 24 + "XP");
			} else if (name.Equals("Stag") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 14;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (20);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 20 + "XP");
			} else if (name.Equals("Goat") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 16;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (16);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 16 + "XP");
			} else if (name.Equals("Civilian01_StickAttack") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 26;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (14);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 14 + "XP");
			} else if (name.Equals("Civilian02_StickAttack") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 29;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (14);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 14 + "XP");
			} else if (name.Equals("Woman_StickAttack") && !expDelivered) {
				expDelivered = true;
				//save the transform
				toSpawnObject = new PreyBO ();
				toSpawnObject.animalID = 32;
				GameObject.FindWithTag ("Manager").GetComponent<ExperienceManager> ().saveExp (14);
				EventHandler eventHandler = GameObject.FindWithTag ("Manager").GetComponent <EventHandler> ();
				eventHandler.SetExtraXP("+" + 14 + "XP");
			}
			
			// toSpawnObject is only created inside one of the name branches above, so a creature
			// whose stripped name matches none of them has no spawn record. On a second hit after
			// death it is the object built on the first hit, and its position is written again.
			if (expDelivered) {
				toSpawnObject.animalPosition = recordedPosition;
				toSpawnObject.animalRotation = recordedRotation;
			}




		}
	
	}


	/// <summary>
	/// Method returns score based on the distance from player
	/// </summary>
	/// <returns>The speed distance multiplier.</returns>
	float speedCalculation()
	{
        // Speed factor for chasing. It only rises above the floor when the player is closer than
        // 9.3 units. Example: at 4.65 units it is 0.9 - 0.5 = 0.4. At 8.5 units it is about -0.01,
        // which is below 0.1, so 0.2 is returned. At 9.3 units or more it is 0.1.
        if (Vector3.Distance(player.transform.position, animalTransform.position)/ 9.3f < 1f)//if player is at a distance of more than 9.3*1.5 units, then the player is at a point to escape
		{
            // The factor gets larger as the player gets closer, reaching 0.9 at zero distance.
            float speedDim = 0.9f - (Vector3.Distance(player.transform.position, animalTransform.position))/ 9.3f ;//make it dimming score the more closer the player is
			if(speedDim<0.1f)
			{
				speedDim=0.2f;
				return speedDim;
			}
			                                     	
			return speedDim;//make it dimming score the more closer the player is
		}
		return 0.1f;//player will certainly escape
	}



	/// <summary>
	/// Method that plays animal specfic sounds whenever this object is instantiated
	/// </summary>
	/// <param name="gameObjectName">Name of the gameobject.</param>
	void playSound(string gameObjectName){
		string tempname = "(Clone)";
		int index= gameObjectName.IndexOf(tempname);
		string name=index < 0? gameObjectName : gameObjectName.Remove(index,tempname.Length);
		switch (name) {
		


		case "Cow":
			Debug.LogError ("Cow Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (24);
			break;
		case "Fox":
			Debug.LogError ("fox Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (5);
			break;
		case "Civilian01_StickAttack":
			Debug.LogError ("Civilian01_StickAttack Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (25);
			break;
		case "Civilian02_StickAttack":
			Debug.LogError ("Civilian02_StickAttack Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (25);
			break;
		case "Woman_StickAttack":
			Debug.LogError ("Woman_StickAttack Sound");
			SingeltonBase<SoundManager>.Instance.PlayPreySound (25);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Method called by animation events .This instantiates a venom effect above this animal ,currently being used only for anaconda
	/// 
	/// </summary>
	void instantiateVenomEffect()//called from animation events
	{
		// A spawned "Anaconda(Clone)" matches as well.
		if (gameObject.name.Contains ("Anaconda")) {
			Transform spitPosTransform=transform.FindChild ("SpitPos");//find transfrom of respective child gameobject
			GameObject venomEffect = (GameObject)Instantiate (Resources.Load ("VenomEffect"), spitPosTransform.position, spitPosTransform.rotation);//instantiate venom object
			Destroy (venomEffect, 0.6f);//destroy after 0.6 seconds
		}
	}





}
