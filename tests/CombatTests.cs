/*
 * Drives a loaded scene through Play's command strings ("send" a message, "tick" seconds, "touch"
 * and "release" the screen) and checks combat, eating, respawning, health and companion behaviour
 * by reading back UI widgets, UserPrefs, PlayerPrefs and scene objects. The helpers Health and
 * Fill read bars, while Attack, Kill and EatUp send player actions and advance time. Every test
 * calls Play.Start first. The coin and XP totals are asserted as absolute values, so they hold
 * only when each test begins from the state Play.Start sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests {

	static float Health (string name) {
		// Uses the value of the first Slider found under the named object; Kill treats a value
		// below 0.02 as an empty bar.
		return Play.Find (name).GetComponentInChildren<Slider> ().value;
	}

	static float Fill (string name) {
		return Play.Get<Image> (name).fillAmount;
	}

	static void Attack () {
		// The 1.2 second tick lets the attack play out before the caller reads any result.
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.2");
	}

	/// <summary>Hits the animal in front of the player until its health bar is empty.</summary>
	static void Kill (string name) {
		// The target is placed again at (0, 3) on every round, because it may have moved. The loop
		// allows at most six hits, and the assert after it fails when six hits do not empty the
		// bar.
		for (int i = 0; i < 6 && Health (name) >= 0.02f; i++) {
			Play.Place (name, 0, 3);
			Attack ();
		}
		Assert.True (Health (name) < 0.02f);
	}

	/// <summary>Eats the body in front of the player until it is gone.</summary>
	static void EatUp (string name) {
		// Stops after six bites or once the body is gone. It asserts nothing itself, so callers
		// check the result.
		for (int i = 0; i < 6 && Play.Find (name) != null; i++) {
			Play.Run ("send Player playerEat");
			Play.Run ("tick 1.2");
		}
	}

	[Theory]
	[InlineData ("Lion", 75, 35)]
	[InlineData ("Fox", 50, 14)]
	[InlineData ("Goat", 25, 16)]
	[InlineData ("Civilian02_StoneAttack", 0, 14)]
	public void KillingPaysCoinsAndXPOnce (string animal, int coins, int xp) {
		Play.Start ();
		Kill (animal);
		Assert.Equal (coins, UserPrefs.totalCoins);
		Assert.Equal ("+" + xp + "XP", Play.Text ("lbl_ExtraXP"));
		Assert.Equal (xp.ToString (), Play.Text ("lbl_XP"));
		Attack ();
		Assert.Equal (coins, UserPrefs.totalCoins);
		Assert.Equal (xp, PreviewLabs.PlayerPrefs.GetInt ("currentExp"));
	}

	[Fact]
	public void EatingABodyDissolvesItAndItRespawnsAMinuteLater () {
		Play.Start ();
		// The pose recorded at the start, not where the Goat is killed, is where it comes back.
		Vector3 spot = Play.Find ("Goat").transform.position;
		Kill ("Goat");
		EatUp ("Goat");
		Assert.Null (Play.Find ("Goat"));
		Play.Run ("tick 1");
		// One tick after the last bite, nothing named blipGoat is drawn any more.
		Assert.DoesNotContain (Engine.Draws, d => d.Value.name == "blipGoat");
		// Eating adds 5 coins and 2 XP on top of the Goat's kill reward.
		Assert.Equal (25 + 5, UserPrefs.totalCoins);
		Assert.Equal (16 + 2, PreviewLabs.PlayerPrefs.GetInt ("currentExp"));
		Play.Place ("Player", -20, 0);
		// Counting from the tick after eating, the Goat is still absent at 59 s and back at its
		// start spot by 60.5 s.
		Play.Run ("tick 58");
		Assert.Null (Play.Find ("Goat"));
		Play.Run ("tick 1.5");
		Assert.Equal (spot, Play.Find ("Goat").transform.position);

		// A body whose name is no listed species is eaten up all the same.
		Play.Place ("Player", 0, 0);
		Play.Find ("Sheep").name = "Sheep (1)";
		Kill ("Sheep (1)");
		EatUp ("Sheep (1)");
		Assert.Null (Play.Find ("Sheep (1)"));
	}

	[Theory]
	[InlineData ("Lion")]
	[InlineData ("Fox")]
	[InlineData ("Goat")]
	public void EatPanelClosesTenSecondsAfterAKill (string animal) {
		Play.Start ();
		Kill (animal);
		// Counting from the killing attack's send, the panel is open at 1.2 + 9 = 10.2 s and
		// closed by 10.7 s.
		Assert.Equal (1, Play.Get<CanvasGroup> ("EatPanel").alpha);
		Play.Run ("tick 9");
		Assert.Equal (1, Play.Get<CanvasGroup> ("EatPanel").alpha);
		Play.Run ("tick 0.5");
		Assert.Equal (0, Play.Get<CanvasGroup> ("EatPanel").alpha);
	}

	[Theory]
	[InlineData ("Lion", 0.9f)]
	[InlineData ("Fox", 0.96f)]
	public void PredatorNearThePlayerBitesThroughItsAttackClip (string animal, float health) {
		Play.Start ();
		Play.Place (animal, 0, 3);
		Play.Run ("tick 0.5");
		// There is no damage in the first half second. By 1 s the bar has dropped, to 0.9 for the
		// Lion and 0.96 for the Fox, compared to 3 decimal places.
		Assert.Equal (1, Fill ("HealthBar"));
		Play.Run ("tick 0.5");
		Assert.Equal (health, Fill ("HealthBar"), 3);
	}

	[Fact]
	public void PreyFleesANearPlayerButNotInStealth () {
		Play.Start ();
		Play.Place ("Goat", 0, 5);
		Play.Run ("tick 1");
		// Without stealth, the Goat gets from z 5 past z 7 within one second.
		Assert.True (Play.Find ("Goat").transform.position.z > 7);
		// One stealth charge is given before useStealth is sent. After that, the Goat must not
		// move at all.
		UserPrefs.stealthCounter = 1;
		Play.Run ("send Manager useStealth");
		Play.Place ("Goat", 0, 5);
		Play.Run ("tick 1");
		Assert.Equal (new Vector3 (0, 0, 5), Play.Find ("Goat").transform.position);
	}

	[Fact]
	public void CivilianThrowsAStoneThatHurtsThePlayer () {
		Play.Start ();
		Play.Place ("Civilian02_StoneAttack", 0, 6);
		// The stone appears between 1.4 s and 1.6 s, and it has taken 0.03 off the bar by 1.9 s.
		Play.Run ("tick 1.4");
		Assert.Null (Play.Find ("Stone(Clone)"));
		Play.Run ("tick 0.2");
		Assert.NotNull (Play.Find ("Stone(Clone)"));
		Assert.Equal (1, Fill ("HealthBar"));
		Play.Run ("tick 0.3");
		Assert.Equal (0.97f, Fill ("HealthBar"), 3);
	}

	[Fact]
	public void ADeadCivilianBittenAgainRespawnsOnce () {
		Play.Start ();
		Kill ("Civilian02_StoneAttack");
		Attack ();
		Play.Place ("Player", 100, 100);
		Play.Run ("tick 62");
		// Counts every object whose name starts with the civilian's name, so a second respawned
		// copy with a suffixed name would also fail the test.
		Assert.Single (Engine.SceneObjects, o => o.name.StartsWith ("Civilian02_StoneAttack"));
	}

	[Fact]
	public void PlayerDiesAndTheLevelReloads () {
		Play.Start ();
		UserPrefs.questIterations = 20;
		GameObject player = Play.Find ("Player");
		Play.Place ("Lion", 0, 3);
		// A Lion next to the player empties the bar within one second.
		Play.Run ("tick 1");
		Assert.Equal (0, Fill ("HealthBar"));
		Assert.True (player.GetComponent<Animator> ().GetBool ("IsDeath"));
		Play.Run ("tick 3");
		// The dead player object stays in place at 4 s and is gone by 5.1 s. The test uses Unity's
		// == because a destroyed object compares equal to null while the C# reference is still
		// set.
		Assert.Same (player, Play.Find ("Player"));
		Play.Run ("tick 1.1");
		Assert.True (player == null);
		Assert.NotNull (Play.Find ("Player"));
		Assert.Equal (1, Fill ("HealthBar"));
	}

	[Fact]
	public void SleepingRefillsHealthAndCongratulates () {
		Play.Start ();
		// A decrease of 50 halves the bar, so 100 is a full bar.
		Play.Get<EventHandler> ("Manager").healthDecrease (50);
		Assert.Equal (0.5f, Fill ("HealthBar"), 3);
		float before = Time.time;
		Play.Run ("send Player sleepAnimation");
		Play.Run ("tick 0.1");
		Assert.Equal (1, Fill ("HealthBar"));
		// The recorded sleep time must lie between 0.01 s after the start and now.
		Assert.InRange (SleepController.timeStamp, before + 0.01f, Time.time);
		Assert.Equal ("Congratulations!", Play.Text ("lbl_Congratulations"));
	}

	[Fact]
	public void CompanionFollowsThePlayerAndHitsItsTarget () {
		Play.Start ();
		UserPrefs.supportAnimal1 = true;
		// The level is reloaded after the flag is set, and one step is run before touching.
		Engine.LoadLevel (Level.Name);
		Engine.Step ();
		// The touch at (640, 360) followed by a hold at (640, 460) for two seconds must move the
		// player past z 5, with Companion1 staying 1.5 to 2.5 units away.
		Play.Run ("touch 640 360");
		Play.Run ("touch 640 460");
		Play.Run ("tick 2");
		Play.Run ("release");
		Vector3 player = Play.Find ("Player").transform.position;
		Assert.True (player.z > 5);
		Assert.InRange (Vector3.Distance (player, Play.Find ("Companion1").transform.position), 1.5f, 2.5f);
		Play.Place ("Lion", player.x, player.z + 3);
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.5");
		// A single player attack with the companion close by must leave the Lion's bar under 0.45.
		Assert.True (Health ("Lion") < 0.45f);
	}

	[Fact]
	public void ThirdHitBreaksTheCage () {
		Play.Start ();
		// From (6, -9) the player's attacks reach the Cage, which survives two hits and is gone
		// after the third.
		Play.Place ("Player", 6, -9);
		Attack ();
		Attack ();
		Assert.NotNull (Play.Find ("Cage"));
		Attack ();
		Assert.Null (Play.Find ("Cage"));
	}

	[Fact]
	public void EatingCarrionRaisesHunger () {
		Play.Start ();
		Play.Place ("Player", -6, -7.5f);
		Play.Run ("tick 10");
		float hunger = Fill ("HungerBar");
		Play.Run ("send Player playerEat");
		Play.Run ("tick 0.1");
		Assert.True (Fill ("HungerBar") > hunger + 0.01f);
	}

	[Fact]
	public void FleeingPreySpeedFallsWithDistanceToAFloor () {
		Play.Start ();
		Play.Place ("Player", 100, 100);
		foreach (float d in new[] { 2f, 8f, 12f }) {
			Play.Place ("Goat", 100, 100 + d);
			Play.Run ("tick 0.02");
			// The expected speed is max(0.1, 0.9 - d/9.3). For d 2 that gives 0.685, and for d 8
			// it gives 0.040, which the floor raises to 0.1. For d 12 the value is negative, so
			// the floor gives 0.1 again.
			Assert.Equal (Mathf.Max (0.1f, 0.9f - d / 9.3f), Play.Get<Animator> ("Goat").GetFloat ("Speed"), 3);
		}
	}
}
