/*
 * Checks the hero's movement, camera orbit and zoom, logo timer, swinging door and fading wall in
 * the water_tower level, driving them with aim, click, mouse, scroll and frame commands. Field
 * builds the shared scene for each test and stores the hero in a static field. The tests read
 * positions, angles, animation clips and agent speeds after a set number of frames or seconds. The
 * last test calls MouseOrbit.ClampAngle directly.
 */
using UnityEngine;
using Xunit;

public class WalkTests
{
	/// <summary>
	/// Set by Field. Every test that reads it calls Field first.
	/// </summary>
	static Hero hero;

	/// water_tower with the hostiles moved far north, so no battle starts near the door.
	static Transform Field()
	{
		Play.Start(1);
		foreach (string n in new[] { "Raider", "Shooter" }) GameObject.Find(n).transform.position += Vector3.forward * 60;
		hero = Play.Get<Hero>("Hero");
		return GameObject.Find("hinge").transform;
	}

	/// <summary>
	/// Distance in the ground plane only, so the hero's height does not affect arrival checks.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) => new Vector2(a.x - b.x, a.z - b.z).magnitude;

	[Theory]
	[InlineData(3, -2, "_walk", 1.6f)]
	[InlineData(-10, -2, "_jog", 3.6f)]
	public void ClickOnGroundWalksNearRunsFarAndStopsThere(int x, int z, string clip, float speed)
	{
		Field();
		Play.Do("aim " + x + " 0 " + z, "click", "frames 5");
		Assert.True(hero.walk);
		Assert.True(hero.animation.IsPlaying(clip));
		Assert.Equal(speed, hero.GetComponent<NavMeshAgent>().speed);
		Play.Do("wait 5");
		Assert.False(hero.walk);
		Assert.True(hero.animation.IsPlaying("_idle"));
		Assert.True(Flat(hero.transform.position, new Vector3(x, 0, z)) < 0.25f);
	}

	[Fact]
	public void ClickOnAWallDoesNotMoveTheHero()
	{
		Field();
		// The aim point is 1.5 up on a wall, so the click gives no walk target and the hero stays
		// at the origin.
		Play.Do("aim -4 1.5 3", "click", "wait 1");
		Assert.False(hero.walk);
		Assert.Equal(Vector3.zero, hero.transform.position);
	}

	[Fact]
	public void RunIntoTheCrateStopsAtItsSideUntilCheckStallingFreesTheHero()
	{
		Field();
		Play.Do("aim 8 0 6", "click", "frames 5");
		Vector3 at = hero.transform.position;
		// Steps one frame at a time until the position holds still for a frame, at most 200
		// frames. The hero is then pressed against the crate while walk is still set.
		for (int i = 0; i < 200 && (i == 0 || hero.transform.position != at); i++)
		{
			at = hero.transform.position;
			Play.Do("frames 1");
		}
		Assert.True(hero.walk);
		// at.x + 0.3 rounds to 3.4, so the hero stops at x ≈ 3.1.
		Assert.Equal(3.4f, at.x + 0.3f, 1);
		Vector3 back = -hero.transform.forward * 0.1f;
		float yaw = hero.transform.eulerAngles.y;
		Play.Do("wait 0.6");
		Assert.False(hero.walk);
		Assert.True(hero.animation.IsPlaying("_idle"));
		// After the stall the hero sits exactly 0.1 behind its facing, idles and has turned.
		Assert.True(Vector3.Distance(at + back, hero.transform.position) < 1e-4f);
		Assert.NotEqual(yaw, hero.transform.eulerAngles.y, 1);
		Play.Do("aim 0 0 -3", "click", "wait 0.5");
		Assert.True(hero.walk);
		Assert.True(Vector3.Distance(at, hero.transform.position) > 0.5f);
	}

	[Fact]
	public void CameraFollowsOrbitsAndZoomsWithinLimitsUnlessAPanelIsOpen()
	{
		Field();
		Transform cam = Camera.main.transform;
		Play.Do("aim 3 0 -2", "click", "wait 3");
		// The camera starts 30 from the hero. A 100-pixel drag to the right gives yaw 50.
		Assert.Equal(30, Vector3.Distance(cam.position, hero.transform.position), 3);
		Play.Do("mouse 512 384", "down 1", "mouse 612 384", "up 1");
		Assert.Equal(50, cam.eulerAngles.y, 2);
		Play.Do("down 1", "mouse 612 184", "up 1");
		// Dragging 200 pixels up stops pitch at 35, and a later 400-pixel drag down stops it at
		// 80. These are the ClampAngle limits.
		Assert.Equal(35, cam.eulerAngles.x, 2);
		Play.Do("down 1", "mouse 612 584", "mouse 612 784", "up 1");
		Assert.Equal(80, cam.eulerAngles.x, 2);
		Play.Do("scroll 3");
		// Each scroll unit takes 1 off the distance: scroll 3 turns 30 into 27. Scroll 30 stops at
		// 15 and scroll -50 stops at 40.
		Assert.Equal(27, Vector3.Distance(cam.position, hero.transform.position), 3);
		Play.Do("scroll 30");
		Assert.Equal(15, Vector3.Distance(cam.position, hero.transform.position), 3);
		Play.Do("scroll -50");
		Assert.Equal(40, Vector3.Distance(cam.position, hero.transform.position), 3);
		Play.Do("key I", "down 1", "mouse 312 384", "up 1", "scroll 5");
		Assert.True(Settings.displayInv);
		Assert.Equal(50, cam.eulerAngles.y, 2);
		Assert.Equal(40, Vector3.Distance(cam.position, hero.transform.position), 3);
		Play.Do("key I");
	}

	[Fact]
	public void LogoIsGoneAfterThreeSeconds()
	{
		Field();
		Play.Do("wait 2.8");
		Assert.False(GameObject.Find("brain3D") == null);
		Play.Do("wait 0.3");
		Assert.True(GameObject.Find("brain3D") == null);
	}

	[Fact]
	public void DoorSwingsAwayFromTheHeroAtItsSpeedAndClosesBehindIt()
	{
		Transform hinge = Field();
		hero.transform.position = new Vector3(0, 0, 5.5f);
		Play.Do("aim 0 0 11", "click");
		for (int i = 0; i < 200 && hinge.eulerAngles.y == 0; i++) Play.Do("frames 1");
		float before = hinge.eulerAngles.y;
		Play.Do("frames 1");
		// Once the door starts moving, one frame turns it by 1.6 × 80 × 0.02 = 2.56 degrees, with
		// yaw falling toward 270.
		Assert.Equal(1.6f * 80 * 0.02f, before - hinge.eulerAngles.y, 2);
		Play.Do("wait 0.7");
		Assert.Equal(270, hinge.eulerAngles.y, 1);
		Play.Do("wait 2");
		Assert.Equal(0, Quaternion.Angle(hinge.rotation, Quaternion.identity), 1);
	}

	[Fact]
	public void RunningHeroSlowsToAWalkAtADoor()
	{
		Field();
		Play.Do("aim 0 0 12", "click", "frames 5");
		Assert.True(hero.run);
		// Steps until the hero passes z 7.5, for at most 200 frames, then checks that it has
		// dropped to walking speed.
		for (int i = 0; i < 200 && hero.transform.position.z < 7.5f; i++) Play.Do("frames 1");
		Assert.False(hero.run);
		Assert.True(hero.animation.IsPlaying("_walk"));
		Assert.Equal(1.6f, hero.GetComponent<NavMeshAgent>().speed);
	}

	[Theory]
	[InlineData(7.6f, 270)]
	[InlineData(8f, 90)]
	[InlineData(8.4f, 90)]
	public void DoorOpensAwayFromTheSideTheAgentComesFrom(float z, float angle)
	{
		Transform hinge = Field();
		hero.transform.position = new Vector3(0, 0, z);
		Play.Do("wait 1");
		Assert.Equal(angle, hinge.eulerAngles.y, 1);
	}

	[Fact]
	public void DoorStaysOpenUntilTheLastAgentLeaves()
	{
		Transform hinge = Field();
		Transform friend = GameObject.Find("Vasya").transform;
		hero.transform.position = new Vector3(0, 0, 7.6f);
		Play.Do("frames 5");
		friend.position = new Vector3(0.5f, 0, 7.6f);
		Play.Do("wait 1");
		friend.position = new Vector3(2.5f, 0, 8f);
		Play.Do("wait 1");
		// The friend's later position does not turn the door around while the hero still holds it
		// open. It closes only after the hero moves back to z 5.
		Assert.Equal(270, hinge.eulerAngles.y, 1);
		hero.transform.position = new Vector3(0, 0, 5);
		Play.Do("wait 1");
		Assert.Equal(0, Quaternion.Angle(hinge.rotation, Quaternion.identity), 1);
	}

	[Fact]
	public void WallNearTheHeroFadesOutAndComesBackEachTime()
	{
		Field();
		GameObject.Find("Vasya").SetActive(false); // the friend would wander into the hero's way
		Renderer wall = GameObject.Find("Wall").renderer;
		for (int i = 0; i < 2; i++)
		{
			Play.Do("aim -3 0 0", "click", "wait 4");
			Assert.Equal(0, wall.material.color.a, 3);
			Assert.Equal("Transparent/Diffuse with Shadow", wall.material.shader.name);
			// While faded, the wall moves to layer 2 with the transparent shader. Coming back puts
			// it on layer 0 with Diffuse again.
			Assert.Equal(2, wall.gameObject.layer);
			Play.Do("aim 0 0 -3", "click", "wait 4");
			Assert.Equal(1, wall.material.color.a, 3);
			Assert.Equal("Diffuse", wall.material.shader.name);
			Assert.Equal(0, wall.gameObject.layer);
		}
		// Out of reach and back within the fade's time: the later fade wins.
		Play.Do("aim -3 0 0", "click", "wait 4");
		Transform hero = GameObject.Find("Hero").transform;
		Vector3 near = hero.position;
		hero.position = new Vector3(0, 0, -3);
		Play.Do("frames 3");
		hero.position = near;
		Play.Do("wait 2");
		Assert.Equal("Transparent/Diffuse with Shadow", wall.material.shader.name);
	}

	[Theory]
	[InlineData(20, 35)]
	[InlineData(50, 50)]
	[InlineData(100, 80)]
	[InlineData(400, 40)]
	[InlineData(770, 80)]
	public void ClampAngleWrapsOneTurnThenClamps(float angle, float clamped)
	{
		// Above 360 one turn is taken off, then the result is clamped: 400 becomes 40 and stays,
		// and 770 becomes 410, which clamps to 80. Below the minimum, 20 becomes 35.
		Assert.Equal(clamped, MouseOrbit.ClampAngle(angle, 35, 80));
	}
}
