/*
 * Drives a scripted game session through text commands passed to Play.Run, such as touch, release,
 * tick and send, and checks the result by reading state back. The joystick is checked through the
 * player's transform, the dig and drink panels through CanvasGroup alpha and Image fill, the radar
 * through Engine.Draws, and purchases through UserPrefs and PreviewLabs.PlayerPrefs. Each test
 * calls Play.Start first. Tests that change a saved setting reload with Engine.LoadLevel before
 * acting. The last test starts Host.dll twice as separate processes that share one data directory,
 * so the second run can only see what the first one saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests {

	/// <summary>
	/// Returns the panel's CanvasGroup alpha, which the dig and drink tests compare with exactly 1
	/// (shown) or 0 (hidden).
	/// </summary>
	static float Alpha (string panel) {
		return Play.Get<CanvasGroup> (panel).alpha;
	}

	/// <summary>
	/// Returns the bar's Image.fillAmount, a fraction where 1 is a full bar.
	/// </summary>
	static float Fill (string bar) {
		return Play.Get<Image> (bar).fillAmount;
	}

	/// <summary>
	/// Collects the names of everything in Engine.Draws; the keys of that collection are screen
	/// rectangles, which the radar test checks separately.
	/// </summary>
	static string[] Blips () {
		return Engine.Draws.Select (d => d.Value.name).ToArray ();
	}

	[Fact]
	public void JoystickWalksForwardTurnsAndStopsOnRelease () {
		Play.Start ();
		Transform player = Play.Find ("Player").transform;
		// The drag from 640,360 to 640,460 is a straight 100-unit move along y, so after one
		// second the player must have gone past z=3 with almost no change in x.
		Play.Run ("touch 640 360");
		Play.Run ("touch 640 460");
		Play.Run ("tick 1");
		Assert.True (player.position.z > 3, "walked " + player.position.z);
		Assert.InRange (player.position.x, -0.1f, 0.1f);
		// A 100-unit drag along x from the same start must turn the player, leaving its yaw
		// between 15 and 35 degrees after one second.
		Play.Run ("touch 740 360");
		Play.Run ("tick 1");
		Assert.InRange (player.eulerAngles.y, 15f, 35f);
		// After release, one more tick must leave position and yaw exactly equal to before, so no
		// movement or turning carries on.
		Play.Run ("release");
		Vector3 stopped = player.position;
		float facing = player.eulerAngles.y;
		Play.Run ("tick 1");
		Assert.Equal (stopped, player.position);
		Assert.Equal (facing, player.eulerAngles.y);

		// Saved in another input mode, the joystick walks the player all the same.
		UserPrefs.accelerometerFactor = 1;
		// The level is reloaded and stepped once, so that the changed accelerometerFactor is in
		// effect before the same drag is repeated.
		Engine.LoadLevel (Level.Name);
		Engine.Step ();
		Play.Run ("touch 640 360");
		Play.Run ("touch 640 460");
		Play.Run ("tick 1");
		Assert.True (Play.Find ("Player").transform.position.z > 3);
	}

	[Fact]
	public void RunningCoversTwiceTheWalkAndTheCompanionKeepsUp () {
		Play.Start ();
		// Enabling the first companion and reloading is what makes Companion1 exist for the
		// distance check below.
		UserPrefs.supportAnimal1 = true;
		Engine.LoadLevel (Level.Name);
		Engine.Step ();
		Transform player = Play.Find ("Player").transform;
		Play.Run ("touch 640 360");
		Play.Run ("touch 640 460");
		Play.Run ("tick 1");
		float walked = player.position.z;
		// The ratio compares the second second's distance with the first's; for example, walking 4
		// and then a further 8 gives 2.0, inside 1.8 to 2.2.
		Play.Run ("send Player playerSpeed 0 1 10");
		Play.Run ("tick 1");
		Assert.InRange ((player.position.z - walked) / walked, 1.8f, 2.2f);
		Assert.InRange (Vector3.Distance (player.position, Play.Find ("Companion1").transform.position), 1.5f, 2.5f);
	}

	[Fact]
	public void DiggingAtABurrowDrainsTheBarThenCongratulatesWithA10SecondCooldown () {
		Play.Start ();
		// A second burrow elsewhere leaves the bar to the one the player is at.
		UnityEngine.Object.Instantiate (Play.Find ("Burrow"), new Vector3 (30, 0, 0), Quaternion.identity);
		Play.Run ("tick 10.1");
		Play.Place ("Player", 12, 0);
		Play.Run ("tick 0.1");
		Assert.Equal (1, Alpha ("DigPanel"));
		Play.Run ("send Manager OnDigDown");
		Play.Run ("tick 1");
		// One second into the hold the bar reads between 0.6 and 0.7. Releasing after 3.5 seconds
		// held in total must bring up the congratulations menu and hide the panel.
		Assert.InRange (Fill ("DigBar"), 0.6f, 0.7f);
		Play.Run ("tick 2.5");
		Play.Run ("send Manager OnDigUp");
		Assert.NotNull (Play.Find ("CongratulationsMenu(Clone)"));
		Assert.Equal (0, Alpha ("DigPanel"));

		// Returning 5.1 seconds after the dig must keep the panel hidden. Returning again at 10.7
		// seconds in total, just past ten, must show it with a full bar.
		Play.Place ("Player", 0, 0);
		Play.Run ("tick 5");
		Play.Place ("Player", 12, 0);
		Play.Run ("tick 0.1");
		Assert.Equal (0, Alpha ("DigPanel"));
		Play.Place ("Player", 0, 0);
		Play.Run ("tick 5.5");
		Play.Place ("Player", 12, 0);
		Play.Run ("tick 0.1");
		Assert.Equal (1, Alpha ("DigPanel"));
		Assert.Equal (1, Fill ("DigBar"));
	}

	[Fact]
	public void DrinkingAtAPoolDrainsTheBarWhileHeldAndRefillsOnRelease () {
		Play.Start ();
		// A second pool elsewhere leaves the bar to the one the player is at.
		UnityEngine.Object.Instantiate (Play.Find ("Pool"), new Vector3 (-30, 0, 0), Quaternion.identity);
		Play.Run ("tick 10.1");
		Play.Place ("Player", -12, 0);
		Play.Run ("tick 0.1");
		Assert.Equal (1, Alpha ("DrinkPanel"));
		Play.Run ("send Manager OnDrinkDown");
		Play.Run ("tick 2");
		// Two seconds of drinking only lowers the bar to 0.96 to 0.98, far slower than digging;
		// after release, a 0.1-second tick must restore it to exactly 1.
		Assert.InRange (Fill ("DrinkBar"), 0.96f, 0.98f);
		Play.Run ("send Manager OnDrinkUp");
		Play.Run ("tick 0.1");
		Assert.Equal (1, Fill ("DrinkBar"));
	}

	[Fact]
	public void AttackBuffPickupBuffsForAWhileAndTheItemRespawns () {
		Play.Start ();
		// Standing on 0,-8 for one tick picks up the item there. The player then moves away, so
		// the respawn at that same spot can be observed later.
		Play.Place ("Player", 0, -8);
		Play.Run ("tick 0.1");
		Play.Place ("Player", 0, 0);
		Assert.True (Variables.isAttackBuff);
		Assert.NotNull (Play.Find ("AttackBuffEffect(Clone)"));
		Assert.StartsWith ("Attack Power activated.", Play.Text ("lbl_LevelAnimalUnlock"));
		Assert.Null (Play.Find ("AttackBuffItem"));
		// Twenty seconds later the buff and its effect are gone and no item has come back yet;
		// after a further 40 seconds the item is back at 0,0,-8.
		Play.Run ("tick 20");
		Assert.False (Variables.isAttackBuff);
		Assert.Null (Play.Find ("AttackBuffEffect(Clone)"));
		Assert.Null (Play.Find ("AttackBuffItem(Clone)"));
		Play.Run ("tick 40");
		Assert.Equal (new Vector3 (0, 0, -8), Play.Find ("AttackBuffItem(Clone)").transform.position);
	}

	[Fact]
	public void StealthPickupAddsACountThatTheStealthButtonSpends () {
		Play.Start ();
		Play.Place ("Player", 0, -14);
		Play.Run ("tick 0.1");
		Play.Place ("Player", 0, 0);
		Assert.Equal (1, UserPrefs.stealthCounter);
		Assert.Equal ("1", Play.Text ("lbl_Stealth"));
		Assert.StartsWith ("Stealth Power +1.", Play.Text ("lbl_LevelAnimalUnlock"));
		Assert.Null (Play.Find ("StealthModeItem"));
		// Using stealth spends the single count, so the label shows 0, and the mode has ended by
		// 10.1 seconds.
		Play.Run ("send Manager useStealth");
		Assert.True (Variables.isStealth);
		Assert.Equal ("0", Play.Text ("lbl_Stealth"));
		Play.Run ("tick 10.1");
		Assert.False (Variables.isStealth);
	}

	[Fact]
	public void RadarShowsNearbyAnimalsAndThePlayerAndMovesOffScreenWhenPaused () {
		Play.Start ();
		Play.Run ("tick 0.1");
		Assert.Contains ("blipSheep", Blips ());
		Assert.Contains ("blipGoat", Blips ());
		Assert.Contains ("radar_Player", Blips ());
		// At 80 along z the sheep is out of range, so its blip must no longer be drawn.
		Play.Place ("Sheep", 0, 80);
		Play.Run ("tick 0.1");
		Assert.DoesNotContain ("blipSheep", Blips ());
		Play.Run ("send Radar pause");
		Play.Run ("tick 0.1");
		// While paused, every drawn rectangle must lie wholly left of and above the screen origin,
		// with both its right and bottom edges negative.
		Assert.All (Engine.Draws, d => Assert.True (d.Key.x + d.Key.width < 0 && d.Key.y + d.Key.height < 0));
		Play.Run ("send Radar resume");
		Play.Run ("tick 0.1");
		Rect player = Engine.Draws.First (d => d.Value.name == "radar_Player").Key;
		Assert.InRange (player.x, 0, Screen.width);
		Assert.InRange (player.y, 0, Screen.height);
	}

	[Fact]
	public void StoreSellsCoinsOnlyWhenPaidAndBackReturnsToTheStartMenu () {
		Play.Start ();
		Play.Run ("send btn_Store OnClick btn_Store");
		Play.Run ("tick 0.1");
		Assert.Null (Play.Find ("StartMenu(Clone)"));
		// Before SetPaidForTest, the package click adds nothing, and the Unlock and Removeads
		// sends through Program.Run must return text that starts with error.
		Play.Run ("send btn_Package1 BtnOnClick");
		Assert.Equal (0, UserPrefs.totalCoins);
		Assert.StartsWith ("error", Program.Run ("send btn_Package5 Unlock coins40000"));
		Assert.StartsWith ("error", Program.Run ("send removAds Removeads"));
		Assert.Equal (0, UserPrefs.totalCoins);
		Assert.False (UserPrefs.isIgnoreAds);
		// Once paid, package 1 adds 2500 coins, which must appear in UserPrefs, in
		// PreviewLabs.PlayerPrefs under totalCoins, and on the store label.
		BillingStore.SetPaidForTest (true);
		Play.Run ("send btn_Package1 BtnOnClick");
		Assert.Equal (2500, UserPrefs.totalCoins);
		Assert.Equal (2500, PreviewLabs.PlayerPrefs.GetInt ("totalCoins"));
		Assert.Equal ("2500", Play.Text ("lbl_CoinsStoreMenu"));
		// Calling Unlock directly with the id x must change neither the coins nor the ads flag.
		Play.Get<StoreMenuListener> ("btn_Package2").Unlock ("x");
		Assert.Equal (2500, UserPrefs.totalCoins);
		Assert.False (UserPrefs.isIgnoreAds);
		Play.Run ("send btn_Back BtnOnClick");
		Play.Run ("tick 0.1");
		Assert.Null (Play.Find ("StoreMenu(Clone)"));
		// Pressing Play after Back must record MAINMENU as the previous state, which shows that
		// Back returned to the start menu.
		Play.Run ("send btn_Play OnClick btn_Play");
		Assert.Equal (GameManager.GameState.MAINMENU, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
	}

	[Fact]
	public void RemovingAdsStopsAdsAndClearsTheLoadingLabel () {
		Play.Start ();
		Assert.Equal ("Any Purchase will remove ads", Play.Text ("lbl_Ad"));
		Play.Run ("send btn_Store OnClick btn_Store");
		Play.Run ("tick 0.1");
		Play.Run ("send removAds BtnOnClick");
		Assert.False (UserPrefs.isIgnoreAds);
		BillingStore.SetPaidForTest (true);
		Play.Run ("send removAds BtnOnClick");
		Assert.True (UserPrefs.isIgnoreAds);
		Assert.Null (Play.Find ("removAds"));
		// The ad count is taken after the purchase. A health drop of 100 followed by 4.1 seconds
		// must add no ad and leave no loading label.
		int shown = AdNetwork.Shown.Count;
		Play.Run ("send Manager healthDecrease 100");
		Play.Run ("tick 4.1");
		Assert.Equal (shown, AdNetwork.Shown.Count);
		Assert.Null (Play.Find ("LoadingLabelBG"));
	}

	[Fact]
	public void AcceptingTheChallengeTakes20SecondsOffTheLevelRejectingTakesNone () {
		// Both answers run inside one test, and each starts from its own Play.Start.
		foreach (bool accept in new[] { true, false }) {
			Play.Start ();
			Play.Run ("send " + (accept ? "AcceptBtn" : "RejectBtn") + " OnClick");
			Play.Run ("tick 0.1");
			Assert.Equal (accept, Constants.ChallengeState);
			Assert.Null (Play.Find ("ChallengePrompt"));
			// After 101 seconds, pressing Play reveals the state it interrupts: TIMEOVER when the
			// challenge was accepted, still GAMEPLAY when it was rejected.
			Play.Run ("tick 101");
			Play.Run ("send btn_Play OnClick btn_Play");
			Assert.Equal (accept ? GameManager.GameState.TIMEOVER : GameManager.GameState.GAMEPLAY,
				SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
		}
	}

	[Fact]
	public void ClosingTheQuestDetailAfterALevelUpShowsTheUnlockPopupHintAndAd () {
		Play.Start ();
		// Saving 200 XP must flag an animal unlock before the quest detail is closed.
		Play.Run ("send Manager saveExp 200");
		Assert.True (Variables.animalUnlock);
		Play.Run ("send QuestDetail onBtnClick");
		Assert.Contains ("LevelEnd", AdNetwork.Shown);
		Assert.NotNull (Play.Find ("TutorialHint"));
		// The unlock popup must be absent at 1.9 seconds and showing by 2.1 seconds, which
		// brackets a delay of about two seconds.
		Play.Run ("tick 1.9");
		Assert.Null (Play.Find ("LevelAnimalUnlock(Clone)"));
		Play.Run ("tick 0.2");
		Assert.Equal ("You have unlocked Wolf", Play.Text ("lbl_LevelAnimalUnlock"));
		Play.Run ("send LevelAnimalUnlock(Clone) BtnOnClick");
		Play.Run ("tick 0.1");
		Assert.Null (Play.Find ("LevelAnimalUnlock(Clone)"));
	}

	[Fact]
	public void CoinsFromAKillAndEatingAreKeptAcrossARestart () {
		// A fresh directory under the temp path keeps this test's save data apart from other runs.
		string dir = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));
		// The README's example: the quest sheep is chased, bitten twice and eaten up.
		string chase = "touch 640 360\ntouch 640 460\ntick ", bite = "\nrelease\nsend Player playerAttack\ntick ", eat = "send Player playerEat\ntick 1.5\n";
		// The script is joined with newlines: an 8-second chase then a bite, a 1.5-second chase
		// then a bite, a 0.3-second chase, three eats of 1.5 seconds each, and finally show.
		string play = chase + "8" + bite + "1.2\n" + chase + "1.5" + bite + "1.5\n" + chase + "0.3\nrelease\n" + eat + eat + eat + "show";
		Assert.Contains ("lbl_Coins: 40", Host (dir, play.Split ('\n')));
		// A second process given only show and the same directory must still report 40 coins, so
		// the amount can only have come from saved data.
		Assert.Contains ("lbl_Coins: 40", Host (dir, "show"));
	}

	static string Host (string dir, params string[] commands) {
		// Host.dll is looked for beside the assembly that holds Program and is launched through
		// dotnet.
		string host = Path.Combine (Path.GetDirectoryName (typeof (Program).Assembly.Location), "Host.dll");
		var start = new ProcessStartInfo ("dotnet", "\"" + host + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
		};
		// Both runs receive the same directory through GAME_DATA_DIR.
		start.Environment ["GAME_DATA_DIR"] = dir;
		using (Process process = Process.Start (start)) {
			// Standard input is closed after writing so the host sees the end of input. Reading
			// the output to the end before WaitForExit stops a full output pipe from stalling the
			// child process.
			process.StandardInput.Write (string.Join ("\n", commands) + "\n");
			process.StandardInput.Close ();
			string output = process.StandardOutput.ReadToEnd ();
			process.WaitForExit ();
			return output;
		}
	}
}
