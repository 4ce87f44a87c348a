/*
 * Builds the whole game world in code for the engine in UnityEngine.Engine. Start wipes the
 * engine, registers every prefab under the resource path the scripts load it by, registers Build
 * as the level and then loads it. Build runs on every load or reload. It creates the player and
 * the HUD first, then the Manager object, whose components get their HUD references through name
 * lookups, then the world objects and animals, and it opens the start menu last. Animal prefabs
 * are built on first use and cached across reloads, so spawned and placed animals of one kind
 * share one prefab. ThrownFlight moves the arrows and stones that the thrown prefabs carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level that PlayerController.ResetGame reloads and the prefabs the scripts load by
/// path: what the engine's scene and asset files hold. The host and the tests share it.
/// </summary>
public static class Level {

	/// <summary>
	/// Build is registered and loaded under this key; a reload must use the same name, or LoadLevel
	/// logs an error and builds nothing.
	/// </summary>
	public const string Name = "Wolf Sim Env_02";

	/// <summary>
	/// These lists decide an animal prefab's tag and controller in AnimalPrefab. type3Names is read
	/// only through allNames, because any name that is neither a civilian nor in type1Names or
	/// type2Names becomes a Type3 animal.
	/// </summary>
	static string[] type1Names = { "Lion", "Bear", "Rhino", "Elephant", "Compsognathus", "Diplodocus", "Parasaurolophus", "Stegosaurus", "Tyrannosaurus", "Sabertooth" };
	static string[] type2Names = { "Fox", "Wolf", "Cow", "Civilian01_StickAttack", "Civilian02_StickAttack", "Woman_StickAttack" };
	static string[] type3Names = { "Zebra", "Buffalo", "Hare", "Stag", "Sheep", "Goat", "Chicken" };
	static string[] civilianNames = { "Civilian01_ArrowAttack", "Civilian01_StoneAttack", "Civilian02_ArrowAttack", "Civilian02_StoneAttack", "Woman_ArrowAttack", "Woman_StoneAttack" };
	/// <summary>
	/// Every animal name, matched case-insensitively against SpawnManager's fields in Build.
	/// </summary>
	static string[] allNames = type1Names.Concat (type2Names).Concat (type3Names).Concat (civilianNames).ToArray ();
	/// <summary>
	/// Animal prefabs by name. Start clears it because Engine.Reset marks every earlier object
	/// destroyed, but it survives level reloads, which destroy only scene objects.
	/// </summary>
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	/// <summary>Empties the engine, registers the level and its prefabs, and loads it.</summary>
	public static void Start () {
		Engine.Reset ();
		// This must follow the reset; otherwise prefabs cached by an earlier start, now destroyed
		// objects, would be handed to Instantiate.
		prefabs.Clear ();
		// Build does not run here. It runs in LoadLevel at the end, after every prefab exists, and
		// again on each reload.
		Engine.RegisterLevel (Name, Build);
		Engine.RegisterPrefab ("Single Joystick", Tagged (Engine.MakePrefab (new GameObject ("Single Joystick")), "Single Joystick"));
		Engine.RegisterPrefab ("Arrow", Thrown ("Arrow"));
		Engine.RegisterPrefab ("Stone", Thrown ("Stone"));
		GameObject buff = Tagged (Engine.MakePrefab (new GameObject ("AttackBuffEffect")), "AttackBuff");
		buff.AddComponent<AttackBuffEffectController> ();
		Engine.RegisterPrefab ("Effects/AttackBuffEffect", buff);
		// Particle effects end through their clip's event, which DestroyPaticles turns into a removal a second later.
		foreach (string path in new[] { "BloodSplat", "Effects/AttackSpark", "Effects/DigEffect", "Effects/WaterSplashEffect", "Effects/SleepEffect", "Effects/StealthEffect1" }) {
			// The object is named after the last path part: "Effects/AttackSpark" gives
			// "AttackSpark", and "BloodSplat" has no slash, so LastIndexOf gives -1 and the whole
			// name is kept.
			GameObject effect = Engine.MakePrefab (new GameObject (path.Substring (path.LastIndexOf ('/') + 1)));
			Animator clip = effect.AddComponent<Animator> ();
			clip.SetBool ("Play", true);
			// A one-second, non-looping clip whose event at time 0 calls DestroyEffect as soon as
			// the clip starts.
			clip.AddClip ("Play", 1f, false, Event (0f, "DestroyEffect"));
			effect.AddComponent<DestroyPaticles> ();
			Engine.RegisterPrefab (path, effect);
		}
		Engine.RegisterPrefab ("uGUIMenus/StartMenu", StartMenu ());
		Engine.RegisterPrefab ("uGUIMenus/StoreMenu", StoreMenu ());
		Engine.RegisterPrefab ("uGUIMenus/LevelAnimalUnlock", UnlockPopup ());
		GameObject congrats = Engine.MakePrefab (new GameObject ("CongratulationsMenu"));
		Label ("lbl_Congratulations", congrats, "Congratulations!");
		Engine.RegisterPrefab ("uGUIMenus/CongratulationsMenu", congrats);
		Engine.LoadLevel (Name);
	}

	/// <summary>
	/// Objects are built in dependency order. Everything here is rebuilt on each load, and the
	/// snatcher, cage and item prefabs made here are new assets every time, while animal prefabs
	/// come from the cache.
	/// </summary>
	static void Build () {
		GameObject player = Player ();
		// The HUD must exist before the Find lookups below, which search the scene by object name.
		Hud ();

		GameObject manager = Tagged (new GameObject ("Manager"), "Manager");
		manager.AddComponent<GameManager> ();
		SoundManager sound = manager.AddComponent<SoundManager> ();
		// Named prey0 to prey25.
		sound.preyClips = Clips ("prey", 26);
		// One clip per SoundState value, named state0 to state4 in the enum's order.
		sound.stateClips = Clips ("state", Enum.GetValues (typeof (GameManager.SoundState)).Length);
		EventHandler hud = manager.AddComponent<EventHandler> ();
		hud.healthBar = Find<Image> ("HealthBar");
		hud.hungerBar = Find<Image> ("HungerBar");
		hud.lbl_Coins = Find<Text> ("lbl_Coins");
		hud.lbl_XP = Find<Text> ("lbl_XP");
		hud.lbl_ExtraXP = Find<Text> ("lbl_ExtraXP");
		hud.lbl_ExtraScore = Find<Text> ("lbl_ExtraScore");
		manager.AddComponent<HealthManager> ();
		manager.AddComponent<ExperienceManager> ().pendingMenu = Find<InstantiatePendingMenu> ("QuestDetail");
		manager.AddComponent<DigHandler> ();
		manager.AddComponent<DrinkHandler> ();
		manager.AddComponent<StealthManager> ().lbl_Stealth = Find<Text> ("lbl_Stealth");
		manager.AddComponent<MenuManager> ();
		manager.AddComponent<AdsManager> ();
		manager.AddComponent<GAManager> ();
		manager.AddComponent<Test> ();
		QuestManager quests = manager.AddComponent<QuestManager> ();
		// What the meat-snatch quest (14) and the cage quest (11) spawn, and where.
		quests.snatchQuestSpawnLocArr = new[] { Place (new GameObject ("SnatchSpot1"), -8, -8), Place (new GameObject ("SnatchSpot2"), -4, -11) };
		quests.cageQuestSpawnLocArr = new[] { Place (new GameObject ("CageSpot"), 8, 10) };
		quests.meatSnatchLion = Snatcher ("MeatSnatchLion");
		quests.meatSnatchBear = Snatcher ("MeatSnatchBear");
		quests.originalWolfCage = Engine.MakePrefab (Cage ("OriginalWolfCage"));
		quests.bigWolfCage = Engine.MakePrefab (Cage ("BigWolfCage"));
		quests.roboticWolfCage = Engine.MakePrefab (Cage ("RoboticWolfCage"));
		SpawnManager spawn = manager.AddComponent<SpawnManager> ();
		// A public field whose name equals an animal name, ignoring case, gets that animal's
		// cached prefab; a field "lion" gets the "Lion" prefab, the same object Animal
		// instantiates below. Fields matching no name, such as attackBuffItem, are left alone
		// here.
		foreach (var field in typeof (SpawnManager).GetFields ()) {
			// The animal fields are named after the animals, some lower case.
			string animal = Array.Find (allNames, n => n.Equals (field.Name, StringComparison.OrdinalIgnoreCase));
			if (animal != null) {
				field.SetValue (spawn, AnimalPrefab (animal));
			}
		}
		// Prefab versions of the pick-ups; the scene copies are placed further down.
		spawn.attackBuffItem = PowerUp ("AttackBuffItem", true);
		spawn.stealthItem = PowerUp ("StealthModeItem", true);

		Tagged (new GameObject ("Joystick"), "Joystick").AddComponent<EasyMobileJoystick> ();
		new GameObject ("JoystickSpawner").AddComponent<JoyStickInsantiate> ();

		RadarNew radar = Tagged (new GameObject ("Radar"), "radar").AddComponent<RadarNew> ();
		foreach (var field in typeof (RadarNew).GetFields ()) {
			if (field.FieldType == typeof (Texture)) {
				// Each Texture field gets a texture named after the field, with "blipPlayer"
				// turned into "radar_Player" and "blipFOV" into "radar_arrow"; any other field
				// name is kept as it is.
				field.SetValue (radar, new Texture { name = field.Name.Replace ("blipPlayer", "radar_Player").Replace ("blipFOV", "radar_arrow") });
			}
		}
		radar.radarZoom = 1;
		radar.radarMaxDistance = 60;

		ReferenceScript referrer = Tagged (new GameObject ("Referrer"), "Referrer").AddComponent<ReferenceScript> ();
		string[] keys = { "lion", "lioness", "bear", "buffalo", "zebra", "Rhino", "elephant", "fox", "cat", "deer", "snake", "wolf", "goat", "stag", "Civilian", "chicken", "barbarian1", "barbarian2", "cow", "rabbit", "mouse", "sheep", "Tyrannosaurus", "diplodocus", "parasaurolophus", "sabertooth", "stegosaurus", "velociraptor", "compsognathus" };
		// One sprite per key, in this order, with each key's own case, so "Rhino" and "Civilian"
		// stay capitalised.
		referrer.sprites = Array.ConvertAll (keys, k => new Sprite { name = k });

		GameObject prompt = Tagged (new GameObject ("ChallengePrompt"), "Tutorial");
		Text challenge = Label ("lbl_Challenge", prompt, "");
		foreach (string button in new[] { "AcceptBtn", "RejectBtn", "CloseBtn" }) {
			// All three buttons share the one challenge label.
			Child (button, prompt).AddComponent<TotorialListener> ().challengeText = challenge;
		}
		GameObject hint = Child ("TutorialHint", new GameObject ("Tutorial"));
		Label ("lbl_TutorialHint", hint, "Hunt the prey of the quest panel.");
		// The hint stays hidden until TutorialScript.Tutorial_StartUp shows it, which happens only
		// while the tutorial is not done. The script gets the panel by reference on the next line,
		// since a name lookup would skip an inactive object.
		hint.SetActive (false);
		hint.transform.parent.gameObject.AddComponent<TutorialScript> ().hintPanel = hint;

		GameObject loading = new GameObject ("LoadingLabel");
		LoadingMenuAdLabel adLabel = loading.AddComponent<LoadingMenuAdLabel> ();
		adLabel.labelBG = Child ("LoadingLabelBG", loading);
		adLabel.AdText = Label ("lbl_Ad", adLabel.labelBG, "");

		GameObject overlay = Tagged (new GameObject ("LevelComplete"), "LevelComplete");
		overlay.AddComponent<CanvasGroup> ();
		overlay.AddComponent<LevelCompleteFade> ();
		GameObject camera = new GameObject ("ParticleCamera");
		camera.AddComponent<Camera> ().orthographic = true;
		camera.AddComponent<ParticleCamera> ();
		// This is far from everything else built here: the 10-unit trigger box at (300, 0, 300)
		// overlaps nothing at the start.
		GameObject gravity = Place (new GameObject ("GravityZone"), 300, 300);
		Box (gravity, new Vector3 (10, 10, 10), true);
		gravity.AddComponent<ControlGravity> ();

		GameObject burrow = Tagged (Place (new GameObject ("Burrow"), 12, 0), "Burrow");
		Box (burrow, new Vector3 (3, 2, 3), true);
		burrow.AddComponent<BurrowsHandler> ();
		GameObject pool = Tagged (Place (new GameObject ("Pool"), -12, 0), "WaterPlaneMesh");
		Box (pool, new Vector3 (4, 1, 4), true);
		pool.AddComponent<PoolHandler> ();
		pool.AddComponent<DrinkingSupportController> ();
		// Scene copies of the two pick-ups on the z axis at -8 and -14; the prefab versions went
		// to SpawnManager above.
		Place (PowerUp ("AttackBuffItem", false), 0, -8);
		Place (PowerUp ("StealthModeItem", false), 0, -14);
		Place (Cage ("Cage"), 6, -6);
		// The carrion is a child of CarrionSpot, so it sits at (-6, 0, -6); it carries the
		// DeadAnimal tag and the trigger sphere, and the spot carries neither.
		GameObject carrion = Tagged (Child ("Carrion", Place (new GameObject ("CarrionSpot"), -6, -6)), "DeadAnimal");
		carrion.AddComponent<SphereCollider> ().isTrigger = true;
		carrion.AddComponent<CarrionController> ();

		Animal ("Sheep", 0, 22);
		Animal ("Goat", -30, 30);
		Animal ("Chicken", 30, -30);
		Animal ("Lion", 40, 40);
		Animal ("Bear", -40, -40);
		Animal ("Fox", 40, -10);
		Animal ("Wolf", -40, 10);
		Animal ("Civilian01_StickAttack", 50, 0);
		Animal ("Civilian02_StoneAttack", 0, -50);
		// The rest of the quests' animals, away from the start.
		Animal ("Stag", 25, 15);
		Animal ("Hare", -22, -18);
		Animal ("Cow", 18, -22);
		Animal ("Zebra", -15, 42);
		Animal ("Compsognathus", 20, 45);
		Animal ("Buffalo", -45, -15);
		Animal ("Rhino", -30, 50);
		Animal ("Elephant", 50, -35);
		Animal ("Tyrannosaurus", -55, 25);
		Animal ("Civilian01_StoneAttack", -50, -30);
		Animal ("Civilian01_ArrowAttack", 35, -45);
		// Companions appear only if the saved preferences unlocked them, at (-2, 0, -2) and (2, 0,
		// -2), beside the player, whose position is never moved from the origin.
		if (UserPrefs.supportAnimal1) {
			Companion (1, -2);
		}
		if (UserPrefs.supportAnimal2) {
			Companion (2, 2);
		}
		// This comes last, once the Manager's singletons and the HUD exist.
		SingeltonBase<MenuManager>.Instance.StartMenu ();
	}

	static GameObject Player () {
		GameObject player = Tagged (new GameObject ("Player"), "Player");
		Box (player, new Vector3 (1, 1, 2), false);
		// The Rigidbody makes solid contacts with the player send OnCollisionEnter, even when the
		// other side, such as a thrown stone, has no Rigidbody of its own.
		player.AddComponent<Rigidbody> ();
		Animator anim = player.AddComponent<Animator> ();
		foreach (string attack in new[] { "IsAttack1", "IsAttack2", "IsAttack3" }) {
			// Each attack clip lasts one second and calls deliverAttack halfway through.
			anim.AddClip (attack, 1f, false, Event (0.5f, "deliverAttack"));
		}
		// isEatFalse and isDigFalse fire at 0.95 s, just before their one-second clips end.
		anim.AddClip ("IsEat", 1f, false, Event (0.5f, "eatAnimal"), Event (0.95f, "isEatFalse"));
		anim.AddClip ("IsDig", 1f, false, Event (0.3f, "dustEffectOnDig"), Event (0.95f, "isDigFalse"));
		anim.AddClip ("IsSleep", 2f, false, Event (0f, "SleepEffect"));
		anim.AddClip ("IsHit2", 0.5f, false, Event (0.1f, "PlayHitSound"));
		player.AddComponent<PlayerController> ();
		player.AddComponent<MainWolf> ();
		// The hitbox is a child 1.5 units in front. The engine skips collider pairs under one
		// root, so the hitbox never triggers on the player's own box.
		GameObject hitbox = Child ("AttackHitbox", player);
		hitbox.transform.localPosition = new Vector3 (0, 0, 1.5f);
		Box (hitbox, Vector3.one, true);
		hitbox.AddComponent<AttackController> ();
		return player;
	}

	static void Hud () {
		GameObject hud = Tagged (new GameObject ("HUD"), "Hud");
		hud.AddComponent<HideHud> ();
		// Bars start full, because Bar sets fillAmount to 1.
		Bar ("HealthBar", hud, null);
		Bar ("HungerBar", hud, null);
		Label ("lbl_Coins", hud, "").gameObject.AddComponent<UpdateCoins> ();
		foreach (string label in new[] { "lbl_XP", "lbl_ExtraXP", "lbl_ExtraScore", "lbl_Stealth" }) {
			Label (label, hud, "");
		}
		foreach (string kind in new[] { "Eat", "Dig", "Drink" }) {
			// For "Eat" this makes EatPanel, tagged EatButtonPanel, holding EatBar, tagged
			// EatProgressBar. The panel gets a CanvasGroup at alpha 0, so all three panels start
			// invisible.
			Bar (kind + "Bar", Tagged (Child (kind + "Panel", hud), kind + "ButtonPanel"), kind + "ProgressBar").transform.parent.gameObject.AddComponent<CanvasGroup> ().alpha = 0;
		}

		GameObject panel = Tagged (Child ("QuestPanel", hud), "QuestPanel");
		panel.AddComponent<CanvasGroup> ();
		GameObject detail = Child ("QuestDetail", hud);
		detail.AddComponent<Animator> ();
		detail.AddComponent<DestroyQuestDetailPanel> ();
		detail.AddComponent<InstantiatePendingMenu> ();
		QuestUIListener quest = panel.AddComponent<QuestUIListener> ();
		quest.questDetail = detail;
		// Each field of QuestUIListener gets an element of its kind; the "qd" ones sit on the detail panel.
		foreach (var field in typeof (QuestUIListener).GetFields ()) {
			GameObject parent = field.Name.StartsWith ("qd") ? detail : panel;
			if (field.FieldType == typeof (Image)) {
				// Every Image gets a CanvasGroup of its own on the same object.
				GameObject target = Child (field.Name, parent);
				target.AddComponent<CanvasGroup> ();
				field.SetValue (quest, target.AddComponent<Image> ());
			} else if (field.FieldType == typeof (Text)) {
				field.SetValue (quest, Label (field.Name, parent, ""));
			} else if (field.FieldType == typeof (CanvasGroup)) {
				field.SetValue (quest, Child (field.Name, parent).AddComponent<CanvasGroup> ());
			} else if (field.FieldType == typeof (GameObject) && field.Name != "questDetail") {
				field.SetValue (quest, Child (field.Name, parent));
			}
		}
	}

	static GameObject StartMenu () {
		GameObject menu = Tagged (Engine.MakePrefab (new GameObject ("StartMenu")), "StartMenu");
		Child ("btn_Play", menu).AddComponent<OnClickHandlerScript> ();
		Child ("btn_Store", menu).AddComponent<OnClickHandlerScript> ();
		return menu;
	}

	static GameObject StoreMenu () {
		GameObject menu = Tagged (Engine.MakePrefab (new GameObject ("StoreMenu")), "StoreMenu");
		Tagged (Label ("lbl_CoinsStoreMenu", menu, "").gameObject, "lbl_CoinsStoreMenu");
		GameObject adRemoval = Tagged (Child ("sprite_PurchaseAddRemove", menu), "sprite_PurchaseAddRemove");
		Child ("removAds", adRemoval).AddComponent<StoreMenuListener> ();
		foreach (string button in new[] { "btn_Package1", "btn_Package2", "btn_Package3", "btn_Package4", "btn_Package5", "btn_Back" }) {
			Child (button, menu).AddComponent<StoreMenuListener> ();
		}
		return menu;
	}

	static GameObject UnlockPopup () {
		GameObject popup = Tagged (Engine.MakePrefab (new GameObject ("LevelAnimalUnlock")), "LevelAnimalUnlock");
		LevelAnimalUnlockScript script = popup.AddComponent<LevelAnimalUnlockScript> ();
		// lbl_Desc receives the label's GameObject, not the Text, because Tagged returns the
		// object.
		script.lbl_Desc = Tagged (Label ("lbl_LevelAnimalUnlock", popup, "").gameObject, "lbl_LevelAnimalUnlock");
		return popup;
	}

	/// <summary>An animal's prefab, built once a start and kept across reloads.</summary>
	static GameObject AnimalPrefab (string name) {
		// Asking for a name again returns the same object, so SpawnManager's fields and every
		// placed animal of that kind share one prefab.
		if (prefabs.ContainsKey (name)) {
			return prefabs [name];
		}
		GameObject animal = Engine.MakePrefab (new GameObject (name));
		Animator anim = animal.AddComponent<Animator> ();
		HealthBar (animal);
		// Civilians get a solid 0.5 sphere and no CharacterController. They attack through a
		// looping two-second clip whose event at 1.5 s calls AttackPlayer.
		if (Array.IndexOf (civilianNames, name) >= 0) {
			Tagged (animal, "CivilianAttack");
			animal.AddComponent<SphereCollider> ().radius = 0.5f;
			anim.AddClip ("isAttack", 2f, true, Event (1.5f, "AttackPlayer"));
			GameObject hand = Child ("Hand", animal);
			// At the height of the player's body, so that a throw can meet it.
			hand.transform.localPosition = new Vector3 (0, 0.5f, 0.8f);
			hand.SetActive (false);
			animal.AddComponent<CivilianAttackManager> ().throwAbleObject = hand;
		} else {
			animal.AddComponent<CharacterController> ();
			// Other animals get a 2.5-unit trigger sphere; GetComponent fetches the sphere just
			// added, which is the only one.
			animal.AddComponent<SphereCollider> ().isTrigger = true;
			animal.GetComponent<SphereCollider> ().radius = 2.5f;
			// For example, "Wolf" is in type2Names and becomes a Type2Animal with an attack event
			// at 0.5 s, while "Zebra" matches neither list and becomes Type3 with no attack clip.
			if (Array.IndexOf (type1Names, name) >= 0) {
				Tagged (animal, "Type1Animal");
				anim.AddClip ("IsAttack", 1f, true, Event (0.5f, "deliverAttackType1"));
				animal.AddComponent<Type1NPCAnimalController> ();
			} else if (Array.IndexOf (type2Names, name) >= 0) {
				Tagged (animal, "Type2Animal");
				anim.AddClip ("IsAttack", 1f, true, Event (0.5f, "deliverAttackType2"));
				animal.AddComponent<Type2NPCAnimalController> ();
			} else {
				Tagged (animal, "Type3Animal");
				animal.AddComponent<Type3NPCAnimalController> ();
			}
		}
		prefabs [name] = animal;
		return animal;
	}

	static void HealthBar (GameObject animal) {
		GameObject healthBar = Child ("HealthBar", animal);
		healthBar.AddComponent<Canvas> ();
		// A full bar: the slider starts at 1.
		healthBar.AddComponent<Slider> ().value = 1;
	}

	/// <summary>A meat-snatch animal: it only takes hits (MeatSnatchAnimalController).</summary>
	static GameObject Snatcher (string name) {
		// Tagged Type1Animal, but it has no Animator, CharacterController or attack clip, only a
		// trigger sphere of default size.
		GameObject animal = Tagged (Engine.MakePrefab (new GameObject (name)), "Type1Animal");
		animal.AddComponent<SphereCollider> ().isTrigger = true;
		HealthBar (animal);
		animal.AddComponent<MeatSnatchAnimalController> ();
		return animal;
	}

	static GameObject Cage (string name) {
		GameObject cage = Tagged (new GameObject (name), "Cage");
		// A solid 2-unit box. Build turns three of these into quest prefabs and leaves one in the
		// scene.
		Box (cage, new Vector3 (2, 2, 2), false);
		cage.AddComponent<CageController> ();
		return cage;
	}

	static void Animal (string name, float x, float z) {
		// Instantiate names the copy "Lion(Clone)"; the next line resets it to "Lion", so the
		// instance keeps the prefab's name.
		GameObject animal = (GameObject)UnityEngine.Object.Instantiate (AnimalPrefab (name), new Vector3 (x, 0, z), Quaternion.identity);
		animal.name = name;
	}

	static void Companion (int id, float x) {
		// Both companions sit at z = -2. The id chooses the tag, SupportPlayer1 or SupportPlayer2,
		// and becomes SupportController.childID.
		GameObject companion = Tagged (Place (new GameObject ("Companion" + id), x, -2), "SupportPlayer" + id);
		companion.AddComponent<Rigidbody> ();
		companion.AddComponent<SupportController> ().childID = id;
	}

	/// <summary>A pick-up: a prefab for SpawnManager, or a scene object.</summary>
	static GameObject PowerUp (string tag, bool prefab) {
		GameObject item = Tagged (new GameObject (tag), tag);
		// A prefab item leaves the scene before its components are added; they still belong to it
		// and are copied by Instantiate.
		if (prefab) {
			Engine.MakePrefab (item);
		}
		item.AddComponent<SphereCollider> ().isTrigger = true;
		item.AddComponent<PowerUpBO> ();
		return item;
	}

	static GameObject Thrown (string name) {
		// A solid 0.3 sphere with no Rigidbody, so a hit sends OnCollisionEnter only when the
		// other side, like the player, has one.
		GameObject thrown = Tagged (Engine.MakePrefab (new GameObject (name)), "ThrowObjects");
		thrown.AddComponent<SphereCollider> ().radius = 0.3f;
		thrown.AddComponent<ThrownFlight> ();
		return thrown;
	}

	static AudioClip[] Clips (string prefix, int count) {
		AudioClip[] clips = new AudioClip[count];
		// Names are the prefix plus the index: Clips("prey", 26) gives prey0 to prey25, and a
		// count of 0 gives an empty array.
		for (int i = 0; i < count; i++) {
			clips [i] = new AudioClip { name = prefix + i };
		}
		return clips;
	}

	static AnimationEvent Event (float time, string method) {
		// time is in seconds from the clip's start.
		return new AnimationEvent { time = time, functionName = method };
	}

	static GameObject Tagged (GameObject go, string tag) {
		go.tag = tag;
		return go;
	}

	static GameObject Place (GameObject go, float x, float z) {
		go.transform.position = new Vector3 (x, 0, z);
		return go;
	}

	static GameObject Child (string name, GameObject parent) {
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		// A zero local position puts the child exactly at its parent's position.
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	static Text Label (string name, GameObject parent, string text) {
		Text label = Child (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Image Bar (string name, GameObject parent, string tag) {
		GameObject bar = Child (name, parent);
		// A null tag leaves the bar untagged, as for HealthBar and HungerBar.
		if (tag != null) {
			Tagged (bar, tag);
		}
		Image image = bar.AddComponent<Image> ();
		image.fillAmount = 1;
		return image;
	}

	static void Box (GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
	}

	static T Find<T> (string name) where T : Component {
		// Build calls this only after Hud, which creates every name it looks up here.
		return GameObject.Find (name).GetComponent<T> ();
	}
}

/// <summary>
/// What the thrown prefabs' physics does in the engine: carries the stone or arrow forward from the
/// hand and removes it after a few seconds.
/// </summary>
public class ThrownFlight : MonoBehaviour {

	/// <summary>
	/// At 15 units a second for 3 seconds, a throw covers about 45 units; each 0.02 s engine step
	/// moves it 0.3 units along its forward axis.
	/// </summary>
	const float Speed = 15f, Life = 3f;

	void Start () {
		// The 3 seconds count from Start, which runs on the first engine step after the object is
		// instantiated.
		Destroy (gameObject, Life);
	}

	void FixedUpdate () {
		transform.position = transform.position + transform.forward * Speed * Time.deltaTime;
	}
}
