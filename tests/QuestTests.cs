using UnityEngine;
using Xunit;

public class QuestTests {

	[Fact]
	public void KillingTheQuestSheepCompletesTheQuest () {
		Play.Start ();
		Play.Place ("Sheep", 0, 3);
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.2");
		Play.Place ("Sheep", 0, 3);
		Play.Run ("send Player playerAttack");
		Play.Run ("tick 1.2");
		Assert.Equal ("Quest: 2 / 20", Play.Text ("lbl_questNumber"));
		Assert.Equal (1, ExperienceManager.currentQuest);
		Assert.Equal (25 + 10, UserPrefs.totalCoins);
	}
}
