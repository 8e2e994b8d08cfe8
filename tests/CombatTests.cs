/*
 * Checks the combat rules on the water_tower scene, partly by calling the Combat and Equip
 * formulas directly and partly through whole fights driven by Play commands. The helpers share one
 * flow: Start rebuilds the scene with the hero placed and armed, Engage clicks a foe to open the
 * battle and leaves the pointer on it, and Screen returns only the text written by one screen
 * dump. The 34 % shown on the HUD in the ammo test is the same value getChance returns at distance
 * 5.
 */
using System;
using UnityEngine;
using Xunit;

public class CombatTests
{
	[Fact]
	public void ArmourCutsTheDamageOfAMine()
	{
		Play.Start(1);
		GameObject hero = GameObject.Find("Hero");
		hero.GetComponent<Equip>().currentArmor = "tyron";
		var mine = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Weapons/mineBulldog"), hero.transform.position, Quaternion.identity);
		// mineBulldog does 15 at any distance; tyron's class 40 takes 40 % off.
		Assert.Equal(9, Combat.getDamage(mine, hero, "mineBulldog"));
	}

	static void Put(string name, float x, float z) => GameObject.Find(name).transform.position = new Vector3(x, 0, z);

	static string Aim(string name, float y = 1)
	{
		Vector3 p = GameObject.Find(name).transform.position;
		// Invariant formatting writes the numbers with a dot whatever the culture. The default y
		// of 1 points above the ground.
		return FormattableString.Invariant($"aim {p.x} {y} {p.z}");
	}

	/// A fresh water_tower with the hero at (x, z) holding weapon, ammo and holder.
	static Hero Start(float z, string weapon = "fist", string ammo = "stimpack,1", int holder = 0, float x = 0)
	{
		Play.Start(1);
		Put("Hero", x, z);
		var hero = Play.Get<Hero>("Hero");
		// The ammo string replaces the first inventory entry. The holder is set after
		// changeWeapon, because changing weapon leaves the holder at 0.
		hero.GetComponent<Equip>().invi[0] = ammo;
		hero.changeWeapon(weapon);
		hero.GetComponent<Equip>().holder = holder;
		return hero;
	}

	/// Clicks a hostile to start the battle, then points at it on the hero's turn.
	static void Engage(string foe) => Play.Do("wait 1", Aim(foe), "click", "wait 2", Aim(foe));

	/// Points at a spot of the body's loot plate that shows and lies beyond a step from the hero.
	static string AimAtPlate(GameObject body)
	{
		// Tries 24 points at 30-degree steps, on a 0.75 ring while a < 360 and then on a 0.45
		// ring. The first point wins if it is more than 1.1 from the hero and its camera ray hits
		// a Loot(Clone) collider whose grandparent is the body.
		for (float a = 0; a < 720; a += 30)
		{
			Vector3 p = body.transform.position + Quaternion.Euler(0, a, 0) * Vector3.forward * (a < 360 ? 0.75f : 0.45f);
			Vector3 s = Camera.main.WorldToScreenPoint(p);
			if (Vector3.Distance(p, GameObject.Find("Hero").transform.position) > 1.1f && Physics.Raycast(Camera.main.ScreenPointToRay(s), out RaycastHit hit) && hit.collider.name == "Loot(Clone)" && hit.collider.transform.parent.parent == body.transform)
				return FormattableString.Invariant($"aim {p.x} {p.y} {p.z}");
		}
		// An empty string comes back when no point qualifies.
		return "";
	}

	static string Screen()
	{
		// The log length before the dump is kept so only the dump's own text is returned, while
		// earlier output stays in the log for later checks.
		int n = Play.Log.ToString().Length;
		Play.Do("screen");
		return Play.Log.ToString().Substring(n);
	}

	[Fact]
	public void MeleeWalksIntoRangeAndStrikes()
	{
		var hero = Start(17);
		var raider = Play.Get<AI>("Raider");
		Engage("Raider");
		Play.Do("click", "wait 3");
		// The hero must stop between 0.5 and 0.85 from the Raider before striking.
		Assert.InRange(Vector3.Distance(hero.transform.position, raider.transform.position), 0.5f, 0.85f);
		// 34 is the Raider's full HP, so either it lost some or the miss sound played.
		Assert.True(raider.HP < 34 || Play.Log.ToString().Contains("sound Weapons/miss"));
	}

	[Fact]
	public void ShotNeedsAmmoReloadsFromTheInventoryAndUsesIt()
	{
		var hero = Start(15, "pPistol", "ball,24");
		var equip = hero.GetComponent<Equip>();
		Engage("Raider");
		// The holder starts at 0, so no shot is possible yet.
		Assert.Contains("No Ammo", Screen());
		Play.Do("click 744 760", Aim("Raider"), "frames 1");
		// Reload trace: 24 balls fill the 12-round holder and leave ball,12, and AP drops from 14
		// to 9, five for the reload.
		Assert.Equal((12, "ball,12", 9), (equip.holder, equip.invi.ToString(), hero.curAP));
		Assert.Contains("34 %", Screen());
		Play.Do("click", "wait 2");
		// One shot takes the holder from 12 to 11 and AP from 9 to 3, which is six AP a shot.
		Assert.Equal((11, 3), (equip.holder, hero.curAP));
		Assert.True(Play.Get<AI>("Raider").HP < 34 || Play.Log.ToString().Contains("bullet_miss"));
	}

	[Fact]
	public void HiddenTargetShowsZeroAndOnlyMisfires()
	{
		var hero = Start(0.5f, "pPistol", "ball,1", 12, -4);
		Put("Raider", -4, 7);
		Engage("Raider");
		// The hero at (-4, 0.5) and the Raider at (-4, 7) are 6.5 apart, yet the chance shown is 0
		// %.
		Assert.Contains("0 %", Screen());
		Play.Do("click", "wait 2");
		Assert.Contains("sound Weapons/osechka", Play.Log.ToString());
		// The misfire spends nothing: the holder stays at 12, AP stays at 14 and the hero does not
		// move.
		Assert.Equal((12, 14, new Vector3(-4, 0, 0.5f)), (hero.GetComponent<Equip>().holder, hero.curAP, hero.transform.position));
	}

	[Fact]
	public void FlameBurnsItsTargetThroughItsParticles()
	{
		var hero = Start(18, "flame1", "gas,30");
		var raider = Play.Get<AI>("Raider");
		Play.Do("key R");
		Engage("Raider");
		Play.Do("click", "wait 3");
		// After the burst the flamer's holder stands at 2, and the red channel of the Raider's
		// meat material is below 1.
		Assert.Equal(2, hero.GetComponent<Equip>().holder);
		Assert.True(raider.HP < 34);
		Assert.True(raider.meat.renderer.material.color.r < 1);
	}

	[Fact]
	public void EnemiesApproachStrikeShootAndReload()
	{
		var hero = Start(15);
		// With 500 HP the hero survives all three enemy turns, so every holder value can be read.
		hero.HP = 500;
		Put("Shooter", -3, 15);
		var shooter = Play.Get<AI>("Shooter").GetComponent<Equip>();
		Engage("Shooter");
		var holders = new int[3];
		for (int turn = 0; turn < 3; turn++)
		{
			Play.Do("key Space", "wait 5");
			holders[turn] = shooter.holder;
		}
		// Holder 2: a shot a turn (8 of 14 AP), then a reload for 7 AP once it is empty.
		Assert.Equal(new[] { 1, 0, 5 }, holders);
		// Meanwhile the Raider has closed to within 1.5 of the hero.
		Assert.True(Vector3.Distance(hero.transform.position, Play.Get<AI>("Raider").transform.position) < 1.5f);
		Assert.True(hero.HP < 500);
		Assert.Contains("sound Weapons/reload1", Play.Log.ToString());
	}

	[Fact]
	public void EnemyHeldByABulldogFromTheCrateLosesItsTurns()
	{
		Play.Start(1);
		var hero = Play.Get<Hero>("Hero");
		Play.Do("aim 4 1 3", "click", "wait 4", "mouse 500 400", "scroll -1", "wait 0.3", "scroll -1", "wait 0.3", "click 488 550", "click 570 617");
		Put("Hero", 0, 15);
		Play.Do("key I", "click 242 210", "key Escape");
		Put("Hero", 0, 13);
		Put("Raider", 0, 17);
		Engage("Raider");
		Play.Do("key Space", "wait 4");
		AI raider = Play.Get<AI>("Raider");
		Vector3 held = raider.transform.position;
		Assert.True(raider.trapped);
		// The Raider is held and has lost exactly 15 of its 34 HP, while the hero keeps all 30.
		Assert.Equal((30, 34 - 15), (hero.HP, raider.HP));
		Assert.Contains("sound Weapons/trap", Play.Log.ToString());
		Play.Do("key Space", "wait 4");
		// One turn later the held Raider has not moved and the hero is still unhurt.
		Assert.Equal((30, held), (hero.HP, raider.transform.position));
	}

	[Fact]
	public void KilledEnemyRagdollsBleedsLeavesTheBattleAndCanBeLooted()
	{
		var hero = Start(18);
		hero.HP = 500;
		// A blood level of 0.3 is checked later as the size of the blood decal.
		Settings.bloodLevel = 0.3f;
		var raider = GameObject.Find("Raider");
		raider.GetComponent<AI>().HP = 1;
		Engage("Raider");
		// The loop stops early once the AI component is gone, because a destroyed component tests
		// false. Aiming at 1.8 points higher on the body than the default.
		for (int turn = 0; turn < 4 && raider.GetComponent<AI>(); turn++)
			Play.Do(turn > 0 ? "key Space" : "frames 1", "wait 5", Aim("Raider", 1.8f), "click", "wait 3");
		Assert.Equal("Untagged", raider.tag);
		Assert.DoesNotContain(raider, Play.Get<Battle>("BATTLE").members);
		// The body has become a ragdoll: no Rigidbody under it is kinematic any more.
		Assert.All(raider.GetComponentsInChildren(typeof(Rigidbody)), r => Assert.False(r.rigidbody.isKinematic));
		Play.Do("wait 10");
		var decal = GameObject.Find("BloodProjector(Clone)").GetComponent<Projector>();
		// The decal's orthographic size lands between 0.3 and 0.302, matching the blood level of
		// 0.3.
		Assert.InRange(decal.orthographicSize, 0.3f, 0.302f);
		Play.Do("key Space", "wait 5", AimAtPlate(raider), "click", "wait 2");
		Assert.Contains("Weapons/img/kukri", Screen());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EnemyWalksPastTheBodyOfTheFriendItKilled(bool oneAfterAnother)
	{
		var hero = Start(12);
		// Both values of FalloutMode must give the same outcome.
		Settings.FalloutMode = oneAfterAnother;
		var friend = GameObject.Find("Vasya");
		friend.GetComponent<AI>().HP = 1;
		// Vasya, with 1 HP, stands at z 14.5 between the hero at 12 and the Raider at 17.
		Put("Vasya", 0, 14.5f);
		Put("Raider", 0, 17);
		Engage("Raider");
		// Enemy turns run until the hero is first hurt, six at most.
		for (int turn = 0; turn < 6 && hero.HP == 30; turn++)
			Play.Do("key Space", "wait 5");
		Assert.Equal("Untagged", friend.tag);
		Assert.True(hero.HP < 30);
		// The Raider must reach the hero past the body without any exception being logged.
		Assert.DoesNotContain("exception", Play.Log.ToString());
	}

	[Fact]
	public void HeroDeathLoadsTheLevelAgain()
	{
		var hero = Start(15);
		hero.HP = 1;
		Put("Raider", 0, 16);
		Engage("Raider");
		for (int turn = 0; turn < 4 && !hero.dead; turn++)
			Play.Do("key Space", "wait 5");
		Assert.True(hero.dead);
		Play.Do("wait 10");
		// Unity's equality makes a destroyed object equal null, so this shows the old Hero is gone
		// and the fresh one has its full 30 HP.
		Assert.True(hero == null);
		Assert.Equal(30, Play.Get<Hero>("Hero").HP);
	}

	[Theory]
	[InlineData("Raider", 19, "pPistol", true)]
	[InlineData("Raider", 16, "pPistol", false)]
	[InlineData("Raider", 40, "flame1", false)]
	[InlineData("Hero", 40, "kukri", true)]
	[InlineData("Hero", 19, "kukri", false)]
	public void AFinalHitBurstsTheHeadOnlyWhenBigEnough(string target, int hit, string weapon, bool burst)
	{
		Play.Start(1);
		var body = GameObject.Find(target);
		var attacker = GameObject.Find(target == "Hero" ? "Raider" : "Hero");
		// Damage is called directly with HP at 4, so every hit is fatal. Per the rows, pistol hits
		// of 19 burst the head and hits of 16 do not, flame never does even at 40, and a kukri on
		// the hero bursts it at 40 but not at 19.
		if (body.GetComponent<AI>()) { body.GetComponent<AI>().HP = 4; body.GetComponent<AI>().Damage(hit, attacker, weapon); }
		else { body.GetComponent<Hero>().HP = 4; body.GetComponent<Hero>().Damage(hit, attacker, weapon); }
		Play.Do("frames 5");
		Assert.Contains("label \"-" + hit + "\"", Screen());
		// Every ragdoll part goes loose except wall_detector, which stays kinematic.
		Assert.All(body.GetComponentsInChildren(typeof(Rigidbody)), r => Assert.Equal(r.name == "wall_detector", r.rigidbody.isKinematic));
		Assert.Equal(burst, GameObject.Find("Brain(Clone)") != null);
		if (burst && target == "Raider")
			Assert.True(GameObject.Find("BrainProjector(Clone)").GetComponent<Projector>().orthographicSize >= Settings.bloodLevel);
	}

	[Theory]
	[InlineData("Raider")]
	[InlineData("Hero")]
	public void AnEvadedHitOnlyPlaysTheMissSound(string target)
	{
		Start(19);
		Engage("Raider");
		var attacker = GameObject.Find(target == "Hero" ? "Raider" : "Hero");
		var ai = Play.Get<AI>("Raider");
		var hero = Play.Get<Hero>("Hero");
		if (target == "Hero") { hero.evade = true; hero.Damage(10, attacker, "kukri"); }
		else { ai.evade = true; ai.Damage(10, attacker, "kukri"); }
		// Both sides keep full HP, and the hit that was absorbed also clears evade.
		Assert.Equal((30, 34, false, false), (hero.HP, ai.HP, hero.evade, ai.evade));
		Assert.Contains("sound Weapons/miss", Play.Log.ToString());
	}

	[Theory]
	[InlineData(5, 5, 5, 0, 14, 30)]
	[InlineData(7, 5, 5, 2, 15, 38)]
	public void ApAndHpFollowTheStats(int ag, int ht, int st, int lvl, float ap, int hp)
	{
		Play.Start(1);
		var clan = Play.Get<Clan>("Hero");
		(clan.AG, clan.HT, clan.ST, clan.lvl) = (ag, ht, st, lvl);
		// AG 5, HT 5, ST 5 and level 0 give 14 AP and 30 HP. AG 7 with level 2 gives 15 AP and 38
		// HP.
		Assert.Equal((ap, hp), (Combat.getAP(clan.gameObject), Combat.getHP(clan.gameObject)));
	}

	[Theory]
	[InlineData(0.5f, 95)]
	[InlineData(5, 34)]
	[InlineData(8.5f, 0)]
	public void ChanceFallsWithDistanceUnderACap(float distance, int chance)
	{
		Play.Start(1);
		Put("Raider", 0, distance);
		// With the pistol, distance 0.5 gives 95, the cap; distance 5 gives 34; distance 8.5 gives
		// 0.
		Assert.Equal(chance, Combat.getChance(GameObject.Find("Hero"), GameObject.Find("Raider"), "pPistol"));
	}

	[Fact]
	public void MissIsRareAtTheCapAndAlmostSureOutOfRange()
	{
		Play.Start(1);
		GameObject hero = GameObject.Find("Hero"), raider = GameObject.Find("Raider");
		// Out of 1000 draws at distance 0.5, the 95 % cap means about 50 misses, which must fall
		// between 10 and 80. At distance 9, where the chance is 0, at least 970 must miss.
		int Misses() { int n = 0; for (int i = 0; i < 1000; i++) if (Combat.miss(hero, raider, "pPistol")) n++; return n; }
		Put("Raider", 0, 0.5f);
		Assert.InRange(Misses(), 10, 80);
		Put("Raider", 0, 9);
		Assert.InRange(Misses(), 970, 1000);
	}

	[Theory]
	[InlineData("ball,24", 0, true, 12, "ball,12")]
	[InlineData("ball,5", 3, true, 8, "")]
	[InlineData("ball,24", 12, false, 12, "ball,24")]
	[InlineData("9mm,6", 0, false, 0, "9mm,6")]
	public void ReloadFillsTheHolderFromTheInventory(string ammo, int holder, bool done, int after, string left)
	{
		var equip = Start(0, "pPistol", ammo, holder).GetComponent<Equip>();
		// ball,24 on an empty holder fills it to 12 and leaves ball,12. ball,5 on 3 makes 8 and
		// empties the entry. A full holder of 12 refuses to reload, and 9mm does not load pPistol.
		Assert.Equal((done, after, left), (equip.reloadWeapon(), equip.holder, equip.invi.ToString()));
	}

	[Theory]
	[InlineData("ball,5", 7, "ball,12")]
	[InlineData("stimpack,2", 7, "ball,7,stimpack,2")]
	[InlineData("stimpack,2", 0, "stimpack,2")]
	public void ChangingWeaponUnchargesTheHolder(string ammo, int holder, string left)
	{
		var hero = Start(0, "pPistol", ammo, holder);
		var equip = hero.GetComponent<Equip>();
		hero.changeWeapon("fist");
		// Unloading returns the rounds: 7 join ball,5 as ball,12, or go in front as a new ball,7
		// entry. An empty holder adds nothing.
		Assert.Equal((left, 0), (equip.invi.ToString(), equip.holder));
	}

	[Fact]
	public void AShotEmptiesTheHolderOneRoundAtATime()
	{
		var equip = Start(0, "pPistol", "ball,1", 1).GetComponent<Equip>();
		Assert.True(equip.ammoInHolder());
		equip.ammoDeduct();
		Assert.Equal((0, false), (equip.holder, equip.ammoInHolder()));
		equip.currentWeapon = "fist";
		// The fist always counts as loaded, even with an empty holder.
		Assert.True(equip.ammoInHolder());
	}
}
