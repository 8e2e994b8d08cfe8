/*
 * Checks the inventory and loot panels on water_tower: taking items from the crate and from the
 * Raider under the weight limit, equipping, healing and deleting in the inventory, the AP the
 * inventory costs in battle, and mines as carried items. Carry starts a scene in which the hero
 * holds exactly the given entries. Inv prints an Equip's entries with spaces between them while
 * each entry keeps its own comma, so "stimpack,1 ball,24" is two entries.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	static Hero Hero => Play.Get<Hero>("Hero");
	static string Inv(string name) => string.Join(" ", Play.Get<Equip>(name).invi.Cast<object>());

	/// water_tower with the hero carrying these entries.
	static Equip Carry(params string[] items)
	{
		Play.Start(1);
		Equip kit = Play.Get<Equip>("Hero");
		kit.invi.Clear();
		// Writing at index length appends, because the Array setter grows the list up to that
		// index.
		foreach (string s in items) kit.invi[kit.invi.length] = s;
		return kit;
	}

	static void Battle(Vector3 raiderAt)
	{
		GameObject raider = GameObject.Find("Raider");
		raider.transform.position = raiderAt;
		// EnemyFound with the hero starts the battle without a click.
		raider.GetComponent<AI>().EnemyFound(Hero.gameObject);
		Play.Do("wait 1.5");
	}

	[Fact]
	public void LootingTheCrateTakesOneItemAPartOrNothingPastTheWeight()
	{
		Play.Start(1);
		Play.Do("aim 4 1 3", "click", "wait 4");
		Assert.True(Settings.displayLoot);
		Play.Do("click 488 210", "click 632 222", "wait 0.3", "click 488 210");
		Assert.Equal("stimpack,1 ball,24", Inv("Hero"));
		Assert.StartsWith("stimpack,1 pPistol,1", Inv("Crate"));

		Play.Do("mouse 500 400");
		for (int i = 0; i < 4; i++) Play.Do("scroll -1", "wait 0.3");
		Play.Do("click 488 550", "frames 1");
		// After four rows of scrolling, the item clicked is too heavy for the default stats, so
		// the take is refused with this message.
		Assert.Equal("max weight exceeded", Settings.errorMessage);
		Play.Do("key Escape", "click 450 617", "frames 1");
		// Take all is refused as a whole: the error opens and neither inventory changes.
		Assert.True(Settings.displayError);
		Assert.Equal("stimpack,1 ball,24", Inv("Hero"));
		Assert.EndsWith("gas1,1 tyron,5", Inv("Crate"));
		Play.Do("key Escape", "click 570 617");
		Assert.False(Settings.displayLoot);

		// ST 10 raises the limit enough for take all to empty the crate, close the panel and reset
		// the list's scroll index to 0.
		Play.Get<Clan>("Hero").ST = 10;
		Play.Do("aim 4 1 3", "click", "wait 1", "mouse 500 400", "scroll -1", "wait 0.3", "click 450 617");
		Assert.Equal("", Inv("Crate"));
		Assert.False(Settings.displayLoot);
		Assert.Equal(0, Play.Get<GUI_Stat>("HGUI").startIndex);
	}

	[Fact]
	public void StealingInBattleCostsStealAPAndTakeAllTakesEverything()
	{
		Play.Start(1);
		Battle(new Vector3(0, 0, 2));
		Play.Do("aim 0.6 0.05 1.5", "click", "wait 1.2");
		// Stealing from the Raider two units away costs steal_AP and makes the Raider the hero's
		// enemyInv.
		Assert.Equal(Hero.AP - Settings.steal_AP, Hero.curAP);
		Assert.Equal("Raider", Hero.enemyInv.name);
		Play.Do("click 450 617");
		// Take all moves the kukri over, leaves the Raider empty and closes the panel.
		Assert.Equal("stimpack,1 kukri,1", Inv("Hero"));
		Assert.Equal("", Inv("Raider"));
		Assert.False(Settings.displayLoot);
	}

	[Fact]
	public void InventoryEquipsHealsScrollsAndShowsTheItem()
	{
		Equip kit = Carry("pPistol,1", "tyron,1", "gas1,1", "stimpack,2", "ball,5", "gas,30", "9mm,12");
		Play.Get<Clan>("Hero").HT = 10;
		Hero.HP = 5;
		Play.Do("key I", "click 242 210", "click 242 295", "click 242 380", "click 242 465");
		// With HT 10 and HP 5, the first stimpack brings the hero to 35.
		Assert.Equal(35, Hero.HP);
		Play.Do("click 242 465", "mouse 242 295", "screen");
		// The second stimpack stops at 40 rather than 65, the most HP these stats allow.
		Assert.Equal(40, Hero.HP);
		Assert.DoesNotContain("stimpack", Inv("Hero"));
		Assert.Equal("pPistol", kit.currentWeapon);
		Assert.Equal("Weapons/img/pPistol", Play.Get<GUI_Stat>("HGUI").weaponPreview.name);
		Assert.Equal("tyron", kit.currentArmor);
		Assert.Equal("gas1", kit.currentHelmet);
		string log = Play.Log.ToString();
		Assert.Contains("\"weight: 23 of 70\"", log);
		Assert.Contains("\"Armor Class: 42\"", log);
		Assert.Contains("\"RP-12\\nDmg: 7-13", log);
		Assert.Contains("\"Armor\\n40\\n16\"", log);
		// Wearing the gas1 helmet puts a gas1 clone on the hero at (0, 1.7, 0).
		Assert.Contains("gas1(Clone) [Untagged] at (0.0, 1.7, 0.0)", log);

		Play.Do("click 242 210", "scroll -1", "wait 0.2", "screen");
		// Clicking the equipped pistol again goes back to the fist.
		Assert.Equal("fist", kit.currentWeapon);
		Assert.Contains("texture Weapons/img/9mm (152, 510", Play.Log.ToString());
	}

	[Fact]
	public void DeleteRemovesTheChosenAmountOrTheWholeItemAndTakesItOff()
	{
		Equip kit = Carry("tyron,1", "gas,30");
		kit.currentArmor = "tyron";
		Play.Do("key I", "click 358 306", "wait 0.3", "click 377 277");
		// Deleting part of the gas leaves gas,1 of the 30.
		Assert.Equal("tyron,1 gas,1", Inv("Hero"));
		Play.Do("click 377 192");
		Assert.Equal("gas,1", Inv("Hero"));
		// Deleting the worn tyron removes its entry and clears currentArmor.
		Assert.Null(kit.currentArmor);
	}

	[Fact]
	public void InventoryCostsAPOnlyInBattle()
	{
		Play.Start(1);
		Play.Do("key I", "key I");
		Battle(new Vector3(0, 0, 20));
		// Outside battle, opening and closing the inventory costs nothing.
		Assert.Equal(Hero.AP, Hero.curAP);
		Play.Do("click 980 720", "frames 1");
		Assert.True(Settings.displayInv);
		Assert.Equal(Hero.AP - Combat.APinventory, Hero.curAP);
		Play.Do("key I", "key I");
		Assert.False(Settings.displayInv);
		// In battle the first opening costs APinventory. With the AP that is left, the next try is
		// refused and the panel stays closed.
		Assert.Equal("not enough AP to enter inventory", Settings.errorMessage);
	}

	[Fact]
	public void AMineIsDroppedPickedUpAgainAndFiresAtAnEnemy()
	{
		Carry("mineBolt,1");
		Play.Do("key I", "click 242 210", "key Escape", "aim -1.6 0 0.5", "click", "wait 2");
		GameObject mine = GameObject.Find("mineBolt");
		// The dropped mine lies at the origin and is gone from the inventory. Clicking it takes it
		// back.
		Assert.Equal(Vector3.zero, mine.transform.position);
		Assert.Equal("", Inv("Hero"));
		Play.Do("aim 0 0 0", "click", "wait 2");
		Assert.True(mine == null);
		Assert.Equal("mineBolt,1", Inv("Hero"));

		Play.Do("key I", "click 242 210", "key Escape");
		Hero.transform.position = new Vector3(0, 0, -10);
		AI raider = Play.Get<AI>("Raider");
		raider.transform.position = GameObject.Find("mineBolt").transform.position;
		Play.Do("wait 0.6");
		// The Raider placed on the re-laid mine sets it off within 0.6 s and dies, while the hero
		// stands 10 away.
		Assert.Contains("sound Weapons/explosio", Play.Log.ToString());
		Assert.True(raider.HP <= 0);
	}

	[Theory]
	[InlineData("mineBolt", 90, 15, false, false)]
	[InlineData("mineBulldog", 15, 30, true, true)]
	[InlineData("mineHedgehog", 30, 30, false, false)]
	public void AMineDamagesExplodesOrHolds(string name, int damage, int heroHP, bool trapped, bool stays)
	{
		Play.Start(1);
		AI raider = Play.Get<AI>("Raider");
		Hero.transform.position = new Vector3(0, 0, 15);
		var mine = (GameObject)Object.Instantiate(Resources.Load("Weapons/" + name), raider.transform.position, Quaternion.identity);
		mine.name = name;
		Play.Do("wait 1.2");
		// Each mine sits on the Raider. Bolt deals 90 and also takes half of the hero's 30 HP at z
		// 15; bulldog deals 15, holds the Raider and stays; hedgehog deals 30 and is gone.
		Assert.Equal(34 - damage, raider.HP);
		Assert.Equal(heroHP, Hero.HP);
		Assert.Equal(trapped, raider.trapped);
		Assert.Equal(stays, mine != null);
	}

	[Theory]
	[InlineData("gas,30", "tyron", 4, true, "tyron,4 gas,30")]
	[InlineData("gas,35", "tyron", 4, false, "gas,35")]
	[InlineData("gas,30", "gas", 5, true, "gas,35")]
	public void AddItemKeepsToTheHerosMaxWeight(string have, string item, int num, bool ok, string after)
	{
		Carry(have);
		// gas,30 plus four tyron fits and gas,35 plus four does not. Five more gas stack onto the
		// existing entry as gas,35.
		Assert.Equal(ok, Play.Get<GUI_Stat>("HGUI").addItem(item, num));
		Assert.Equal(after, Inv("Hero"));
		Assert.Equal(!ok ? "max weight exceeded" : "", Settings.errorMessage);
	}

	[Fact]
	public void RemoveItemTakesOneUnitOrTheLastEntry()
	{
		Carry("gas,1", "stimpack,2");
		GUI_Stat gui = Play.Get<GUI_Stat>("HGUI");
		gui.startIndex = 1;
		// Removing one of two stimpacks keeps the entry as stimpack,1.
		gui.RemoveItem("stimpack", "2", 1);
		Assert.Equal("gas,1 stimpack,1", Inv("Hero"));
		gui.RemoveItem("gas", "1", 0);
		Assert.Equal("stimpack,1", Inv("Hero"));
		// Removing the last unit of an entry drops the entry and resets the scroll index from 1 to
		// 0.
		Assert.Equal(0, gui.startIndex);
	}

	[Fact]
	public void EquipWeighsAndStacksItems()
	{
		Equip kit = Carry("gas,30", "tyron", "ball,24");
		// An entry without a count, such as tyron, is still weighed; the three entries total 220.
		Assert.Equal(220, kit.getWeight());
		Assert.True(kit.addItem("ball", 6));
		kit.addItem("stimpack", 1);
		// A new item goes in front, and ball stacks to 30.
		Assert.Equal("stimpack,1 gas,30 tyron ball,30", Inv("Hero"));
	}
}
