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
		var mine = (GameObject)Object.Instantiate(Resources.Load("Weapons/mineBulldog"), hero.transform.position, Quaternion.identity);
		// mineBulldog does 15 at any distance; tyron's class 40 takes 40 % off.
		Assert.Equal(9, Combat.getDamage(mine, hero, "mineBulldog"));
	}
}
