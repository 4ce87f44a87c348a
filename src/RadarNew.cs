/*
 * Draws a minimap radar through OnGUI: a background texture, the player, and one blip for each
 * tagged object whose cleaned name matches a known prefab name and lies within radarMaxDistance.
 * Tag searches run only while searchFlag is true. setSearchFlag sets it and clears it one second
 * later, so the cached arrays are refreshed every frame for about a second after each call and are
 * reused unchanged afterwards. Each search strips "(Clone)" from the found objects' names in
 * place, renaming them in the scene. drawBlip turns each object's offset from centerObject into a
 * position rotated by the player's heading. pause and resume move the whole radar off screen and
 * back.
 */
using UnityEngine;

public class RadarNew : MonoBehaviour {
	
	public Texture blipPlayer;

	public Texture blipFOV;

	public Texture blipLion;
	
	public Texture blipLioness;

	public Texture blipBear;
	
	public Texture blipBuffalo;
	
	public Texture blipZebra;
	
	public Texture blipElephant;
	
	public Texture blipRhino;

	public Texture blipFox;

	public Texture blipCat;

	public Texture blipSnake;
	
	public Texture blipDeer;

	public Texture blipWolf;

	public Texture blipHare;

	public Texture blipRat;

	public Texture blipStag;

	public Texture blipSheep;

	public Texture blipGoat;

	public Texture blipCompsognathus;

	public Texture blipDiplodocus;

	public Texture blipParasaurolophus;

	public Texture blipStegosaurus;

	public Texture blipVelociraptor;

	public Texture blipSabertooth;

	public Texture blipTyrannosaurus;

	public Texture blipChicken;

	public Texture blipCow;

	public Texture blipCivilian01;

	public Texture blipCivilian02;

	public Texture blipWoman;

	public Texture radarBG;

	/// <summary>
	/// Start overwrites this with the transform of the object tagged "Player".
	/// </summary>
	public Transform centerObject;
	
	/// <summary>
	/// Multiplies world distance into pixel offset, together with the screen-size ratio applied in
	/// drawBlip.
	/// </summary>
	public float radarZoom;

	private string removeString;
	/// <summary>
	/// Scratch value shared by all search loops; it holds the position of "(Clone)" in the name
	/// currently being cleaned.
	/// </summary>
	private int index;

	private string tagFilter1 = "Type1Animal";
	private string tagFilter2 = "Type2Animal";
	private string tagFilter3 = "Type3Animal";
	private string tagFilter4 = "Eatable";
	private string tagFilter5 = "CivilianAttack";
	
	private float radarXAdjustRatio;

	private float radarYAdjustRatio;

	private float radarX; // x coordinate of the boundary of the radar

	private float radarY; // y coordinate of the boundary of the radar

	private float radarUpdatedX;

	private float radarUpdatedY;

	private int originalBGLength;

	private int originalBGHeight;

	private float radarBGSize;

	private float radarBlipPos;

	private float radarBlipSize;

	private float radarUpdatedBlipSize;

	private float playerBlipPos;

	private float playerBlipSize;

	private float playerUpdatedBlipSize;

	private float playerFOVBlipPosX;

	private float playerFOVBlipPosY;

	private float playerFOVBlipSize;

	/// <summary>
	/// Compared against world-space distance, not pixels, so zoom does not change which objects
	/// appear.
	/// </summary>
	public float radarMaxDistance; // max distance the radar can reach

	/// <summary>
	/// These arrays stay null until the first search, which the setSearchFlag call in Start
	/// arranges.
	/// </summary>
	private GameObject[] type1Animals;

	private GameObject[] type2Animals;

	private GameObject[] type3Animals;

	private GameObject[] civilians;

	private bool searchFlag;

	void Start () 
	{ // initialization
		centerObject = GameObject.FindWithTag ("Player").transform;
		removeString = "(Clone)";
		radarXAdjustRatio = 0.95f;
		radarYAdjustRatio = 5.6f;
		radarBGSize = 3f;
		radarBlipSize = 35f;
		playerBlipSize = 10f;
		originalBGLength = 180;
		originalBGHeight = 183;
		playerBlipPos = 2.3f;
		radarBlipPos = 2.2f;
		playerFOVBlipPosX = 3f;
		playerFOVBlipPosY = 35f;
		playerFOVBlipSize = 20f;

		// Dividing by 0.95 makes this slightly negative; on a screen 1000 pixels wide it is 1000 -
		// 1052.6, or about -52.6, so the background starts just left of the screen edge.
		radarX = Screen.width - Screen.width/radarXAdjustRatio;
		// On a screen 1080 pixels high, 1080 / 5.6 puts the top of the radar at about 193.
		radarY = Screen.height/radarYAdjustRatio;
		radarUpdatedX = Screen.width/radarBGSize;
		radarUpdatedY = Screen.height/radarBGSize;
		// On a screen 1920 pixels wide, an animal blip is 1920/35, about 54.9 pixels, and the
		// player blip is 1920/25, or 76.8 pixels.
		radarUpdatedBlipSize = Screen.width/radarBlipSize;
		playerUpdatedBlipSize = Screen.width/(radarBlipSize-playerBlipSize);
		// The flag is raised here so that the first OnGUI calls fill the cached arrays.
		setSearchFlag ();
	}


	void OnGUI () 
	{ //Here comes the GUI stuff

		// The background occupies a third of the screen in each direction, and ScaleToFit keeps
		// the texture's aspect ratio inside that rect.
		GUI.DrawTexture(new Rect(radarX,radarY,Screen.width/radarBGSize,Screen.height/radarBGSize), radarBG, ScaleMode.ScaleToFit);
			drawBlip (centerObject.gameObject, blipPlayer);
			// The player is drawn twice with different textures; the texture-name checks in
			// drawBlip decide which of its draw calls fire for each one.
			drawBlip (centerObject.gameObject, blipFOV);
			DrawBlipsForType1 (tagFilter1);
			DrawBlipsForType2 (tagFilter2);
			DrawBlipsForType3 (tagFilter3);
			DrawBlipsForCivilians (tagFilter5);
	}

	/// <summary>
	/// Public so that other code can force a fresh search, for example after spawning; each call
	/// schedules its own reset one second later.
	/// </summary>
	public void setSearchFlag(){
		searchFlag = true;
		Invoke ("resetSearchFlag", 1);
	}

	void resetSearchFlag(){
		searchFlag = false;
	}

	void DrawBlipsForCivilians(string tagName)
	{
		// Tag searches allocate and scan the scene, so they run only during the one-second window
		// opened by setSearchFlag.
		if (searchFlag) {// refresh once per trigger of 
			civilians = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < civilians.Length; i++) {
				index = (civilians [i].name).IndexOf (removeString);
				civilians [i].name = (index < 0) ? civilians [i].name : (civilians [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		// Stick-attack civilians carry the Type2Animal tag and are drawn by DrawBlipsForType2, not
		// here.
		for(int i = 0; i < civilians.Length; i++){
			if(civilians[i].gameObject != null && civilians [i].name.Equals ("Civilian01_ArrowAttack"))
			{

				drawBlip (civilians[i], blipCivilian01);

			}else if(civilians[i].gameObject != null && civilians [i].name.Equals ("Civilian01_StoneAttack"))
			{
			
				drawBlip (civilians[i], blipCivilian01);

			}else if(civilians[i].gameObject != null && civilians [i].name.Equals ("Civilian02_ArrowAttack"))
			{
			
				drawBlip (civilians[i], blipCivilian02);

			}else if(civilians[i].gameObject != null && civilians [i].name.Equals ("Civilian02_StoneAttack"))
			{
			
				drawBlip (civilians[i], blipCivilian02);

			}else if(civilians[i].gameObject != null && civilians [i].name.Equals ("Woman_ArrowAttack"))
			{

				drawBlip (civilians[i], blipWoman);

			}else if(civilians[i].gameObject != null && civilians [i].name.Equals ("Woman_StoneAttack"))
			{

				drawBlip (civilians[i], blipWoman);

			}
		}
	}

	void DrawBlipsForType1 (string tagName)
	{
		if (searchFlag) {// refresh once per trigger of 
			type1Animals = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < type1Animals.Length; i++) {
				index = (type1Animals [i].name).IndexOf (removeString);
				type1Animals [i].name = (index < 0) ? type1Animals [i].name : (type1Animals [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < type1Animals.Length; i++) {
			// An animal destroyed since the last search is skipped, as the civilians' draw does.
			if (type1Animals [i] == null) continue;
			if (type1Animals [i].name.Equals ("Lion")) {
				drawBlip (type1Animals [i], blipLion);
			} else if (type1Animals [i].name.Equals ("Bear")) {
				drawBlip (type1Animals [i], blipBear);
			} else if (type1Animals [i].name.Equals ("Elephant")) {
				drawBlip (type1Animals [i], blipElephant);
			} else if (type1Animals [i].name.Equals ("Rhino")) {
				drawBlip (type1Animals [i], blipRhino);
			} else if (type1Animals [i].name.Equals ("Tyrannosaurus")) {
				drawBlip (type1Animals [i], blipTyrannosaurus);
			} else if (type1Animals [i].name.Equals ("Compsognathus")) {
				drawBlip (type1Animals [i], blipCompsognathus);
			} else if (type1Animals [i].name.Equals ("Sabertooth")) {
				drawBlip (type1Animals [i], blipSabertooth);

			}
		}
	}

	void DrawBlipsForType2 (string tagName)
	{
		if (searchFlag) { // refresh once per trigger of 
			type2Animals = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < type2Animals.Length; i++) {
				index = (type2Animals [i].name).IndexOf (removeString);
				type2Animals [i].name = (index < 0) ? type2Animals [i].name : (type2Animals [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < type2Animals.Length; i++) {
			// Unity's overloaded == reports destroyed objects as null, so these skips cover
			// objects removed since the last search.
			if (type2Animals [i] == null) continue;
			if (type2Animals [i].name.Equals ("Fox")) {
				drawBlip (type2Animals [i], blipFox);
			} else if (type2Animals [i].name.Equals ("Cow")) {
				drawBlip (type2Animals [i], blipCow);
			} else if (type2Animals [i].name.Equals ("Wolf")) {
				drawBlip (type2Animals [i], blipWolf);
			} else if (type2Animals [i].name.Equals ("Civilian01_StickAttack")) {
				drawBlip (type2Animals [i], blipCivilian01);
			} else if (type2Animals [i].name.Equals ("Civilian02_StickAttack")) {
				drawBlip (type2Animals [i], blipCivilian02);
			} else if (type2Animals [i].name.Equals ("Woman_StickAttack")) {
				drawBlip (type2Animals [i], blipWoman);
			}
		}
	}
	void DrawBlipsForType3 (string tagName)
	{
		if (searchFlag) { // refresh once per trigger of 
			type3Animals = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < type3Animals.Length; i++) {
				index = (type3Animals [i].name).IndexOf (removeString);
				type3Animals [i].name = (index < 0) ? type3Animals [i].name : (type3Animals [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < type3Animals.Length; i++) {
			if (type3Animals [i] == null) continue;
			if (type3Animals [i].name.Equals ("Zebra")) {
				drawBlip (type3Animals [i], blipZebra);
			} else if (type3Animals [i].name.Equals ("Buffalo")) {
				drawBlip (type3Animals [i], blipBuffalo);
			} else if (type3Animals [i].name.Equals ("Stag")) {
				drawBlip (type3Animals [i], blipStag);
			} else if (type3Animals [i].name.Equals ("Chicken")) {
				drawBlip (type3Animals [i], blipChicken);
			} else if (type3Animals [i].name.Equals ("Goat")) {
				drawBlip (type3Animals [i], blipGoat);
			} else if (type3Animals [i].name.Equals ("Sheep")) {
				drawBlip (type3Animals [i], blipSheep);
			} else if (type3Animals [i].name.Equals ("Hare")) {
				drawBlip (type3Animals [i], blipHare);
			} 
		}
	}

	/// <summary>
	/// Works in the ground plane only, using x and z. It draws up to three textures for the same
	/// object, chosen only by substrings in the texture's asset name.
	/// </summary>
	void drawBlip (GameObject go, Texture aTexture)
	{
	
		// distance between target and player then the angle between the two
		Vector3 targetPos = centerObject.position;
		Vector3 agentPos = go.transform.position;
		float dist = Vector3.Distance (targetPos, agentPos);

		float dx = targetPos.x - agentPos.x;
		float dz = targetPos.z - agentPos.z;
		// Atan2(dx, dz) gives the heading from the object to the player. Subtracting 270 and the
		// player's yaw turns this into screen space that rotates with the player. Example with yaw
		// 0: an object 10 units ahead along +z gives dx 0 and dz -10, so Atan2 is 180 and the
		// angle is -90. Cos is then 0 and sin is -1, so the blip sits 10 units above centre,
		// because GUI y grows downward.
		float angleTarget = Mathf.Rad2Deg * Mathf.Atan2 (dx, dz) - 270 - centerObject.eulerAngles.y;
		
		// coordinates of the icon then scales the position and clip it.
		float tempBlipX = dist * Mathf.Cos (angleTarget * Mathf.Deg2Rad); // horizontal pixel displacement for icon relative to map 
		float tempBlipY = dist * Mathf.Sin (angleTarget * Mathf.Deg2Rad);// vertical pixel displacement for icon relative to map
		 

		// The pixel scale is radarZoom times radarUpdatedY/183. On a screen 900 pixels high that
		// is 300/183, about 1.64, so with zoom 1 an object 10 units away lands about 16.4 pixels
		// from centre.
		tempBlipX = tempBlipX * radarZoom * (radarUpdatedY / originalBGHeight); // position of the icon on the map
		tempBlipY = tempBlipY * radarZoom * (radarUpdatedY / originalBGHeight);
		
		// The player's own distance is 0, so the player's blips pass this check whenever
		// radarMaxDistance is not negative.
		if (dist <= radarMaxDistance) { // check if it's with the circle
			if (aTexture.name.Contains("Player")){
				// Player blips use a divisor of 2.3 instead of 2.2, which offsets them from the
				// animal blips to allow for their larger size.
				GUI.DrawTexture (new Rect (radarX + radarUpdatedX/playerBlipPos + tempBlipX, radarY + radarUpdatedY/playerBlipPos + tempBlipY, (playerUpdatedBlipSize), (playerUpdatedBlipSize)), aTexture); // draw the icon

			}
			if(!aTexture.name.Contains("radar"))
			{
				GUI.DrawTexture (new Rect (radarX + radarUpdatedX/radarBlipPos + tempBlipX, radarY + radarUpdatedY/radarBlipPos + tempBlipY, (radarUpdatedBlipSize), (radarUpdatedBlipSize)), aTexture); // draw the icon

			}
			if(aTexture.name.Contains("arrow"))
			{
				GUI.DrawTexture (new Rect (radarX + radarUpdatedX/playerFOVBlipPosX + tempBlipX, radarY + radarUpdatedY/playerFOVBlipPosY + tempBlipY, (Screen.width/(playerFOVBlipSize-playerBlipSize)), (Screen.width/(playerFOVBlipSize-playerBlipSize))), aTexture); // draw the icon

			}
		}		
	}
	
	public void pause () {
		// -1220 is far enough off screen for the background, and blips follow it because drawBlip
		// offsets every draw from radarX and radarY.
		radarX = -1220f;
		radarY = -1220f;
	}
	
	public void resume () {
		// This recomputes from the current screen size, but the sizes cached in Start are not
		// recomputed.
		radarX = Screen.width - (Screen.width / radarXAdjustRatio);
		radarY = Screen.height / radarYAdjustRatio;
	}
}
