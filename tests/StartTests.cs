/*
 * Drives the example's start menu, intro, level portal, save and inventory code through Play,
 * sending clicks at fixed screen points and key presses, then checking the screen dump, Settings
 * flags, PlayerPrefs and the loaded level name. Each test calls Play.Start first, which puts every
 * public static Settings field back to the values seen at the first start. Play.Start is called
 * again whenever a test needs a fresh scene in the middle. A prefs file path is passed only when
 * saved values must outlive a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	static string Screen() => Player.ScreenDump();

	[Fact]
	public void StartMenuContinueWithoutSaveNewGameSettingsIntroAndQuit()
	{
		Play.Start(0);
		// With no saved game, the click at y 139 only raises the error panel. The click at y 460
		// and the Escape key must each clear displayError.
		Play.Do("click 512 139", "frames 1");
		Assert.Contains("You need to start NEW GAME first", Screen());
		Play.Do("click 512 460", "frames 1");
		Assert.False(Settings.displayError);
		Play.Do("click 512 139", "key Escape");
		Assert.False(Settings.displayError);
		Play.Do("click 512 179");
		Assert.True(Settings.displaySettings);
		// Escape closes the settings panel first, so the click at y 219 reaches the menu and loads
		// the intro.
		Play.Do("key Escape", "click 512 219", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		Play.Start(0);
		PlayerPrefs.SetString("Location", "swamp");
		// A saved Location must not stop the click at y 99 from loading the intro, and that click
		// clears the key.
		Play.Do("click 512 99", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("Location"));
		Play.Start(0);
		Play.Do("click 512 259");
		Assert.True(Player.Quitting);
	}

	[Theory]
	[InlineData(false, "water_tower")]
	[InlineData(true, "start_location")]
	public void IntroCaptionsThenTheNextLevelOrEscapeSkipsThere(bool saved, string next)
	{
		Play.Start(5);
		// The Location key is set after Play.Start, so the intro picks start_location instead of
		// water_tower as its next level.
		if (saved) PlayerPrefs.SetString("Location", "swamp");
		Play.Do("wait 3");
		Assert.Contains("\"Crimea\"", Screen());
		Play.Do("wait 10");
		Assert.Contains("Stolen and forgotten land", Screen());
		Play.Do("wait 60");
		Assert.Equal(next, Application.loadedLevelName);
		Play.Start(5);
		if (saved) PlayerPrefs.SetString("Location", "swamp");
		Play.Do("key Escape", "wait 1");
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void ThePortalNeedsItsItemThenSavesFadesAndLoadsTheNextLevel()
	{
		Play.Start(1);
		// Disabled so that only the hero moves between the clicks.
		GameObject.Find("Vasya").SetActive(false); // the friend would wander into the hero's way
		Play.Do("aim 8 0 -6", "click", "wait 5");
		Assert.Contains("GasMyas", Screen());
		Assert.Equal("water_tower", Application.loadedLevelName);
		// Escape clears the refusal. The hero walks away and then back, so the second click
		// reaches the portal again.
		Play.Do("key Escape", "aim 0 0 -1", "click", "wait 5");
		Play.Get<Equip>("Hero").invi.Unshift("gas1,1");
		Play.Do("aim 8 0 -6", "click");
		// The loading flag is polled frame by frame, for at most 500 frames, so the loading
		// picture can be seen before the next level replaces the scene.
		for (int i = 0; i < 500 && !Settings.displayLoading; i++) Player.Frame();
		Assert.Contains("texture loadingPic", Screen());
		Play.Do("frames 3");
		Assert.Equal("swamp", Application.loadedLevelName);
		Assert.Contains("Find Sorkiy Vault.", Screen());
	}

	[Fact]
	public void TheSavedHeroComesBackAfterThePassAndInANewRun()
	{
		// A real prefs file keeps the saved values across the second Play.Start, which opens the
		// menu anew.
		string prefs = Path.GetTempFileName();
		Play.Start(1, prefs);
		Hero hero = Play.Get<Hero>("Hero");
		Equip kit = Play.Get<Equip>("Hero");
		kit.invi.Unshift("tyron,1");
		kit.invi.Unshift("ball,7");
		kit.currentArmor = "tyron";
		hero.changeWeapon("pPistol");
		kit.holder = 5;
		hero.HP = 17;
		Play.Get<Transition>("HGUI").Pass("swamp", null);
		Play.Do("wait 1");
		hero = Play.Get<Hero>("Hero");
		kit = Play.Get<Equip>("Hero");
		// Unshift adds to the front, so the item added last, ball,7, comes first after the level
		// change.
		Assert.Equal(new object[] { "ball,7", "tyron,1" }, kit.invi.Cast<object>());
		Assert.Equal(("pPistol", 5, "tyron", 17), (kit.currentWeapon, kit.holder, kit.currentArmor, hero.HP));
		Assert.Equal("swamp", PlayerPrefs.GetString("Location"));
		Play.Start(0, prefs);
		Play.Do("click 512 139", "wait 1");
		Assert.Equal("swamp", Application.loadedLevelName);
		File.Delete(prefs);
	}

	[Theory]
	[InlineData("gas1", "ball,7*gas1,1", false)]
	[InlineData("gas1", "gas1x,1", true)]
	[InlineData("", "", false)]
	public void TransitionLetsPassOnlyWithTheRequiredItem(string required, string inventory, bool refused)
	{
		Play.Start(1);
		Equip kit = Play.Get<Equip>("Hero");
		// The inventory string holds items separated by '*'. The empty case unshifts nothing.
		// gas1x,1 must not count as gas1.
		foreach (string item in inventory.Split('*').Where(s => s != "")) kit.invi.Unshift(item);
		Play.Get<Transition>("HGUI").Pass("swamp", required);
		Assert.Equal(refused, Settings.displayError);
		Assert.Equal(refused ? null : "swamp", Settings.toLoad);
	}

	[Theory]
	[InlineData("ball,7", "pPistol,1")]
	[InlineData()]
	public void TheSavedInventoryReadsBackEntryForEntry(params string[] items)
	{
		Play.Start(1);
		// The items are reversed before Unshift so invi ends in the given order. The empty case
		// saves an empty inventory.
		foreach (string item in items.Reverse()) Play.Get<Equip>("Hero").invi.Unshift(item);
		Play.Get<Saver>("HGUI").Save();
		// A fresh hero Equip reads the saved inventory back in InvPrepare, apart from the Equip
		// that wrote it.
		var kit = new GameObject("Kit").AddComponent<Equip>();
		kit.hero = true;
		kit.InvPrepare();
		Assert.Equal(items, kit.invi.Cast<object>());
	}
}
