using UnityEngine;

/// <summary>
/// Draws a radar in OnGUI, with the player at the centre and icons for tagged animals and civilians
/// within radarMaxDistance.
/// </summary>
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

	public Transform centerObject;
	
	public float radarZoom;

	private string removeString;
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

	public float radarMaxDistance; // max distance the radar can reach

	private GameObject[] gos1;

	private GameObject[] gos2;

	private GameObject[] gos3;

	private GameObject[] gos4;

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

		// With a ratio of 0.95, this is negative: on a 1000 px wide screen it is about -52.6, so
		// the radar starts slightly off the left edge.
		radarX = Screen.width - Screen.width/radarXAdjustRatio;
		radarY = Screen.height/radarYAdjustRatio;
		radarUpdatedX = Screen.width/radarBGSize;
		radarUpdatedY = Screen.height/radarBGSize;
		radarUpdatedBlipSize = Screen.width/radarBlipSize;
		// The player icon is Screen.width/25; for example, 40 px on a 1000 px screen, against 28.6
		// px for other icons.
		playerUpdatedBlipSize = Screen.width/(radarBlipSize-playerBlipSize);
		setSearchFlag ();
	}


	void OnGUI () 
	{ //Here comes the GUI stuff

		// The background is drawn first so the icons painted afterward appear on top of it.
		GUI.DrawTexture(new Rect(radarX,radarY,Screen.width/radarBGSize,Screen.height/radarBGSize), radarBG, ScaleMode.ScaleToFit);
			drawBlip (centerObject.gameObject, blipPlayer);
			drawBlip (centerObject.gameObject, blipFOV);
			DrawBlipsForType1 (tagFilter1);
			DrawBlipsForType2 (tagFilter2);
			DrawBlipsForType3 (tagFilter3);
			DrawBlipsForCivilians (tagFilter5);
	}

	public void setSearchFlag(){
		searchFlag = true;
		// Lets the tag searches run for one second; after that, the arrays they cached are reused
		// on every draw call.
		Invoke ("resetSearchFlag", 1);
	}

	void resetSearchFlag(){
		searchFlag = false;
	}

	void DrawBlipsForCivilians(string tagName)
	{
		if (searchFlag) {// refresh once per trigger of 
			gos4 = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < gos4.Length; i++) {
				index = (gos4 [i].name).IndexOf (removeString);
				// The object is renamed in the scene, so later lookups by name see it without
				// "(Clone)".
				gos4 [i].name = (index < 0) ? gos4 [i].name : (gos4 [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		// The arrays stay empty until the first search runs. Objects destroyed after that search
		// stay in the cached array until the next one.
		for(int i = 0; i < gos4.Length; i++){
			if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Civilian01_ArrowAttack"))
			{

				drawBlip (gos4[i], blipCivilian01);

			}else if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Civilian01_StoneAttack"))
			{
			
				drawBlip (gos4[i], blipCivilian01);

			}else if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Civilian02_ArrowAttack"))
			{
			
				drawBlip (gos4[i], blipCivilian02);

			}else if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Civilian02_StoneAttack"))
			{
			
				drawBlip (gos4[i], blipCivilian02);

			}else if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Woman_ArrowAttack"))
			{

				drawBlip (gos4[i], blipWoman);

			}else if(gos4[i].gameObject != null && gos4 [i].name.Equals ("Woman_StoneAttack"))
			{

				drawBlip (gos4[i], blipWoman);

			}
		}
	}

	void DrawBlipsForType1 (string tagName)
	{
		if (searchFlag) {// refresh once per trigger of 
			gos1 = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < gos1.Length; i++) {
				index = (gos1 [i].name).IndexOf (removeString);
				gos1 [i].name = (index < 0) ? gos1 [i].name : (gos1 [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < gos1.Length; i++) {
			// An animal destroyed since the last search is skipped, as the civilians' draw does.
			if (gos1 [i] == null) continue;
			if (gos1 [i].name.Equals ("Lion")) {
				drawBlip (gos1 [i], blipLion);
			} else if (gos1 [i].name.Equals ("Bear")) {
				drawBlip (gos1 [i], blipBear);
			} else if (gos1 [i].name.Equals ("Elephant")) {
				drawBlip (gos1 [i], blipElephant);
			} else if (gos1 [i].name.Equals ("Rhino")) {
				drawBlip (gos1 [i], blipRhino);
			} else if (gos1 [i].name.Equals ("Tyrannosaurus")) {
				drawBlip (gos1 [i], blipTyrannosaurus);
			} else if (gos1 [i].name.Equals ("Compsognathus")) {
				drawBlip (gos1 [i], blipCompsognathus);
			} else if (gos1 [i].name.Equals ("Sabertooth")) {
				drawBlip (gos1 [i], blipSabertooth);

			}
		}
	}

	void DrawBlipsForType2 (string tagName)
	{
		if (searchFlag) { // refresh once per trigger of 
			gos2 = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < gos2.Length; i++) {
				index = (gos2 [i].name).IndexOf (removeString);
				gos2 [i].name = (index < 0) ? gos2 [i].name : (gos2 [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < gos2.Length; i++) {
			if (gos2 [i] == null) continue;
			if (gos2 [i].name.Equals ("Fox")) {
				drawBlip (gos2 [i], blipFox);
			} else if (gos2 [i].name.Equals ("Cow")) {
				drawBlip (gos2 [i], blipCow);
			} else if (gos2 [i].name.Equals ("Wolf")) {
				drawBlip (gos2 [i], blipWolf);
			} else if (gos2 [i].name.Equals ("Civilian01_StickAttack")) {
				drawBlip (gos2 [i], blipCivilian01);
			} else if (gos2 [i].name.Equals ("Civilian02_StickAttack")) {
				drawBlip (gos2 [i], blipCivilian02);
			} else if (gos2 [i].name.Equals ("Woman_StickAttack")) {
				drawBlip (gos2 [i], blipWoman);
			}
		}
	}
	void DrawBlipsForType3 (string tagName)
	{
		if (searchFlag) { // refresh once per trigger of 
			gos3 = GameObject.FindGameObjectsWithTag (tagName); // search once
			for (int i = 0; i < gos3.Length; i++) {
				index = (gos3 [i].name).IndexOf (removeString);
				gos3 [i].name = (index < 0) ? gos3 [i].name : (gos3 [i].name).Remove (index, removeString.Length); // *use this when more that one instances of a gameobject is present
			}
		}
		for (int i = 0; i < gos3.Length; i++) {
			if (gos3 [i] == null) continue;
			if (gos3 [i].name.Equals ("Zebra")) {
				drawBlip (gos3 [i], blipZebra);
			} else if (gos3 [i].name.Equals ("Buffalo")) {
				drawBlip (gos3 [i], blipBuffalo);
			} else if (gos3 [i].name.Equals ("Stag")) {
				drawBlip (gos3 [i], blipStag);
			} else if (gos3 [i].name.Equals ("Chicken")) {
				drawBlip (gos3 [i], blipChicken);
			} else if (gos3 [i].name.Equals ("Goat")) {
				drawBlip (gos3 [i], blipGoat);
			} else if (gos3 [i].name.Equals ("Sheep")) {
				drawBlip (gos3 [i], blipSheep);
			} else if (gos3 [i].name.Equals ("Hare")) {
				drawBlip (gos3 [i], blipHare);
			} 
		}
	}

	/// <summary>
	/// Converts the object's distance and heading relative to the player into a screen offset from
	/// the radar's centre.
	/// </summary>
	void drawBlip (GameObject go, Texture aTexture)
	{
	
		// distance between target and player then the angle between the two
		Vector3 targetPos = centerObject.position;
		Vector3 agentPos = go.transform.position;
		float dist = Vector3.Distance (targetPos, agentPos);

		float dx = targetPos.x - agentPos.x;
		float dz = targetPos.z - agentPos.z;
		// Subtracting the player's yaw makes the radar turn with the player's facing. The extra
		// 270 degrees lines up this angle with the screen axes.
		float angleTarget = Mathf.Rad2Deg * Mathf.Atan2 (dx, dz) - 270 - centerObject.eulerAngles.y;
		
		// coordinates of the icon then scales the position and clip it.
		float tempBlipX = dist * Mathf.Cos (angleTarget * Mathf.Deg2Rad); // horizontal pixel displacement for icon relative to map 
		float tempBlipY = dist * Mathf.Sin (angleTarget * Mathf.Deg2Rad);// vertical pixel displacement for icon relative to map
		 

		// Both axes use the height ratio, so the spacing between icons stays in proportion even
		// when width and height differ.
		tempBlipX = tempBlipX * radarZoom * (radarUpdatedY / originalBGHeight); // position of the icon on the map
		tempBlipY = tempBlipY * radarZoom * (radarUpdatedY / originalBGHeight);
		
		if (dist <= radarMaxDistance) { // check if it's with the circle
			// Texture names decide how an icon is drawn. A name containing "Player" is drawn
			// twice, once at the player position and once at the general icon position, unless it
			// also contains "radar".
			if (aTexture.name.Contains("Player")){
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
		// Moves the radar far off screen rather than turning it off, so OnGUI and the searches
		// keep running.
		radarX = -1220f;
		radarY = -1220f;
	}
	
	public void resume () {
		// Recomputes from the current screen size, so this also picks up any resolution change
		// since Start.
		radarX = Screen.width - (Screen.width / radarXAdjustRatio);
		radarY = Screen.height / radarYAdjustRatio;
	}
}
