/*
 * Checks the quest chain kept by the QuestManager on the Manager-tagged object. Kills reach it
 * through updateQuest, either called directly or through a bite sent with Play.Run. Finishing a
 * quest must advance ExperienceManager.currentQuest, pay XP and coins, and update the quest
 * labels. Tests start at a later quest by writing currentQuest to PreviewLabs.PlayerPrefs and
 * reloading the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests {

	/// <summary>
	/// The manager is looked up afresh on every call, so it is still found after Engine.LoadLevel.
	/// </summary>
	static QuestManager Quests () {
		return GameObject.FindWithTag ("Manager").GetComponent<QuestManager> ();
	}

	[Fact]
	public void KillingTheQuestSheepCompletesTheQuest () {
		Play.Start ();
		// The sheep is placed at 0,3 before each bite, and two bites 1.2 seconds apart must finish
		// the first quest.
		Play.Place ("Sheep", 0, 3);
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.2");
		Play.Place ("Sheep", 0, 3);
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.2");
		Assert.Equal ("Quest: 2 / 20", Play.Text ("lbl_questNumber"));
		Assert.Equal ("Kill one Goat", Play.Text ("qdlbl_1"));
		Assert.Equal (25 + 10, UserPrefs.totalCoins);
		Assert.Equal ((20 + 10).ToString (), Play.Text ("lbl_XP"));
	}

	[Fact]
	public void TwentyQuestsPayTheirXpAndCoinsThenWrapWithFullLists () {
		Play.Start ();
		for (int quest = 0; quest < 20; quest++) {
			// The entries are copied into a new list before the loop, because the test relies on
			// updateQuest taking entries off questInfo while the loop walks them.
			foreach (string prey in new List<string> (Quests ().questInfo [quest])) {
				Quests ().updateQuest (prey + "(Clone)");
			}
			// After the 20th quest the index wraps from 19 back to 0.
			Assert.Equal ((quest + 1) % 20, ExperienceManager.currentQuest);
		}
		// The expected XP is 20 × (20 × 21 / 2) = 20 × 210 = 4200; coins are 20 × 10 = 200, and
		// one full pass must set questIterations to 1.
		Assert.Equal (20 * (20 * 21 / 2), PreviewLabs.PlayerPrefs.GetInt ("currentExp"));
		Assert.Equal (20 * 10, UserPrefs.totalCoins);
		Assert.Equal (1, UserPrefs.questIterations);

		// Back at the first quest its list is whole again: another kill does not complete it.
		Quests ().updateQuest ("Goat(Clone)");
		Assert.Equal (0, ExperienceManager.currentQuest);
		Assert.Equal ("Quest: 1 / 20", Play.Text ("lbl_questNumber"));
		Quests ().updateQuest ("Sheep(Clone)");
		Assert.Equal (1, ExperienceManager.currentQuest);
	}

	[Fact]
	public void AKillCountsWhenItsNameIsPartOfAQuestEntry () {
		Play.Start ();
		// Shee(Clone) must match an entry of quest 0 that contains Shee, so this one kill
		// completes that quest.
		Quests ().updateQuest ("Shee(Clone)");
		Assert.Equal (1, ExperienceManager.currentQuest);
	}

	[Fact]
	public void TwoTargetQuestShowsEachTargetAndItsCount () {
		Play.Start ();
		// Stored index 6 is shown as Quest: 7 / 20, because the labels count from one.
		PreviewLabs.PlayerPrefs.SetInt ("currentQuest", 6);
		Engine.LoadLevel (Level.Name);
		Play.Run ("tick 0.1");
		Assert.Equal ("Quest: 7 / 20", Play.Text ("lbl_questNumber"));
		Assert.Equal ("Reward:  70 XP \nCoins:  175 coins", Play.Text ("lbl_reward"));
		Assert.Equal ("cow", Play.Get<Image> ("image_1").sprite.name);
		Assert.Equal ("chicken", Play.Get<Image> ("image_2").sprite.name);
		Assert.Equal (1f, Play.Get<CanvasGroup> ("image_2").alpha);
		Assert.Equal ("Kill a Chicken", Play.Text ("qdlbl_2"));

		// The chicken fills only the second target, so the quest stays at 6 until the cow,
		// reported without the (Clone) suffix, also counts.
		Quests ().updateQuest ("Chicken(Clone)");
		Assert.Equal ("1 / 1", Play.Text ("lbl_2"));
		Assert.Equal ("0 / 1", Play.Text ("lbl_1"));
		Assert.Equal (6, ExperienceManager.currentQuest);

		Quests ().updateQuest ("Cow");
		Assert.Equal ("Kill one Zebra", Play.Text ("qdlbl_1"));
		// The next quest has a single target, so image_2 must be hidden.
		Assert.Equal (0f, Play.Get<CanvasGroup> ("image_2").alpha);
	}

	[Fact]
	public void CageQuestSpawnsTheCageAndMeatSnatchQuestSpawnsSnatchersThatBitesRemove () {
		Play.Start ();
		PreviewLabs.PlayerPrefs.SetInt ("currentQuest", 11);
		Engine.LoadLevel (Level.Name);
		Play.Run ("tick 0.1");
		Assert.Null (Play.Find ("Cage"));
		Assert.Equal (new Vector3 (8, 0, 10), Play.Find ("OriginalWolfCage(Clone)").transform.position);

		foreach (string prey in new[] { "Chicken", "Sheep", "Wolf", "Fox", "Lion" }) {
			// These five kills must carry the chain from quest 11 to quest 14.
			Quests ().updateQuest (prey);
		}
		Assert.Equal (14, ExperienceManager.currentQuest);
		Play.Run ("tick 0.1");
		Assert.Null (Play.Find ("Carrion"));
		// The snatchers are picked out from the Type1Animal objects by whether they have a
		// MeatSnatchAnimalController.
		GameObject[] snatchers = System.Array.FindAll (GameObject.FindGameObjectsWithTag ("Type1Animal"), o => o.GetComponent<MeatSnatchAnimalController> () != null);
		Assert.Equal (new[] { new Vector3 (-8, 0, -8), new Vector3 (-4, 0, -11) }, System.Array.ConvertAll (snatchers, o => o.transform.position));

		Play.Place ("Player", -8, -11);
		for (int i = 0; i < 2; i++) {
			Play.Run ("send Player playerAttack");
			Play.Run ("tick 1.2");
		}
		// Unity's overloaded == reports a destroyed object as null, so the two bites must have
		// removed the first snatcher only.
		Assert.True (snatchers [0] == null);
		Assert.True (snatchers [1] != null);
	}
}
