/*
 * Checks the limits of the game rules: negative, oversized or after-death health changes, XP and
 * family caps on the player and on a single object, the reach and angle of a bite, animal
 * reactions to the player, and a config download that fails. Tests either build components with
 * Live and Rpg or load levels 0, 2 and 3, then assert on values and on Log.
 */
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;
using Xunit;

public class RuleTests : World
{
	[Fact]
	public void HealthRejectsNegativesClampsAtZeroDiesOnceAndCapsHeal()
	{
		LiveSystem live = Live(100);
		int deaths = 0;
		live.onDied += () => deaths++;
		// Negative amounts change nothing and each logs one "ERROR: " line, two in all.
		live.decHealth(-5);
		live.incHealth(-5);
		Assert.Equal(100, live.CurrentHealth);
		Assert.Equal(2, Log.Split("ERROR: ").Length - 1);
		// 90 + 50 stops at the maximum of 100.
		live.takeDamage(10);
		live.incHealth(50);
		Assert.Equal(100, live.CurrentHealth);
		// 150 and then 10 more leave health at 0, not below.
		live.takeDamage(150);
		live.takeDamage(10);
		Assert.Equal(0, live.CurrentHealth);
		live.incHealth(20);
		live.takeDamage(30);
		// Healing and hitting again after death does not raise onDied a second time.
		Assert.Equal(1, deaths);
		// A negative change lowers the maximum: 100 − 50 = 50.
		live.updateMaxHealth(-50);
		Assert.Equal(50, live.MaxHealth);
	}

	[Fact]
	public void PlayerXpCapsAtLevelTwentyFamilyAtThreeAndIsSaved()
	{
		// Starts from a saved level 20; even 100000 XP keeps it at 20 with a full bar, and four
		// new family members store only 3.
		PlayerPrefs.SetInt("PLAYERPROGRESS_LEVEL", 20);
		Host.Load(3);
		Wait(2 * Frame);
		PlayerController pc = Object.FindObjectOfType<PlayerController>();
		pc.incXp(100000);
		Assert.Equal("Level 20", Find<Text>("Level").text);
		Assert.Equal(1f, Find<Image>("XpBar").transform.localScale.x);
		for (int i = 0; i < 4; i++) pc.getRpgSys().addFamilyMember();
		Assert.Equal(3, PlayerPrefs.GetInt("PLAYERNUMBER_OF_FAMILY_MEMBERS"));
		Host.Load(3);
		Wait(2 * Frame);
		Assert.Equal("Level 20", Find<Text>("Level").text);
		Assert.Equal(1f, Find<Image>("XpBar").transform.localScale.x);
	}

	[Fact]
	public void ObjectXpCapsAtMaxLevelAndSpendsOnlyFreePoints()
	{
		RpgSystem rpg = Rpg(null);
		int ups = 0;
		rpg.levelUp += l => ups++;
		// 100 XP at level 1 stays as XP without a level-up, and with no free points IncHealthPts
		// does nothing.
		rpg.IncXp(100);
		Assert.Equal((1, 100), (rpg.CurrentLevel, rpg.CurrentXp));
		rpg.IncHealthPts();
		Assert.Equal(0, rpg.HealthPts);
		// 2000 XP stops at level 3 with XP capped at 300, two level-ups and two free points; of
		// three spends only attack and speed go through.
		rpg.IncXp(2000);
		Assert.Equal((3, 300, 2, 2), (rpg.CurrentLevel, rpg.CurrentXp, ups, rpg.FreePts));
		rpg.IncAttackPts();
		rpg.IncSpeedPts();
		rpg.IncHealthPts();
		Assert.Equal((1, 1, 0, 0), (rpg.AttackPts, rpg.SpeedPts, rpg.HealthPts, rpg.FreePts));
	}

	[Fact]
	public void BiteLandsOnlyOnATargetInFrontAndInReach()
	{
		Host.Load(2);
		Find<AnimalAi>("Lion").enabled = false;
		LiveSystem lion = Find<LiveSystem>("Lion");
		// Measured from the origin and the +z axis: z = −2 is behind, z = 3.2 straight ahead but
		// too far; (s, 0, c) and (c, 0, s) are both 2 units out (1.532² + 1.286² ≈ 4), the first
		// about 50° off +z and missed, the second about 40° and hit for 25.
		float s = 1.532f, c = 1.286f;
		foreach (var (pos, health) in new[] { (new Vector3(0f, 0f, -2f), 100), (new Vector3(0f, 0f, 3.2f), 100), (new Vector3(s, 0f, c), 100), (new Vector3(c, 0f, s), 75) })
		{
			lion.transform.position = pos;
			Bite();
			Assert.Equal(health < 100, Find<Text>("CanAttack") != null);
			Assert.Equal(health, lion.CurrentHealth);
			Wait(1.5f);
		}
	}

	[Fact]
	public void RabbitFleesLionChasesBitesAndWandersOnceThePlayerIsDead()
	{
		Host.Load(2);
		LiveSystem player = Find<LiveSystem>("Player"), lion = Find<LiveSystem>("Lion");
		Transform rabbit = Find<Transform>("Rabbit");
		// Standing near the rabbit makes it run off past z = 10 within a second; standing at z =
		// 12 brings the lion, whose one bite costs its attack value.
		player.transform.position = new Vector3(-10f, 0f, 1f);
		Wait(1f);
		Assert.Equal("Run", State(rabbit));
		Assert.True(rabbit.position.z > 10f);
		player.transform.position = new Vector3(0f, 0f, 12f);
		Wait(2.5f);
		Assert.Equal("Attack", State(lion));
		Assert.Equal(100 - lion.GetComponent<Stats>().attack, player.CurrentHealth);
		// After the player's death the Game over label appears between 2.9 and 3.1 s, and the lion
		// goes back to idling or walking.
		player.takeDamage(100);
		Wait(2.9f);
		Assert.Null(Find<Text>("GameOverLabel"));
		Wait(0.2f);
		Assert.Equal("Game over", Find<Text>("GameOverLabel").text);
		Assert.Contains(State(lion), new[] { "Idle", "Walk" });
		Assert.Equal("Dead", State(player));
	}

	[Fact]
	public void FailedConfigDownloadLogsErrorAndGameGoesOnWithoutAds()
	{
		// With the config file missing, the error is logged, the buttons still change levels, and
		// no interstitial ever shows.
		Levels.Register("file:///nonexistent");
		Host.Load(0);
		Wait(0.1f);
		Assert.Contains("ERROR: WWW error", Log);
		Click("Back");
		Wait(Frame);
		Assert.Equal(2, Application.loadedLevel);
		Click("Menu");
		Wait(Frame);
		Assert.Equal(0, Application.loadedLevel);
		Assert.DoesNotContain("Interstitial", Log);
	}
}
