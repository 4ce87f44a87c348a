using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Respawns animals, enemy figures and power-ups after a fixed delay. A caller passes a record with
/// an ID, a position and a rotation to saveAnimalTransform or savePowerUpTransform. The record is
/// copied into a first-in-first-out queue, and a delayed check is scheduled with Invoke. When a
/// check fires, it dequeues the oldest record and instantiates the prefab field that matches its ID
/// at the stored pose. Start must run before either save method, because it creates both queues.
/// </summary>
public class SpawnManager : MonoBehaviour {
	/// <summary>
	/// ANIMALS
	/// </summary>
	public GameObject lion;
	public GameObject bear;
	public GameObject zebra;
	public GameObject buffalo;
	public GameObject fox;
	public GameObject wolf;
	public GameObject hare;
	public GameObject rhino;
	public GameObject elephant;
	public GameObject stag;
	public GameObject sheep;
	public GameObject goat;
	public GameObject compsognathus;
	public GameObject diplodocus;
	public GameObject parasaurolophus;
	public GameObject stegosaurus;
	public GameObject Tyrannosaurus;
	public GameObject sabertooth;
	public GameObject chicken;
	public GameObject cow;



	public GameObject Civilian01_ArrowAttack;
	public GameObject Civilian01_StickAttack;
	public GameObject Civilian01_StoneAttack;
	public GameObject Civilian02_ArrowAttack;
	public GameObject Civilian02_StickAttack;
	public GameObject Civilian02_StoneAttack;
	public GameObject Woman_ArrowAttack;
	public GameObject Woman_StickAttack;
	public GameObject Woman_StoneAttack;

	/// <summary>
	/// Holds pending animal respawns, oldest first. Each entry is paired with one scheduled
	/// animalSpawnCheck.
	/// </summary>
	Queue<PreyBO>animalSpawnPool;
	/// <summary>
	/// Delay in seconds between saving an animal and respawning it.
	/// </summary>
	float animalSpawnInterval;
	float animalSpawnTimeStamp;



	/// <summary>
	/// POWER UPS
	/// </summary>

	public GameObject attackBuffItem;

	public GameObject stealthItem;

	/// <summary>
	/// Holds pending power-up respawns in the same one-entry-per-scheduled-check pairing as the
	/// animal queue.
	/// </summary>
	Queue<PowerUpBO> powerUpSpawnPool;
	float powerUpSpawnInterval;
	float powerUpSpawnTimeStamp;

	private PowerUpBO powerUpTempObject;




	void Start(){
		animalSpawnPool = new Queue<PreyBO>();
		animalSpawnTimeStamp = Time.time;
		// Both delays are 1*60 = 60 seconds. An animal saved at time 100 reappears at about time
		// 160.
		animalSpawnInterval = 1*60;

		powerUpSpawnPool = new Queue<PowerUpBO>();
		powerUpTempObject = new PowerUpBO();

		powerUpSpawnTimeStamp = Time.time;
		powerUpSpawnInterval = 1*60;
	}

	private void animalSpawnCheck(){
		// Does nothing when the queue is empty. Otherwise it spawns exactly one entry per call.
		if(animalSpawnPool.Count != 0){
			spawnAnimal(animalSpawnPool.Dequeue());
		}
	}

	public void saveAnimalTransform(PreyBO animal){
		// Queues a new record built from the argument's three values at save time, rather than the
		// argument itself.
		PreyBO newAnimal =  new PreyBO();
		newAnimal.animalID = animal.animalID;
		newAnimal.animalPosition = animal.animalPosition;
		newAnimal.animalRotation = animal.animalRotation;
		animalSpawnPool.Enqueue(newAnimal);
		// Logs the ID of every pending entry at error level each time one is added.
		foreach(PreyBO pre in animalSpawnPool){
			Debug.LogError(pre.animalID);
		}
		// Each save schedules its own check. Three quick saves give three checks about 60 seconds
		// later, and they spawn the entries in save order.
		Invoke("animalSpawnCheck",animalSpawnInterval);
	}

	private void spawnAnimal(PreyBO animal){

		// The radar search flag is set before the ID is matched, so it is set even when nothing
		// spawns. This needs an object tagged radar that carries a RadarNew component.
		GameObject.FindWithTag("radar").GetComponent<RadarNew>().setSearchFlag();


		// Some IDs are compared with PreyType values and others with literal numbers. Empty
		// branches and any ID not listed create nothing.
		if(animal.animalID == (int)PreyType.Lion){
			Instantiate(lion,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Lioness){
		}
		else if(animal.animalID == (int)PreyType.Bear){
			Instantiate(bear,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Zebra){
			Instantiate(zebra,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Buffalo){
			Instantiate(buffalo,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 5){
			Instantiate(fox,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 6){
		}
		else if(animal.animalID == 7){
		}
		else if(animal.animalID == 8){
		}
		else if(animal.animalID == 9){
			Instantiate(wolf,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 10){
			Instantiate(hare,animal.animalPosition,animal.animalRotation);
		}

		else if(animal.animalID == 11){
		}
		else if(animal.animalID == (int)PreyType.Rhino){
			Instantiate(rhino,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Elephant){
			Instantiate(elephant,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 14){
			Instantiate(stag,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 15){
			Instantiate(sheep,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 16){
			Instantiate(goat,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Tyrannosaurus){
			Instantiate(Tyrannosaurus,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Compsognathus){
			Instantiate(compsognathus,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Diplodocus){
			Instantiate(diplodocus,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Parasaurolophus){
			Instantiate(parasaurolophus,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Stegosaurus){
			Instantiate(stegosaurus,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == (int)PreyType.Sabertooth){
			Instantiate(sabertooth,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 23){
			Instantiate(chicken,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 24){
			Instantiate(cow,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 25){
			// IDs 25 to 33 pick the nine attack prefabs in field order, three per figure.
			Debug.LogError("instantiating 25");
			Instantiate(Civilian01_ArrowAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 26){
			Instantiate(Civilian01_StickAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 27){
			Instantiate(Civilian01_StoneAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 28){
			Instantiate(Civilian02_ArrowAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 29){
			Instantiate(Civilian02_StickAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 30){
			Instantiate(Civilian02_StoneAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 31){
			Instantiate(Woman_ArrowAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 32){
			Instantiate(Woman_StickAttack,animal.animalPosition,animal.animalRotation);
		}
		else if(animal.animalID == 33){
			Instantiate(Woman_StoneAttack,animal.animalPosition,animal.animalRotation);
		}
	}

	/// <summary>
	/// Looks for the burrow nearest to spawnTransform, skipping later burrows that share its name,
	/// and then draws a random number.
	/// </summary>
	public void spawnHareOrRatonClosestBurrow(Transform spawnTransform){
		GameObject[] myBurrows = GameObject.FindGameObjectsWithTag("Burrow");
		// Reading myBurrows[0] requires at least one object tagged Burrow. Burrow 0 is the
		// starting candidate and is not checked against the name rule.
		float prevBurrowDistance = Vector3.Distance(myBurrows[0].transform.position, spawnTransform.position);
		float currBurrowDistance;
		int myBurrowIndex = 0;
		
		for(int i = 1; i < myBurrows.Length; i++){
			currBurrowDistance = Vector3.Distance(myBurrows[i].transform.position, spawnTransform.position);
			// A burrow replaces the current best only when it is strictly closer, so ties keep the
			// earlier index.
			if(currBurrowDistance < prevBurrowDistance && myBurrows[i].gameObject.name != spawnTransform.gameObject.name){
				prevBurrowDistance = currBurrowDistance;
				myBurrowIndex = i;
			}
		}
		
		//next/closest burrow information container
		GameObject go = myBurrows[myBurrowIndex];




		// The integer Random.Range excludes its upper bound, so num is 0 or 1.
		int num = UnityEngine.Random.Range(0,2);
		if(num == 0){
		}
		else if(num == 1){
		}
		
	}

	//POWER UP SPAWNING

	private void PowerUpSpawnCheck(){
		if(powerUpSpawnPool.Count != 0){
			spawnPowerUp(powerUpSpawnPool.Dequeue());
		}
	}
	
	public void savePowerUpTransform(PowerUpBO power){
		// Copies the power-up's values and schedules one PowerUpSpawnCheck, as saveAnimalTransform
		// does for animals.
		PowerUpBO newPowerUp =  new PowerUpBO();
		newPowerUp.powerUpID = power.powerUpID;
		newPowerUp.powerUpPosition = power.powerUpPosition;
		newPowerUp.powerUpRotation = power.powerUpRotation;
		powerUpSpawnPool.Enqueue(newPowerUp);
		Invoke("PowerUpSpawnCheck",powerUpSpawnInterval);
	}


	//POWER UP ID fixed
	private void spawnPowerUp(PowerUpBO power){

		// Only IDs 0 and 1 have a prefab. Any other ID is dequeued and creates nothing.
		if(power.powerUpID == 0){
			Instantiate(attackBuffItem, power.powerUpPosition, power.powerUpRotation);
		}
		else if(power.powerUpID == 1){
			Instantiate(stealthItem, power.powerUpPosition, power.powerUpRotation);
		}
	}

}
