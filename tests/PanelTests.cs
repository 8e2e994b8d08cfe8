using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PanelTests
{
	static string Screen()
	{
		Play.Log.GetStringBuilder().Clear();
		Play.Do("screen");
		return Play.Log.ToString();
	}

	static GUI_Stat Gui => Play.Get<GUI_Stat>("HGUI");
	/// <summary>
	/// Matches a texture whose name is c followed by a capital letter, such as cNormal, and returns
	/// just that name.
	/// </summary>
	static string Cursor => Regex.Match(Screen(), @"texture (c[A-Z]\w+) ").Groups[1].Value;

	static string Open() => (Settings.displayHelp ? "H" : "") + (Settings.displayError ? "E" : "") + (Settings.displayLoot ? "L" : "")
		+ (Settings.displayInv ? "I" : "") + (Settings.displaySettings ? "S" : "");

	[Fact]
	public void SettingsAreSavedAndAppliedWhenALevelStarts()
	{
		string prefs = Path.GetTempFileName();
		// The prefs file path carries the saved settings from one start to the next.
		Play.Start(1, prefs);
		Play.Do("key Escape", "click 670 310", "click 550 340", "click 550 370", "click 670 400");
		string panel = Screen();
		Assert.Contains("label \"Beautiful\"", panel);
		Assert.True(panel.Contains("label \"Cruel\""), panel);
		// The clicks set the terrain's detail distance and the water's refraction mask to 0
		// straight away.
		Assert.Equal(0f, Terrain.activeTerrain.detailObjectDistance);
		Assert.Equal(0, (int)Play.Get<Water>("Daylight Water").m_RefractLayers);
		Play.Do("click 500 640", "frames 1");
		Assert.Equal("", Open());

		Play.Start(1, prefs);
		// A new start on the same file applies the saved values before any click: quality 4, grass
		// off, blood 1.
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.False(Settings.grass);
		Assert.Equal(0f, Terrain.activeTerrain.detailObjectDistance);
		Assert.Equal(0, (int)Play.Get<Water>("Daylight Water").m_RefractLayers);
		Assert.Equal(1f, Settings.bloodLevel);

		Play.Start(0, prefs);
		// The file is removed once the start menu is up, and the panel opened afterward still
		// shows Beautiful.
		File.Delete(prefs);
		Play.Do("click 512 179", "frames 1");
		panel = Screen();
		Assert.Contains("label \"Beautiful\"", panel);
		Assert.Contains("label \"Off\" (512, 330", panel);
	}

	[Fact]
	public void HudSettingsButtonAndMainMenuLeadToTheStartMenusSettings()
	{
		Play.Start(1);
		Play.Do("click 15 744", "frames 1");
		Assert.Equal("S", Open());
		// The main-menu button loads start_location, whose own settings panel shows the quality
		// option.
		Play.Do("click 512 190", "wait 1.5");
		Assert.Equal("start_location", Application.loadedLevelName);
		Play.Do("click 512 179", "frames 1");
		Assert.Contains("label \"Graphics Quality\"", Screen());
	}

	[Theory]
	[InlineData("664 299", "Fantastic", "Quality", 5f)]
	[InlineData("545 299", "Fastest", "Quality", 0f)]
	[InlineData("664 389", "Cruel", "Blood", 1f)]
	[InlineData("545 389", "No Blood", "Blood", 0f)]
	public void SettingsArrowsStepWithinTheirRange(string arrow, string label, string key, float saved)
	{
		Play.Start(1);
		Play.Do("key Escape");
		// Four clicks past either end stay clamped: quality tops out at Fantastic (5) and bottoms
		// out at Fastest (0), blood at Cruel (1) or No Blood (0). Each step is saved to
		// PlayerPrefs.
		for (int i = 0; i < 4; i++) Play.Do("click " + arrow);
		Assert.Contains("label \"" + label + "\"", Screen());
		Assert.Equal(saved, key == "Quality" ? PlayerPrefs.GetInt(key) : PlayerPrefs.GetFloat(key));
	}

	[Theory]
	[InlineData("=", 1, 4)]
	[InlineData("=", 4, 5)]
	[InlineData("-", 4, 0)]
	public void EqualsAndMinusKeysStepTheQuality(string key, int presses, int level)
	{
		Play.Start(1);
		// The rows fit a starting level of 3: one = gives 4, four give 5, the top, and four - give
		// 0 rather than -1.
		for (int i = 0; i < presses; i++) Play.Do("key " + key);
		Assert.Equal(level, QualitySettings.GetQualityLevel());
	}

	[Theory]
	[InlineData(0, "Fastest", 0f, "No Blood")]
	[InlineData(1, "Fast", 0.25f, "Low")]
	[InlineData(2, "Simple", 0.5f, "Middle")]
	[InlineData(3, "Good", 0.75f, "High")]
	[InlineData(4, "Beautiful", 1f, "Cruel")]
	[InlineData(5, "Fantastic", 0.3f, null)]
	public void GetQualityAndGetBloodLevelNameEachStep(int quality, string qualityName, float blood, string bloodName)
	{
		Play.Start(0);
		QualitySettings.SetQualityLevel(quality);
		Settings.bloodLevel = 0.5f;
		// The blood name follows the saved Blood value, not Settings.bloodLevel, which is held at
		// 0.5. The five steps of 0.25 each have a name, and 0.3 has none.
		PlayerPrefs.SetFloat("Blood", blood);
		Assert.Equal(qualityName, Gui.GetQuality());
		Assert.Equal(bloodName, Gui.GetBloodLevel());
	}

	[Fact]
	public void HudShowsTheHeroAndItsButtonsWork()
	{
		Play.Start(1);
		string hud = Screen();
		Assert.Contains("texture bloodBG (787, 731, 87, 11)", hud);
		Assert.Contains("label \"30\" (909, 726", hud);
		Assert.Contains("texture Weapons/img/fist (534, 684", hud);
		Assert.Contains("label \"Get ammunition.", hud);
		// RELOAD stays hidden while the fist is held.
		Assert.DoesNotContain("RELOAD", hud);
		Play.Do("click 760 700", "click 760 718", "click 760 736");
		// The three mode buttons each log their mode.
		Assert.Contains("single mode\naimed mode\nburst mode\n", Play.Log.ToString());

		Play.Get<Hero>("Hero").changeWeapon("pPistol");
		Gui.addItem("ball", 24);
		Play.Do("frames 1");
		Assert.Contains("label \"RELOAD\"", Screen());
		Play.Do("click 740 760", "frames 1");
		// After the reload click, the holder count of 12 and the ammo bar appear.
		Assert.Contains("label \"12\" (692, 750", Screen());
		Assert.Contains("texture ammoBG (716, 753, 56, 15)", Screen());
	}

	[Fact]
	public void HelpHudToggleMinimapAndErrorOpenAndClose()
	{
		Play.Start(1);
		Play.Do("key F1");
		Assert.Contains("texture helpPanel", Screen());
		Play.Do("click 500 640", "key G");
		Assert.DoesNotContain("mainBG", Screen());
		Play.Do("key G", "key M");
		Assert.DoesNotContain("big_map", Screen());
		Play.Do("wait 2");
		// The big map shows only once two seconds have passed after M.
		Assert.Contains("texture big_map", Screen());
		Assert.Contains("texture mark (384.6, 667.3, 5, 5)", Screen());
		GameObject.Find("Hero").transform.position = new Vector3(3, 0, -35);
		Play.Do("frames 1");
		// Moving the hero to (3, 0, -35) takes its mark off the map.
		Assert.DoesNotContain("texture mark", Screen());
		GameObject.Find("Hero").transform.position = Vector3.zero;
		Play.Do("click 540 656", "frames 1");
		Assert.DoesNotContain("big_map", Screen());
		// Clicking the map closes it and leaves the small minimap in the corner.
		Assert.Contains("texture 768x768 (470, 707, 50, 50)", Screen());

		Play.Do("aim 8 0 -6", "click", "wait 5");
		// Walking to (8, 0, -6) opens the error panel, and a click on it closes it.
		Assert.Equal("E", Open());
		Play.Do("click 500 460");
		Assert.Equal("", Open());
	}

	[Fact]
	public void EscapeClosesHelpThenErrorThenLootThenInventoryThenTogglesSettings()
	{
		Play.Start(1);
		Play.Do("key I");
		Play.Get<Hero>("Hero").enemyInv = GameObject.Find("Crate");
		Settings.displayLoot = true;
		Gui.SetError("no");
		Play.Do("key F1");
		Assert.Equal("HELI", Open());
		// Each Escape closes the first open panel in the order help, error, loot, inventory. With
		// none open, Escape toggles settings on and then off.
		foreach (string left in new[] { "ELI", "LI", "I", "", "S", "" })
		{
			Play.Do("key Escape");
			Assert.Equal(left, Open());
		}
	}

	[Theory]
	[InlineData(100, 740, "", false)]
	[InlineData(800, 720, "", false)]
	[InlineData(600, 680, "", false)]
	[InlineData(800, 720, "nogui", true)]
	[InlineData(400, 600, "map", false)]
	[InlineData(540, 656, "map", false)]
	[InlineData(400, 600, "", true)]
	[InlineData(680, 660, "battle", false)]
	[InlineData(680, 660, "", true)]
	[InlineData(512, 300, "help", false)]
	[InlineData(512, 300, "", true)]
	public void AllowClickRefusesWorldClicksOverTheHudAndPanels(int x, int y, string state, bool allowed)
	{
		Play.Start(1);
		// Clicks over the HUD strip are refused while it shows and allowed with the GUI off. The
		// minimap's area refuses clicks only while it is up, (680, 660) only in battle, and (512,
		// 300) only while help is open.
		Settings.displayGUI = state != "nogui";
		Settings.displayMiniMap = state == "map";
		Settings.displayHelp = state == "help";
		Play.Get<Battle>("BATTLE").battle = state == "battle";
		Play.Do($"mouse {x} {y}");
		Assert.Equal(allowed, Settings.allowClick);
	}

	[Fact]
	public void CursorShowsWhatThePointerIsOver()
	{
		Play.Start(1);
		Play.Do("aim 6 0 6");
		Assert.Equal("cNormal", Cursor);
		Play.Do("aim 0 1 20");
		Assert.Equal("cBattle", Cursor);
		Play.Do("aim 4 0.5 3");
		Assert.Equal("cUse", Cursor);
		Play.Do("aim 0 1 8");
		Assert.Equal("cUse", Cursor);
		Gui.addItem("stimpack", 1);
		Play.Do("key I", "mouse 240 210");
		Assert.Equal("cUse", Cursor);
		Play.Do("key I", "aim 0 0 7", "click", "wait 4", "aim 0 1 20", "click", "wait 1", "key Space", "frames 2");
		Assert.Contains("W A I T", Screen());
		// During the enemies' turn the cursor becomes cWait.
		Assert.Equal("cWait", Cursor);
	}

	[Fact]
	public void DayPutsTheLampsOutAndNightLampsBlink()
	{
		Play.Start(1);
		Assert.Null(GameObject.Find("Lamp"));
		Assert.Null(GameObject.Find("_FLASH"));
		// Level 1 is lit by day: no Lamp or _FLASH objects, and a grey ambient of 0.42.
		Assert.Equal(new Color(0.42f, 0.42f, 0.42f), RenderSettings.ambientLight);
		Play.Start(2);
		Assert.Equal(new Color(0f, 0f, 0f), RenderSettings.ambientLight);
		Light lamp = Play.Get<Light>("Lamp");
		var seen = new System.Collections.Generic.HashSet<float>();
		for (int i = 0; i < 50; i++)
		{
			Play.Do("frames 1");
			Assert.InRange(lamp.intensity, 0.55f, 1f);
			seen.Add(lamp.intensity);
		}
		// Level 2's lamp flickers: its intensity stays between 0.55 and 1 and takes more than five
		// distinct values in 50 frames.
		Assert.True(seen.Count > 5);
	}

	[Fact]
	public void PropsBobSwayTurnFaceAndAnimate()
	{
		Play.Start(2);
		Assert.True(Play.Get<ParticleEmitter>("Campfire").particleCount > 50);
		Assert.Equal(0.5f, Play.Get<Animation>("Dog")["_sniff"].speed);
		Assert.Equal(2f, Play.Get<Animation>("Marker3D")["_spin"].speed);
		Transform buoy = GameObject.Find("Buoy").transform, scarecrow = GameObject.Find("Scarecrow").transform;
		Transform windmill = GameObject.Find("Windmill").transform, sign = GameObject.Find("Sign").transform;
		RndRotate wind = windmill.GetComponent<RndRotate>();
		float high = 0f, sway = 0f;
		for (int i = 0; i < 100; i++)
		{
			Quaternion before = windmill.rotation;
			Play.Do("frames 1");
			Assert.InRange(buoy.position.y, -0.04f, 0.04f);
			high = Mathf.Max(high, buoy.position.y);
			Assert.InRange(Mathf.DeltaAngle(0f, scarecrow.eulerAngles.y), -10.01f, 10.01f);
			sway = Mathf.Max(sway, Mathf.DeltaAngle(0f, scarecrow.eulerAngles.y));
			Assert.InRange(wind.wind, 0.3f, 2.3f);
			// Each frame the windmill turns by wind degrees, within 0.01.
			Assert.InRange(Quaternion.Angle(before, windmill.rotation) - wind.wind, -0.01f, 0.01f);
			// The sign faces the camera every frame, with a dot product above 0.999.
			Assert.True(Vector3.Dot(sign.forward, (Camera.main.transform.position - sign.position).normalized) > 0.999f);
		}
		// Over 100 frames the bob must pass 0.03 and the sway 9 degrees, so both really move.
		Assert.True(high > 0.03f && sway > 9f);
	}

	[Theory]
	[InlineData("smoke_pistol", 0.8f, 2.5f)]
	[InlineData("smokeSaw", 1f, 2.5f)]
	[InlineData("explosion", 0.25f, 1f)]
	public void SmokeStopsEmittingThenGoes(string prefab, float emitTime, float killTime)
	{
		Play.Start(2);
		var smoke = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Weapons/" + prefab), Vector3.zero, Quaternion.identity);
		// Timing trace: the emitter still runs at emitTime - 0.1 and has stopped by +0.1. The
		// object is alive at emitTime + killTime - 0.1 and gone by +0.1, so it lasts killTime
		// after emission stops; smoke_pistol stops at 0.8 and is gone soon after 3.3.
		Play.Do(FormattableString.Invariant($"wait {emitTime - 0.1f}"));
		Assert.True(smoke.particleEmitter.emit);
		Play.Do("wait 0.2");
		Assert.False(smoke.particleEmitter.emit);
		Play.Do(FormattableString.Invariant($"wait {killTime - 0.2f}"));
		Assert.True(smoke);
		Play.Do("wait 0.2");
		Assert.False(smoke);
	}

	[Fact]
	public void FlameBurstsThenCalms()
	{
		Play.Start(2);
		Equip equip = Play.Get<Equip>("Hero");
		Play.Get<Hero>("Hero").changeWeapon("flame1");
		equip.WeaponOn();
		ParticleEmitter nozzle = equip.GetComponentInChildren(typeof(Extinguish)).particleEmitter;
		equip.Flame();
		// Flame starts a burst of 1600 particles at speed 7, which within 0.8 s calms to 1 and
		// 0.1.
		Assert.Equal(1600f, nozzle.maxEmission);
		Assert.Equal(7f, nozzle.localVelocity.z);
		Play.Do("wait 0.8");
		Assert.Equal(1f, nozzle.maxEmission);
		Assert.Equal(0.1f, nozzle.localVelocity.z);
	}
}
