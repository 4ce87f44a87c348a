using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one hostile townsperson. It animates only while the player is near and turns to face the
/// player. On death it awards experience, records its spawn spot and advances quests.
/// </summary>
public class CivilianAttackManager : MonoBehaviour {

    private PlayerController playerController; // player controller

    private Animator animalAnim; // Enemy animator

    private PreyBO toSpawnObject;

    private float visibleRange;
    private float detectionRange;
    private float attackRange;

    private GameObject player;
    private GameObject animalObject;
    private Transform animalTransform;
    
    private bool isCarryObj;
    public GameObject throwAbleObject;//GameObject to throw on player

    private bool isDeath; // check if prey animal is dead

    private string removeString;
    private string killedPrey;
    private int index;
    private bool expDelivered; // flag to avoid calling the congrats frame frequently
    private bool hasPlayedSound;
    // called first
    void Start()
    {       
        animalObject = gameObject;
        removeString = "(Clone)";

        expDelivered = false;
        
        animalTransform = gameObject.transform;
        // The ranges nest. Beyond 60 units the animator is off, within 45 the NPC attacks, and
        // between the two it idles.
        visibleRange = 60.0f;
        detectionRange = 45.0f;
        attackRange = 2.7f;

        animalAnim = GetComponent<Animator>();

        player = GameObject.FindWithTag("Player");
        playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>(); // initializing player controller

        isDeath = false;
    }

    /// <summary>
    /// check animal targets player range
    /// call AI method act according to respective action
    /// </summary>
    void Update() {
        // The isDeath check keeps a dead NPC out of both branches, so its animator is left running
        // through the death clip.
        if (Vector3.Distance(player.transform.position, animalTransform.position) < visibleRange && !isDeath) {

            animalAnim.enabled = true;

            if (Vector3.Distance(player.transform.position, animalTransform.position) < detectionRange) {//animal detects the player then attack



                transform.LookAt(player.transform);


                // Attack setup runs only on the frame the flag turns true. SetIdle clears the flag
                // once the player falls back beyond 45 units.
                if (!animalAnim.GetBool("isAttack")) {
                    SetAttack();
                    if (!isCarryObj)
                    {
                        CarryObject(); // Carrying the throwable object
                    }

                    // CarryObject has just set isCarryObj, so this runs on the same frame.
                    if (isCarryObj)
                    {
                        AimPlayer();
                    }
                }
            }
            else { // idle default
                SetIdle();
            }
        }
        else if (!isDeath) { // player out of visible range, disable the animator
            animalAnim.enabled = false;
        }
    }

    /// <summary>
    /// set enemy animator to attack
    /// </summary>
    void SetAttack() {
        animalAnim.SetBool("isAttack", true);
        animalAnim.SetBool("isIdle", false);
        animalAnim.SetBool("isDeath", false);
    }

    /// <summary>
    /// set enemy animator sate to idle
    /// </summary>
    void SetIdle() {
        animalAnim.SetBool("isAttack", false);
        animalAnim.SetBool("isIdle", true);
        animalAnim.SetBool("isDeath", false);
    }

    /// <summary>
    /// set prey animation to death
    /// health manager will call this method to execute death when its health value becomes 0 
    /// kill the animal after some time of this method executes
    /// </summary>
    public void SetDeath() {

        // Set first so Update stops driving the animator while the death clip plays.
        isDeath = true;
        animalAnim.SetBool("isAttack", false);
        animalAnim.SetBool("isIdle", false);
        animalAnim.SetBool("isDeath", true);
        // Spawned objects carry a "(Clone)" suffix, and stripping it lets the prefab names below
        // match. For example, "Woman_StickAttack(Clone)" becomes "Woman_StickAttack".
        index = animalObject.name.IndexOf(removeString);
        var killedPrey = (index < 0)
            ? animalObject.name
            : animalObject.name.Remove(index, removeString.Length);
        Debug.LogError("kill : " + killedPrey);
        // Each prefab name maps to its own animal ID, 25 through 33, and each pays 14 XP.
        // expDelivered keeps a repeated call from paying twice.
        if (killedPrey.Equals("Civilian01_ArrowAttack") && !expDelivered) { // state updation when the animal is killed;

            expDelivered = true;

            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 25;

            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            
            Debug.LogError("killed : " + toSpawnObject.animalID);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Civilian01_StickAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 26;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Civilian01_StoneAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 27;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Civilian02_ArrowAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 28;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Civilian02_StickAttack") && !expDelivered) { // state updation when the animal is killed;
            playSound(gameObject.name);
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 29;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Civilian02_StoneAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 30;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Woman_ArrowAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 31;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Woman_StickAttack") && !expDelivered) { // state updation when the animal is killed;
            playSound(gameObject.name);
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 32;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        else if (killedPrey.Equals("Woman_StoneAttack") && !expDelivered) { // state updation when the animal is killed;
            expDelivered = true;
            
            toSpawnObject = new PreyBO();
            toSpawnObject.animalID = 33;
            
            GameObject.FindWithTag("Manager").GetComponent<ExperienceManager>().saveExp(14);
            EventHandler eventHandlerRef = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
            eventHandlerRef.SetExtraXP("+" +  14 + "XP");
        }
        // The pose at the moment of death is what the spawn manager stores.
        toSpawnObject.animalPosition = animalObject.transform.position;
        toSpawnObject.animalRotation = animalObject.transform.rotation;
        
        GameObject.FindWithTag("Manager").GetComponent<SpawnManager>().saveAnimalTransform(toSpawnObject);

        // QUEST UPDATE
        QuestManager questManagerRef = GameObject.FindWithTag("Manager").GetComponent<QuestManager>();
        // The raw name is passed, "(Clone)" included.
        questManagerRef.updateQuest(animalObject.name);

        // The delay lets the death animation play out before removal.
        Destroy(gameObject, 6); // destroy that dead npc after 6 seconds of value calling death);
    }// setDeath


    private void AimPlayer() 
    {
    transform.LookAt(player.transform);
    }

    private void CarryObject()
        {
        isCarryObj = true;
        throwAbleObject.SetActive(true); // Initalize the prefabs

        }
    private void AttackPlayer()
        {
        // A name containing "Arrow" fires an arrow. Every other name, stick attackers included,
        // fires a stone.
        if (gameObject.name.Contains("Arrow"))
        {
                Instantiate(Resources.Load("Arrow"), throwAbleObject.transform.position, throwAbleObject.transform.rotation); // instantiate arrow
        }
        else {
                Instantiate(Resources.Load("Stone"), throwAbleObject.transform.position, throwAbleObject.transform.rotation); // instantiate stone
        }
        
                isCarryObj = false;        
                throwAbleObject.SetActive(false);
                playSound(gameObject.name);
    }// Attack Player

     
    
        /// <summary>
        /// attackFrom 0 is the player and 1 is prey, and both make the same health call. Any other
        /// value skips the call but still checks for death.
        /// </summary>
        public void getHit(int attackFrom, int supportChildID) {   
    
        if (attackFrom == 0) { // PLAYER ATTACKED
            GameObject.FindWithTag("Manager").GetComponent<HealthManager>().reduceHealth(animalObject,attackFrom,supportChildID);
        }
        else if (attackFrom == 1) { // PREY ATTACKED
            GameObject.FindWithTag("Manager").GetComponent<HealthManager>().reduceHealth(animalObject,attackFrom,supportChildID);
        }

        // if prey animal is died calling setdeath method for animation to death
        if (GetComponentInChildren<Slider>().value < 0.02f && !isDeath) {
            // Death is read from the first child Slider, and below 0.02 counts as empty. isDeath
            // keeps a hit on the body from dying, respawning and counting for the quest again.
            SetDeath();
        }
    }

    private void playSound(string gameObjectName)
    {
        // Same "(Clone)" stripping as SetDeath. Any Civilian or Woman name plays sound 25.
        var removeString = "(Clone)";
        int index = gameObjectName.IndexOf(removeString);
        var killedPrey = (index < 0)
            ? gameObjectName
            : gameObjectName.Remove(index, removeString.Length);

        if (killedPrey.Contains("Civilian") || killedPrey.Contains("Woman"))
        {
            SingeltonBase<SoundManager>.Instance.PlayPreySound(25);
        }
        
    }

}
