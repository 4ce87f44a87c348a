/*
 * Keeps the game state and the level countdown, plays state sounds through SoundManager, saves
 * preferences on quit and passes purchases on to the store menu.
 */
using UnityEngine;

/// <summary>
/// The game's state, its sounds, the level's countdown and purchases.
/// </summary>
public class GameManager : SingeltonBase<GameManager> {

	public enum SoundState { BUTTONCLICKSOUND, HITSOUND, PLAYERDEATHSOUND, QUESTCOMPLETIONSOUND, WATERSPLASHSOUND }
	public enum GameState { MAINMENU, STORE, GAMEPLAY, CRASHED, TIMEOVER }

	private SoundState soundState;
	private GameState gameState = GameState.MAINMENU;
	private GameState previousGameState = GameState.MAINMENU;
	private float remainingTime;

	void Start () {
		// Episode and level are 1-based; the defaults of 1 and 1 read timePerLevel[0, 0].
		remainingTime = Constants.timePerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1];
	}

	void Update () {
		// The level's time runs only during gameplay.
		if (gameState != GameState.GAMEPLAY)
			return;
		remainingTime -= Time.deltaTime;
		// When time runs out, it stays at 0 and the state becomes TIMEOVER, after which Update
		// returns early.
		if (remainingTime <= 0) {
			remainingTime = 0;
			previousGameState = gameState;
			gameState = GameState.TIMEOVER;
		}
	}

	public void ChangeState (SoundState sound) {
		soundState = sound;
		SingeltonBase<SoundManager>.Instance.PlayStateSound (sound);
	}

	public void ChangeState (SoundState sound, GameState state) {
		ChangeState (sound);
		// The old state is saved first, so GetPreviousGameState names the state just left; the
		// one-argument overload changes neither state.
		previousGameState = gameState;
		gameState = state;
	}

	public SoundState GetSoundState () {
		return soundState;
	}

	public GameState GetPreviousGameState () {
		return previousGameState;
	}

	public void AddTime (float seconds) {
		remainingTime += seconds;
	}

	// Coins from kills and eating are kept in memory until here.
	void OnApplicationQuit () {
		UserPrefs.Save ();
	}

	public void PurchasePackage (string id) {
		if (!BillingStore.Purchase (id))
			return;
		GameObject storeMenu = GameObject.FindWithTag ("StoreMenu");
		// If no store menu is open, a successful purchase updates no menu.
		if (storeMenu != null)
			storeMenu.GetComponentInChildren<StoreMenuListener> ().Unlock (id);
	}
}
