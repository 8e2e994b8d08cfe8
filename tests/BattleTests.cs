/*
 * Drives the water_tower scene through Play command strings and checks the turn-based battle: what
 * starts it, the patrol before it, the hero's AP spending, the hand-over to the enemies, and how
 * the member list decides when it ends. Each test calls Play.Start first, so no scene state passes
 * from one test to the next. Raid holds the shared opening that brings a battle to the hero's
 * first turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// water_tower from its start, the hero walked north until the Raider sees it and the hero's turn has come.
	static Battle Raid()
	{
		Play.Start(1);
		// This walk to z 12 and seven-second wait is also the first InlineData row below, which
		// asserts that a battle starts, so every test built on Raid relies on that row holding.
		Play.Do("aim 0 0 12", "click", "wait 7");
		return Play.Get<Battle>("BATTLE");
	}

	static string Screen() => Player.ScreenDump();

	[Theory]
	[InlineData(true, "aim 0 0 12", "click", "wait 7")]
	[InlineData(true, "aim 0 0 6", "click", "wait 4", "aim 0 1 20", "click", "wait 2")]
	[InlineData(false, "aim 0 1 20", "click", "wait 2")]
	public void AHostileThatSeesTheHeroOrIsClickedWithin15StartsTheBattle(bool starts, params string[] commands)
	{
		Play.Start(1);
		// The Shooter's place before the commands is kept so the check below can compare how far
		// it moved.
		Vector3 shooter = GameObject.Find("Shooter").transform.position;
		Play.Do(commands);
		Battle b = Play.Get<Battle>("BATTLE");
		Assert.Equal(starts, b.battle);
		Assert.Equal(starts, b.members.Contains(GameObject.Find("Raider")));
		Assert.Equal(starts, Screen().Contains("label \"!\""));
		Assert.Equal(starts, Play.Log.ToString().Contains("sound mp3_raid"));
		if (starts)
		{
			// Once the battle starts, the Shooter must end more than one unit nearer the alarm
			// point than it began.
			Assert.True(Vector3.Distance(GameObject.Find("Shooter").transform.position, b.alarmPos) < Vector3.Distance(shooter, b.alarmPos) - 1);
			Play.Do("wait 6");
			// Six seconds later the battle's AudioSource volume must be zero to two decimal
			// places.
			Assert.Equal(0, b.GetComponent<AudioSource>().volume, 2);
		}
	}

	[Fact]
	public void HostilesPatrolNearTheirCradleAndTheSatelliteFollowsTheHero()
	{
		Play.Start(1);
		Play.Do("wait 20", "aim 8 0 -2", "click", "wait 15");
		Vector3 raider = GameObject.Find("Raider").transform.position;
		// The Raider must have left its cradle at (0, 0, 20) yet stay within 4.5 of it. No battle
		// may start, because the hero first walked away to (8, 0, -2).
		Assert.NotEqual(new Vector3(0, 0, 20), raider);
		Assert.InRange(Vector3.Distance(raider, new Vector3(0, 0, 20)), 0, 4.5f);
		Assert.False(Play.Get<Battle>("BATTLE").battle);
		Assert.InRange(Vector3.Distance(GameObject.Find("Vasya").transform.position, GameObject.Find("Hero").transform.position), 0, 3.5f);
	}

	[Fact]
	public void TheHeroSpendsAPOnMovesAndEndTurnHandsOverToTheEnemies()
	{
		Battle b = Raid();
		Hero hero = Play.Get<Hero>("Hero");
		GUI_Hint hint = Play.Get<GUI_Hint>("HGUI");
		Play.Do("aim -1 0 13", "frames 2");
		string s = Screen();
		// The cost is the planned path's length in AP steps, rounded, so a path of length L costs
		// round(L / APstep).
		int cost = (int)Mathf.Round(hero.PathDistance(hint.pathCorners) / Combat.APstep);
		Assert.True(b.my_turn);
		Assert.Equal(14, hero.curAP);
		Assert.Contains("label \"END TURN\"", s);
		Assert.Contains("label \"14\"", s);
		Assert.Contains("field \"" + cost + "\"", s);
		Assert.Contains(": line (", s);
		// The range ring is 1.05 × (AP + 1) × APstep. At 14 AP, 3.94 fits an APstep of 0.25: 1.05
		// × 15 × 0.25 = 3.9375, printed as 3.94.
		Assert.Contains("projector 3.94", s);

		Play.Do("click", "wait 2");
		// The walk may spend up to two AP less than the estimate, so the check accepts anything
		// from 14 - cost up to 14 - cost + 2.
		Assert.InRange(hero.curAP, 14 - cost, 14 - cost + 2);
		Assert.Contains("label \"" + hero.curAP + "\"", Screen());
		Assert.Contains("projector " + (1.05f * (hero.curAP + 1) * Combat.APstep).ToString("0.##"), Screen());

		Vector3 raider = GameObject.Find("Raider").transform.position, at = hero.transform.position;
		// This click ends the turn. The hero must not move, my_turn becomes false and the wait
		// label appears.
		Play.Do("click 680 659", "frames 1");
		Assert.Equal(at, hero.transform.position);
		Assert.False(b.my_turn);
		Assert.Contains("label \"W A I T\"", Screen());
		Play.Do("wait 6");
		Assert.True(b.my_turn);
		Assert.Equal(14, hero.curAP);
		Assert.Contains("label \"END TURN\"", Screen());
		// On the hero's next turn AP is back at 14, and the Raider has moved more than a unit
		// toward the hero in z.
		Assert.True(GameObject.Find("Raider").transform.position.z < raider.z - 1);
	}

	[Theory]
	[InlineData("Raider", true, "Raider")]
	[InlineData("Vasya,Shooter,Crate", true, "Vasya,Shooter")]
	[InlineData("Vasya,Crate", false, "Vasya")]
	[InlineData("", false, "")]
	public void CheckEnemiesEndsTheBattleWhenNoHostileMemberIsLeft(string members, bool goesOn, string left)
	{
		Battle b = Raid();
		Play.Do("wait 6");
		// RemoveEmptyEntries turns the empty row into an empty list. Crate is dropped in every row
		// and Vasya is kept, yet only the rows with the Raider or the Shooter keep the battle
		// going.
		b.members = members.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(GameObject.Find).ToList();
		// The log length before the key is kept so the swamp sound is looked for only in what
		// comes after it.
		int logged = Play.Log.ToString().Length;
		Play.Do("key Space");
		Assert.Equal(goesOn, b.battle);
		Assert.Equal(left, string.Join(",", b.members.Select(m => m.name)));
		Play.Do("frames 1");
		Assert.Equal(goesOn, GameObject.Find("fist(Clone)") != null);
		Assert.Equal(goesOn, Screen().Contains("texture combat_bg"));
		Assert.Equal(!goesOn, Play.Log.ToString().Substring(logged).Contains("sound mp3_swamp"));
		Play.Do("wait 1");
		// A second later the list is empty whenever the battle ended, even in the Vasya row that
		// still held Vasya just after the key.
		Assert.Equal(goesOn, b.members.Count > 0);
	}
}
