/*
 * Drives the game's scenes on the stub engine from the outside. Each test loads a level with
 * Host.Load, sets axes, presses keys or clicks buttons, lets simulated time pass with Wait, and
 * then asserts on objects found by name, their animator state, PlayerPrefs and the text gathered
 * in Log. Level 0 holds the Starter, and the "Back", "Next", "Restart" and "Menu" buttons move
 * between levels 0, 2 and 3. A few tests build a single component with the World helpers Live, Rpg
 * or Make and skip scenes entirely.
 */
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;
using Xunit;

public class JobTests : World
{
	/// <summary>
	/// The config body handed to Config; it must come back unchanged from PlayerPrefs
	/// "ServerConfig", so the download is stored as it arrived.
	/// </summary>
	const string AdsOn = "{\"adsAreOn\": true}";

	/// <summary>
	/// Split gives one piece more than the number of matches, so a log holding two ads splits into
	/// three pieces and returns 2.
	/// </summary>
	int Ads() { return Log.Split("Interstitial ad shown").Length - 1; }

	[Fact]
	public void ConfigIsDownloadedSavedAndAppliedAtStart()
	{
		Levels.Register(Config(AdsOn));
		Host.Load(0);
		Wait(0.1f);
		Assert.Contains("File donwloaded", Log);
		Assert.Equal(AdsOn, PlayerPrefs.GetString("ServerConfig"));
		Click("TestConfig");
		Assert.Contains("AdsAreOn? True", Log);
		Click("Back");
		Wait(Frame);
		Click("Menu");
		Wait(0.1f);
		// Returning to level 0 must not download again: the message still occurs once, and only
		// one DonwloadSingleton exists after the reload.
		Assert.Equal(1, Log.Split("File donwloaded").Length - 1);
		Assert.Single(Host.Find<DonwloadSingleton>());
	}

	[Fact]
	public void AdsShowOnFirstLoadAtLevelStartEvery80sAndOnMenu()
	{
		Levels.Register(Config(AdsOn));
		Host.Load(0);
		Wait(0.1f);
		// One ad as soon as the config has arrived on first load, and a second on entering level
		// 2.
		Assert.Equal(1, Ads());
		Click("Back");
		Wait(Frame);
		Assert.Equal(2, Ads());
		// Timeline from entering level 2: still two ads at 79 s, a third by about 80.1 s (79 +
		// 1.1), so the repeat interval is 80 s counted from level start.
		Wait(79f);
		Assert.Equal(2, Ads());
		Wait(1.1f);
		Assert.Equal(3, Ads());
		Click("Menu");
		Wait(Frame);
		Assert.Equal(0, Application.loadedLevel);
		// Going back to the menu shows a fourth; after AdsManager.destroy a direct showInterestial
		// call adds none.
		Assert.Equal(4, Ads());
		AdsManager.destroy();
		AdsManager.showInterestial();
		Assert.Equal(4, Ads());
	}

	[Fact]
	public void ButtonsNavigateBetweenLevels()
	{
		// Points the config at a file that does not exist; navigation below has to work without
		// it.
		Levels.Register("file:///nonexistent");
		Host.Load(2);
		Transform player = Find<Transform>("Player");
		Input.SetAxis("Vertical", 1f);
		Wait(0.5f);
		Input.SetAxis("Vertical", 0f);
		Click("Restart");
		Wait(Frame);
		Assert.Equal(2, Application.loadedLevel);
		// The reference taken before the restart now equals null through the stub's == on
		// destroyed objects, and the new Player is back at z = 0 although the old one had moved
		// forward for 0.5 s.
		Assert.True(player == null);
		Assert.Equal(0f, Find<Transform>("Player").position.z);
		Click("Next");
		Wait(Frame);
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotNull(Find<PlayerMarker>("Player"));
		Click("Back");
		Wait(Frame);
		Assert.Equal(2, Application.loadedLevel);
		Click("Menu");
		Wait(Frame);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(Find<Starter>("Starter"));
	}

	[Fact]
	public void PlayerRunsBitesTheLionToDeathThenWalksAndTurns()
	{
		Host.Load(2);
		Transform player = Find<Transform>("Player");
		LiveSystem lion = Find<LiveSystem>("Lion");
		// The lion's first bite on the player must cost exactly its attack value; with attack 25
		// the label would read 75/100 and the bar scale 0.75.
		int left = 100 - lion.GetComponent<Stats>().attack;
		Input.SetAxis("Vertical", 1f);
		Wait(2f);
		Assert.Equal("Run", State(player));
		// Reaching z ≈ 12 after 2 s of full input means running at about 6 units per second.
		Assert.Equal(12f, player.position.z, 0.1f);
		Input.SetAxis("Vertical", 0f);
		Wait(2.2f);
		Assert.Equal(left + "/100", Find<Text>("HealthLabel").text);
		Assert.Equal(left / 100f, Find<Image>("HealthBar").transform.localScale.x, 0.001f);
		Assert.NotNull(Find<Text>("CanAttack"));
		Click("Attack");
		Wait(Frame);
		// One player bite takes the lion from 100 to 75; if every bite does the same 25, three
		// more, each after a 1.5 s pause, give 75 − 3 × 25 = 0.
		Assert.Equal(75, lion.CurrentHealth);
		for (int i = 0; i < 3; i++)
		{
			Wait(1.5f);
			Bite();
		}
		Wait(Frame);
		Assert.Equal("Dead", State(lion));
		Wait(1.2f);
		// The later z values fit 2 units per second for Walk and WalkBack and 6 for Run: 12 + 1 ×
		// 2 = 14, then 14 − 0.5 × 2 + 0.5 × 6 = 16.
		Input.SetAxis("Vertical", 0.2f);
		Wait(1f);
		Assert.Equal("Walk", State(player));
		Assert.Equal(14f, player.position.z, 0.1f);
		Input.SetAxis("Vertical", -1f);
		Wait(0.5f);
		Assert.Equal("WalkBack", State(player));
		// With Input still at −1, a CnControls axis of 1 switches the player to Run, so a nonzero
		// CnInputManager value wins over Input's.
		CnInputManager.SetAxis("Vertical", 1f);
		Wait(0.5f);
		Assert.Equal("Run", State(player));
		Assert.Equal(16f, player.position.z, 0.1f);
		CnInputManager.SetAxis("Vertical", 0f);
		Input.SetAxis("Vertical", 0f);
		Input.SetAxis("Horizontal", 1f);
		Wait(10 * Frame);
		// Ten frames of full Horizontal input turn the player by 30°, 3° per frame, while it
		// counts as walking.
		Assert.Equal(30f, player.eulerAngles.y, 0.1f);
		Assert.Equal("Walk", State(player));
	}

	[Fact]
	public void AnimalsWanderFreezeFarAwayAndHideWhenDead()
	{
		Host.Load(2);
		Transform rabbit = Find<Transform>("Rabbit");
		Vector3 start = rabbit.position;
		Wait(2f);
		// For the first 2 s the rabbit idles in place; by 8 s it has started walking elsewhere.
		Assert.Equal("Idle", State(rabbit));
		Assert.Equal(start, rabbit.position);
		Wait(6f);
		Assert.Equal("Walk", State(rabbit));
		Assert.NotEqual(start, rabbit.position);
		AnimalAi lion = Find<AnimalAi>("Lion");
		lion.transform.position = new Vector3(0f, 0f, 150f);
		Wait(5f);
		// At 150 units away the lion's Animator is switched off and the lion stays put for 5 s.
		Assert.False(lion.GetComponent<Animator>().enabled);
		Assert.Equal(150f, lion.transform.position.z);
		lion.transform.position = new Vector3(0f, 0f, 40f);
		Image marker = lion.GetComponent<MapMarker>().MarkerImage;
		lion.GetComponent<LiveSystem>().takeDamage(100);
		Wait(Frame);
		Assert.Equal("Dead", State(lion));
		// Back at 40 units, killing the lion removes its minimap marker within one frame, while
		// the lion object itself lasts until between 4.8 and 5.1 s after death.
		Assert.True(marker == null);
		Wait(4.8f);
		Assert.NotNull(Find<AnimalAi>("Lion"));
		Wait(0.3f);
		Assert.Null(Find<AnimalAi>("Lion"));
	}

	[Fact]
	public void SimEnginePlayerWalksRunsAndKillsTheTiger()
	{
		Host.Load(3);
		Wait(Frame);
		AnimalBehavior player = Find<AnimalBehavior>("Player"), tiger = Find<AnimalBehavior>("Tiger");
		// Level 3 uses SimEngine's AnimalBehavior; after a frame for setup, −1 walks back and 1
		// runs, with the tiger running at the same time.
		Input.SetAxis("Vertical", -1f);
		Wait(0.5f);
		Assert.Equal("WalkingBack", State(player));
		Assert.True(player.transform.position.z < -0.5f);
		Input.SetAxis("Vertical", 1f);
		Wait(1.5f);
		Assert.Equal("Running", State(player));
		Assert.Equal("Running", State(tiger));
		Input.Press("joystick 1 button 1");
		Wait(Frame);
		Assert.Equal("Jumping", State(player));
		Input.Release("joystick 1 button 1");
		Input.SetAxis("Vertical", 0f);
		// Holding space without movement for 5.5 s keeps attacking until the tiger reaches 0
		// health, dies and loses its Controller, and the tiger has hurt the player meanwhile.
		Input.Press("space");
		Wait(5.5f);
		Assert.Equal("Attacking", State(player));
		Assert.Equal(0, tiger.LifeSystem.CurrentHealth);
		Assert.Equal("Dead", State(tiger));
		Assert.False(tiger.Controller.enabled);
		Assert.True(player.LifeSystem.CurrentHealth < 100);
		Input.Release("space");
		Wait(Frame);
		Assert.Equal("Idle", State(player));
		Input.SetAxis("Horizontal", 1f);
		Wait(0.5f);
		Assert.Equal("Walking", State(player));
		Assert.True(player.transform.eulerAngles.y > 10f);
		// 100 damage kills the player, which also disables its Controller.
		player.takeDamage(100);
		Wait(Frame);
		Assert.Equal("Dead", State(player));
		Assert.False(player.Controller.enabled);
	}

	[Fact]
	public void PlayerXpLevelsShowOnHudAndAreSaved()
	{
		Host.Load(3);
		Wait(2 * Frame);
		Assert.Equal("Level 0", Find<Text>("Level").text);
		PlayerController pc = Object.FindObjectOfType<PlayerController>();
		pc.incXp(10);
		Assert.Equal("Level 1", Find<Text>("Level").text);
		Assert.Contains("Level up", Log);
		pc.incXp(200);
		Assert.Equal("Level 2", Find<Text>("Level").text);
		// A bar scale of 10/400 = 0.025 means 10 XP carried into a level that needs 400.
		Assert.Equal(10f / 400f, Find<Image>("XpBar").transform.localScale.x, 0.0001f);
		// Loading level 3 again must restore both the level text and the bar from what was saved.
		Host.Load(3);
		Wait(2 * Frame);
		Assert.Equal("Level 2", Find<Text>("Level").text);
		Assert.Equal(10f / 400f, Find<Image>("XpBar").transform.localScale.x, 0.0001f);
	}

	[Fact]
	public void ObjectXpClimbsSeveralLevelsAndIsKeptById()
	{
		RpgSystem rpg = Rpg(null);
		List<int> ups = new List<int>();
		rpg.levelUp += ups.Add;
		// 350 XP on a fresh object fires levelUp for 2 and then 3, and leaves 50 of the 300 needed
		// at level 3, about 0.1667.
		rpg.IncXp(350);
		Assert.Equal(new[] { 2, 3 }, ups);
		Assert.Equal(50f / 300f, rpg.GetXpPercents(), 0.0001f);
		// A second object built with the first one's ObjectId starts from the stored level 3.
		RpgSystem again = Rpg(rpg.GetComponent<ObjectId>().Id);
		Assert.Equal(3, again.CurrentLevel);
		Assert.Equal(300, again.MaxXp);
	}

	[Fact]
	public void HealthTakesDamageHealsAndDies()
	{
		LiveSystem live = Live(100);
		int hits = 0, deaths = 0;
		live.onTakeDamage += () => hits++;
		live.onDied += () => deaths++;
		// 30 of 100 is not fatal (false) and leaves 0.7; raising the maximum by 20 lets a 100 heal
		// from 70 stop at 120; 120 damage then is fatal (true), giving two hits and one death.
		Assert.False(live.takeDamage(30));
		Assert.Equal(0.7f, live.getHealthLevel(), 0.0001f);
		live.updateMaxHealth(20);
		live.incHealth(100);
		Assert.Equal(120, live.CurrentHealth);
		Assert.True(live.takeDamage(120));
		Assert.Equal((2, 1), (hits, deaths));
	}

	[Fact]
	public void MinimapPlacesClampsMarkersAndTurnsArrow()
	{
		Host.Load(2);
		Input.SetAxis("Horizontal", 1f);
		Wait(10 * Frame);
		Transform player = Find<Transform>("Player");
		MapMarker rabbit = Find<MapMarker>("Rabbit");
		Vector3 local = rabbit.MarkerImage.transform.localPosition, d = rabbit.transform.position - player.position;
		Assert.Equal("Markers", rabbit.MarkerImage.transform.parent.name);
		// The marker offset is the world offset times 1.5, with world z mapped to the marker's y.
		Assert.Equal(d.x * 1.5f, local.x, 0.01f);
		Assert.Equal(d.z * 1.5f, local.y, 0.01f);
		// After the 30° turn the arrow reads 330°, that is 360 − 30.
		Assert.Equal(330f, Find<Transform>("Arrow").eulerAngles.z, 0.1f);
		rabbit.transform.position = new Vector3(0f, 0f, 90f);
		Wait(Frame);
		// At z = 90 the scaled offset (roughly 90 × 1.5 = 135) lies past the edge, so the marker
		// is pulled in to radius 75.
		Assert.Equal(75f, rabbit.MarkerImage.transform.localPosition.magnitude, 0.01f);
	}

	[Fact]
	public void MoreAppsListFillsFromPrefabAndClears()
	{
		// Builds the item prefab by hand: an Image root with an ItemView whose icon, appName and
		// btn point at children parented without keeping world position.
		GameObject prefab = Host.Prefab("Item");
		Image image = prefab.AddComponent<Image>();
		ItemView view = prefab.AddComponent<ItemView>();
		T Child<T>(string name) where T : Component
		{
			GameObject g = new GameObject(name);
			g.transform.SetParent(prefab.transform, false);
			return g.AddComponent<T>();
		}
		view.icon = Child<Image>("Icon");
		view.appName = Child<Text>("Name");
		view.btn = Child<Button>("Btn");
		ContentSizeFitter fitter = new GameObject("Content").AddComponent<ContentSizeFitter>();
		MoreAppsScrollController list = Make<MoreAppsScrollController>(c =>
		{
			// Levels.Serialize fills the controller's private serialized fields _itemPrefab and
			// _fitter.
			Levels.Serialize(c, "_itemPrefab", image);
			Levels.Serialize(c, "_fitter", fitter);
		});
		List<string> clicks = new List<string>();
		Sprite[] sprites = { new Sprite(), new Sprite() };
		foreach (int i in new[] { 0, 1 })
			list.addItem(new MoreAppsHandler.ItemContainer { sprite = sprites[i], appName = "App" + i, btnAction = () => clicks.Add("App" + i) });
		ItemView[] items = fitter.transform.Cast<Transform>().Select(t => t.GetComponent<ItemView>()).ToArray();
		Assert.Equal(2, items.Length);
		Assert.Equal(new[] { "App0", "App1" }, items.Select(v => v.appName.text));
		Assert.Equal(sprites, items.Select(v => v.icon.sprite));
		items[1].btn.onClick.Invoke();
		Assert.Equal(new[] { "App1" }, clicks);
		list.clearList();
		// Cleared items vanish only after a frame, because Destroy waits for the end of the frame.
		Wait(Frame);
		Assert.Empty(fitter.transform.Cast<Transform>());
	}

	[Fact]
	public void SpawnerFillsTerrainWithTrees()
	{
		Host.Load(2);
		Wait(Frame);
		// Counts spawned clones by name; 20 trees are expected, all at y = 0 and within 0 to 200
		// on x and z.
		Transform[] trees = Host.Find<Transform>().Where(t => t.name == "Tree(Clone)").ToArray();
		Assert.Equal(20, trees.Length);
		Assert.All(trees, t =>
		{
			Assert.InRange(t.position.x, 0f, 200f);
			Assert.InRange(t.position.z, 0f, 200f);
			Assert.Equal(0f, t.position.y);
		});
	}

	[Fact]
	public void CameraFollowsBehindAndAbovePlayer()
	{
		Host.Load(2);
		Input.SetAxis("Vertical", 1f);
		Wait(3f);
		Transform cam = Find<Transform>("Camera"), player = Find<Transform>("Player");
		// After 3 s of running the camera must be behind (smaller z) and above the player, 5 to 15
		// units away, and aimed at it within 1°.
		Assert.True(cam.position.z < player.position.z && cam.position.y > player.position.y);
		Assert.InRange(Vector3.Distance(cam.position, player.position), 5f, 15f);
		Assert.True(Vector3.Angle(cam.forward, player.position - cam.position) < 1f);
	}
}
