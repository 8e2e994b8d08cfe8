/*
 * Drives the player character: Start finds the BATTLE and HGUI scene objects and the "Nopasaran"
 * walls, loads stats and any saved HP, reads weapon values, and starts the CheckStalling
 * coroutine. Each Update runs one of four things: the looting turn, the evade animation,
 * BattleMode while a battle is on, or PeaceMode. In battle every move is paid in action points:
 * the distance walked and the action costs add up in passed, and curAP is AP minus round(passed /
 * Combat.APstep). GetDestiny turns the mouse raycast into a destination, a hover hint, loot to
 * take or an enemy to attack. Attack hands hits to the enemy's AI, and Damage handles the hits
 * this character takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Hero : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned once in Start as bal, whose GUI_Balloon shows the text passed to Say.
	/// </summary>
	public Transform Balloon;

	public float min_distance = 1f;

	/// <summary>
	/// Destroyed together with other components on death, which is why EndTurn checks it first.
	/// </summary>
	private NavMeshAgent agent;

	public bool walk;

	public bool run;

	public AudioClip mp3Death;

	public AudioClip mp3Hit;

	public GameObject battleObj;

	private Battle battleScript;

	public GameObject GUI_hint;

	private GUI_Hint GUI_hint_script;

	private GUI_Stat GUI_stat_script;

	private string creatureHint;

	public GUI_Balloon say;

	public Transform bal;

	/// <summary>
	/// Turn budget from Combat.getAP. curAP is worked out from it each frame, e.g. AP 10, APstep 1,
	/// passed 3.4 gives curAP 10 - 3 = 7.
	/// </summary>
	public int AP;

	public int curAP;

	/// <summary>
	/// Set when a battle move is ordered to curAP minus the path cost, clamped to 0..curAP.
	/// </summary>
	public int preAP;

	public float APath;

	/// <summary>
	/// Last sampled position; BattleMode adds the distance from here to passed and then moves it
	/// up.
	/// </summary>
	public Vector3 startPoint;

	/// <summary>
	/// World distance walked this turn plus AP costs converted to distance by multiplying with
	/// Combat.APstep; EndTurn sets it back to zero.
	/// </summary>
	public float passed;

	public GameObject myEnemy;

	public float attack_distance;

	public int attack_AP;

	public bool attacking;

	public string attackClip;

	public int HP;

	public Ragdoll2 body;

	public bool dead;

	private Equip equipScript;

	public bool evade;

	public List<GameObject> walls;

	public LayerMask allButCreatures = -1073741825;

	public Transform meat;

	public Material burstMat;

	/// <summary>
	/// Set by clicking a "Respawn"-tagged object; Steal goes on only if it is still true when the
	/// coroutine begins.
	/// </summary>
	public bool stealing;

	public GameObject spoils;

	public GameObject enemyInv;

	/// <summary>
	/// While true, Update does nothing but play "_fiddle" and turn toward fiddleGoal.
	/// </summary>
	public bool fiddle;

	public Vector3 fiddleGoal;

	/// <summary>
	/// Counts particle hits; see OnParticleCollision.
	/// </summary>
	public int fireDamage;

	public bool fireShot;

	/// <summary>
	/// Needs the scene objects named "BATTLE" and "HGUI"; GetComponent on a failed Find would throw
	/// here.
	/// </summary>
	public virtual void Start()
	{
		meat = transform.Find("Rost");
		burstMat = Resources.Load("Bodies/Empty") as Material;
		// Falls back to the body's own material when the resource can't be loaded.
		if (burstMat == null)
			burstMat = meat.renderer.material;
		agent = (NavMeshAgent)GetComponent(typeof(NavMeshAgent));
		battleObj = GameObject.Find("BATTLE");
		battleScript = (Battle)battleObj.GetComponent("Battle");
		walls = new List<GameObject>(GameObject.FindGameObjectsWithTag("Nopasaran"));
		GUI_hint = GameObject.Find("HGUI");
		GUI_hint_script = (GUI_Hint)GUI_hint.GetComponent("GUI_Hint");
		GUI_stat_script = (GUI_Stat)GUI_hint.GetComponent("GUI_Stat");
		body = (Ragdoll2)gameObject.GetComponent("Ragdoll2");
		bal = (Transform)Instantiate(Balloon, transform.TransformPoint(Vector3.up * 1.5f), transform.rotation);
		say = (GUI_Balloon)bal.GetComponent(typeof(GUI_Balloon));
		say.style.normal.textColor = say.c1;
		equipScript = (Equip)gameObject.GetComponent("Equip");
		startPoint = transform.position;
		SetStat();
		// Runs after SetStat so a saved HP replaces the computed maximum.
		if (PlayerPrefs.HasKey("HP"))
			HP = PlayerPrefs.GetInt("HP");
		PlayerPrefs.SetString("Location", Application.loadedLevelName);
		// Weapon stat 0 is stored at ten times the distance, e.g. 15 gives an attack reach of 1.5
		// units.
		attack_distance = WeaponStat.getWeapon(equipScript.currentWeapon)[0] / 10f;
		attack_AP = WeaponStat.getWeapon(equipScript.currentWeapon)[1];
		attackClip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[1];
		// The clip with the "0" suffix is the one crossfaded to after attacks and in Stop during
		// battle.
		animation[attackClip + "0"].speed = 0.35f;
		animation.CrossFade("_idle");
		animation["_fiddle"].speed = 0.75f;
		curAP = AP;
		StartCoroutine_Auto(CheckStalling());
	}

	/// <summary>
	/// Uncharges the old weapon before the switch when its first item stat is above 22, then
	/// recomputes the same weapon values as Start and sets holder to 0.
	/// </summary>
	public virtual void changeWeapon(string weapon)
	{
		if (ItemStat.getItem(equipScript.currentWeapon)[0] > 22)
			equipScript.Uncharge();
		equipScript.currentWeapon = weapon;
		attack_AP = WeaponStat.getWeapon(equipScript.currentWeapon)[1];
		attackClip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[1];
		animation[attackClip + "0"].speed = 0.35f;
		attack_distance = WeaponStat.getWeapon(equipScript.currentWeapon)[0] / 10f;
		if (battleScript.battle)
			equipScript.WeaponOn();
		equipScript.WeaponPreview();
		equipScript.holder = 0;
		if (battleScript.battle)
			animation.CrossFade(attackClip + "0");
	}

	public virtual void reloadWeapon()
	{
		// && stops early, so equipScript.reloadWeapon is not called when curAP is below stat 5.
		// The AP cost is charged only in battle, e.g. stat 5 of 2 adds 2 * APstep to passed, and
		// curAP drops by 2 on the next recompute.
		if (curAP >= WeaponStat.getWeapon(equipScript.currentWeapon)[5]
			&& equipScript.reloadWeapon()
			&& battleScript.battle)
		{
			passed += WeaponStat.getWeapon(equipScript.currentWeapon)[5] * Combat.APstep;
		}
	}

	public virtual void SetStat()
	{
		AP = (int)Combat.getAP(gameObject);
		HP = Combat.getHP(gameObject);
	}

	public virtual void Say(string txt, float delay)
	{
		// Puts the balloon 1.2 units above the character each time, while Start placed it at 1.5.
		bal.position = transform.TransformPoint(Vector3.up * 1.2f);
		StartCoroutine_Auto(say.Word(txt, delay));
	}

	public virtual void SetPower(int power)
	{
		agent.avoidancePriority = power;
	}

	/// <summary>
	/// Does nothing but stop while it is not the player's turn. Moving startPoint each frame then
	/// keeps any movement outside the turn from being charged later.
	/// </summary>
	public virtual void BattleMode()
	{
		if (battleScript.my_turn)
		{
			if (attacking)
			{
				Vector3 attackTurnPosition = myEnemy.transform.position - transform.position;
				// Zeroing y keeps the turn about the vertical axis; Slerp by deltaTime * 6 spreads
				// it over several frames.
				attackTurnPosition.y = 0;
				Quaternion attackTurnRotation = Quaternion.LookRotation(attackTurnPosition);
				transform.rotation = Quaternion.Slerp(transform.rotation, attackTurnRotation, Time.deltaTime * 6);

				if (WeaponStat.getWeaponClip(equipScript.currentWeapon)[2] == "flame")
					equipScript.WeaponLook(myEnemy);
				animation.CrossFade(attackClip);

				if (WeaponStat.getWeaponClip(equipScript.currentWeapon)[2] == "flame")
				{
					if (fireShot)
					{
						// fireShot lets the flame fire only once, the first frame the clip passes
						// 0.3 s.
						if (animation[attackClip].time > 0.3f)
						{
							equipScript.WeaponLook(myEnemy);
							equipScript.Flame();
							battleScript.Sound("flame", 1);
							fireShot = false;
						}
					}

					// Holds the pose: at speed 0.032 the 0.05 s window from 0.35 to 0.4 lasts
					// about 1.6 real seconds.
					if (animation[attackClip].time > 0.35f && animation[attackClip].time < 0.4f)
						animation[attackClip].speed = 0.032f;
					else
						animation[attackClip].speed = 1f;

					if (animation[attackClip].time > 0.4f)
					{
						animation.CrossFade(attackClip + "0");
						attacking = false;
						myEnemy = null;
						Attack(myEnemy);
					}
				}
				else
				{
					animation[attackClip].speed = 1f;
					// Other weapons resolve the hit once the clip passes 0.5 s.
					if (animation[attackClip].time > 0.5f)
					{
						attacking = false;
						Attack(myEnemy);
					}
				}
			}
			else
			{
				// GetDestiny also updates creatureHint and spoils, and through processEnemy
				// myEnemy, so a set enemy replaces the clicked point as the goal.
				Vector3 moveDestiny = GetDestiny(false);
				if (myEnemy)
					moveDestiny = myEnemy.transform.position;

				int distanceAP = 0;
				NavMeshPath path = null;
				if (!walk && moveDestiny != transform.position)
				{
					path = new NavMeshPath();
					// Cost is the path length from the current position through the corners,
					// rounded to AP, e.g. 2.6 units at APstep 1 costs 3. A cost that rounds to 0
					// ends the frame before the hint and the click are handled.
					agent.CalculatePath(moveDestiny, path);
					float dist = PathDistance(path.corners);
					distanceAP = (int)Mathf.Round(dist / Combat.APstep);
					if (distanceAP == 0) return;
				}

				// Hint order: the creature text first, then the path with its AP cost (coloured c2
				// when it is over curAP), otherwise hidden.
				if (!string.IsNullOrEmpty(creatureHint))
				{
					GUI_hint_script.displayHint = true;
					GUI_hint_script.displayPath = false;
					GUI_hint_script.txt = creatureHint;
				}
				else if (!walk && moveDestiny != transform.position)
				{
					GUI_hint_script.displayHint = true;
					GUI_hint_script.displayPath = true;
					GUI_hint_script.pathCorners = path.corners;
					if (distanceAP > curAP)
						GUI_hint_script.APrestStyle.normal.textColor = GUI_hint_script.c2;
					else
						GUI_hint_script.APrestStyle.normal.textColor = GUI_hint_script.c1;
					GUI_hint_script.txt = distanceAP.ToString();
				}
				else
				{
					GUI_hint_script.displayHint = false;
					GUI_hint_script.displayPath = false;
				}

				// While hovering a creature with no ammo in the holder, clicks are ignored and
				// only curAP is updated.
				if (!string.IsNullOrEmpty(creatureHint) && !equipScript.ammoInHolder() && creatureHint.Length > 0)
				{
					curAP = (int)(AP - Mathf.Round(passed / Combat.APstep));
					if (curAP < 2) EndTurn();
				}
				else
				{
					// A released click starts a move only when no attack clip is playing, no path
					// is pending and the character is not already walking.
					if (Input.GetMouseButtonUp(0))
					{
						if (animation.IsPlaying(attackClip)) return;
						if (agent.pathPending) return;
						if (walk) return;

						if (moveDestiny != transform.position)
						{
							agent.SetDestination(moveDestiny);
							startPoint = transform.position;
							preAP = Mathf.Clamp(curAP - distanceAP, 0, curAP);
						}
					}

					if (agent.hasPath)
					{
						Walk();
						walk = true;
					}
					passed += Vector3.Distance(startPoint, transform.position);
					startPoint = transform.position;
					curAP = (int)(AP - Mathf.Round(passed / Combat.APstep));

					// The turn ends when fewer than 2 AP remain, unless the loot or inventory
					// screen is open.
					if (curAP < 2 && !Settings.displayLoot && !Settings.displayInv)
						EndTurn();
					else if (!agent.pathPending && agent.hasPath && agent.remainingDistance < (min_distance / 4))
					{
						// On arrival it gives back the rounded AP of the leftover distance, e.g.
						// min_distance 1 and APstep 0.25 return round(1) = 1 AP.
						curAP += (int)Mathf.Round(min_distance / 4 / Combat.APstep);
						Stop();
					}
					else
					{
						if (!fiddle)
						{
							if (spoils && agent.hasPath)
							{
								// Steal reach scales with the smaller horizontal scale of the loot
								// object. steal_AP is paid only when curAP is above it, but the
								// move stops either way.
								if (Vector3.Distance(spoils.transform.position, transform.position)
									<= Settings.stealDistance*Mathf.Min(spoils.transform.localScale.z, spoils.transform.localScale.x))
								{
									if (curAP > Settings.steal_AP)
									{
										passed += Settings.steal_AP * Combat.APstep;
										StartCoroutine_Auto(Steal());
									}
									Stop();
									return;
								}
							}
						}
						
						if (myEnemy && agent.hasPath)
						{
							// In reach the move always stops; it becomes an attack only with curAP
							// at least attack_AP, and a successful Combat.evade roll sets the
							// target's AI to evade.
							if (Vector3.Distance(myEnemy.transform.position, transform.position) <= attack_distance)
							{
								if (curAP >= attack_AP)
								{
									string weapClip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[2];
									if (weapClip == "saw")
									{
										equipScript.Smoke();
										battleScript.Sound(weapClip, 1);
									}

									attacking = true;
									if (Combat.evade(gameObject, myEnemy))
									{
										AI script = (AI)myEnemy.GetComponent("AI");
										if (script)
											script.evade = true;
									}
								}

								Stop();
							}
						}
					}
				}
			}
		}
		else
		{
			Stop();
			startPoint = transform.position;
		}
	}

	/// <summary>
	/// A started coroutine runs at once up to its first yield, so the stealing check comes before
	/// the Stop call made right after StartCoroutine clears the flag. spoils is copied to spoils0
	/// for the same reason.
	/// </summary>
	public virtual IEnumerator Steal()
	{
		agent.Stop();
		
		if (!stealing)
			yield break;
		stealing = false;
		
		fiddle = true;
		equipScript.WeaponOff();
		GameObject spoils0 = spoils;
		fiddleGoal = new Vector3(spoils.transform.position.x, gameObject.transform.position.y, spoils.transform.position.z);
		yield return new WaitForSeconds(1f);

		fiddle = false;
		if (battleScript.battle)
		{
			equipScript.WeaponOn();
			animation.CrossFade(attackClip + "0");
		}
		else
			animation.CrossFade("_idle");

		// A trap is added to the stats as an item and, unless an error is shown, removed with a
		// spring sound. Any other object opens the loot screen.
		Trap trapScript = (Trap)spoils0.GetComponent("Trap");
		if (trapScript)
		{
			GUI_stat_script.addItem(spoils0.name, 1);
			if (!Settings.displayError)
			{
				spoils0.tag = "Untagged";
				Destroy(spoils0, 0.25f);
				battleScript.Sound("spring", 1);
			}
			yield break;
		}
		
		Settings.displayLoot = true;
		if (spoils0.name == "Loot(Clone)")
			enemyInv = spoils0.transform.parent.gameObject.transform.parent.gameObject;
		else
			enemyInv = spoils0;
	}

	/// <summary>
	/// Charges attack_AP into passed before anything else, so the cost is paid on a miss too. Only
	/// items with a first stat above 22 use ammo, roll Combat.miss and need line of sight; the
	/// others skip the roll, so miss stays false for them.
	/// </summary>
	public virtual void Attack(GameObject enemy)
	{
		passed += attack_AP * Combat.APstep;

		AI script = null;
		if (enemy)
			script = (AI)enemy.GetComponent("AI");

		bool miss = false;

		string weapClip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[2];
		int index = ItemStat.getItem(equipScript.currentWeapon)[0];
		if (index > 22)
		{
			equipScript.ammoDeduct();
			if (!enemy) return;

			miss = Combat.miss(gameObject, myEnemy, equipScript.currentWeapon);
			if (!miss && !isVisible(enemy))
				miss = true;
			if (!miss && weapClip != "bow")
				equipScript.SmokeShot();
		}

		if (miss)
		{
			if (weapClip == "bow")
				battleScript.Sound("bow", 1);
			else
				battleScript.Sound("bullet_miss", 1);
		}
		else
		{
			int hit = Combat.getDamage(gameObject, myEnemy, equipScript.currentWeapon);
			script.Damage(hit, gameObject, equipScript.currentWeapon);
		}

		myEnemy = null;
		// The one-second crossfade blends back into the ready clip.
		animation.CrossFade(attackClip + "0", 1f);
	}

	/// <summary>
	/// Moves the walls from layer 2 to 5 for the linecast between points 1 unit above each
	/// character, then moves them back. The target counts as visible when the line hits nothing in
	/// allButCreatures.
	/// </summary>
	public virtual bool isVisible(GameObject enemy)
	{
		bool r = false;

		MakeWallsOpaque(2, 5);
		Vector3 hero = gameObject.transform.TransformPoint(Vector3.up * 1);
		Vector3 enemyPoint = enemy.transform.TransformPoint(Vector3.up * 1);
		RaycastHit hit = default(RaycastHit);
		if (!Physics.Linecast(enemyPoint, hero, out hit, allButCreatures))
			r = true;
		MakeWallsOpaque(5, 2);

		return r;
	}

	public virtual void MakeWallsOpaque(int from, int to)
	{
		foreach (GameObject wall in walls)
		{
			if (wall.layer == from)
				wall.layer = to;
		}
	}

	/// <summary>
	/// Returning transform.position means no move, and callers compare against it. Vector3.zero is
	/// returned when a click outside battle starts a fight, and that fight starts only if the
	/// creature is within 15 units.
	/// </summary>
	public virtual Vector3 GetDestiny(bool click)
	{
		if (!Settings.allowClick)
			return transform.position;

		RaycastHit destiny = default(RaycastHit);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out destiny))
		{
			GameObject obj = destiny.collider.gameObject;

			if (obj.tag == "Creature")
			{
				AI ai;
				if (obj.name != "Hero")
				{
					ai = (AI)obj.GetComponent("AI");
					// Hover text is current HP over the maximum from Combat.getHP; it is not
					// changed for the object named "Hero".
					creatureHint = "H: " + ai.HP + " / " + Combat.getHP(obj);
				}

				Clan clan = (Clan)obj.GetComponent("Clan");
				// A non-zero clan takes the enemy path; clan 0 goes to the NPC path and never
				// moves the character.
				if (clan.clan != 0)
				{
					if (Input.GetMouseButton(0) && !battleScript.battle)
					{
						if (Vector3.Distance(gameObject.transform.position, obj.transform.position) <= 15)
						{
							ai = (AI)obj.GetComponent("AI");
							ai.EnemyFound(gameObject);
						}
						return Vector3.zero;
					}

					GUI_hint_script.APrestStyle.normal.textColor = new Color(1f, 0.6f, 0f, 1f);
					int cur = ItemStat.getItem(equipScript.currentWeapon)[0];
					if (cur > 22)
					{
						if (!equipScript.ammoInHolder())
							creatureHint += "\nNo Ammo";

						else
						{
							int chance = Combat.getChance(gameObject, obj, equipScript.currentWeapon);
							if (!isVisible(obj))
								chance = 0;
							creatureHint += "\n" + chance + " %";
							// A 0 % chance blocks the click and plays a sound when the button is
							// released.
							if (chance == 0)
							{
								if (Input.GetMouseButtonUp(0))
									battleScript.Sound("osechka", 1);
								return transform.position;
							}
						}
					}					

					if (Input.GetMouseButton(0) && !animation.IsPlaying(attackClip) && equipScript.ammoInHolder())
						processEnemy(obj);
				}
				else
				{
					GUI_hint_script.APrestStyle.normal.textColor = new Color(0.4f, 1f, 0f, 1f);
					if (click)
						processNPC();
					return transform.position;
				}
			}
			else if (obj.tag == "Respawn"
				&& Input.GetMouseButton(0)
				&& !animation.IsPlaying(attackClip)
				&& !animation.IsPlaying("_walk")
				&& !animation.IsPlaying("_jog"))
			{
				// Only counted while no attack, walk or jog clip is playing, so loot can't be
				// picked while moving.
				stealing = true;
				spoils = obj;
			}
			else
				creatureHint = string.Empty;

			
			if (obj.tag == "Nopasaran" || obj.tag == "Water")
				return transform.position;

			if (obj.tag == "Door")
			{
				// Door hits are brought to the door's height so the goal stays on the floor.
				var point = destiny.point;
				point.y = obj.transform.position.y;
				destiny.point = point;
			}

			// Points within min_distance are ignored.
			if (Vector3.Distance(destiny.point, transform.position) > min_distance)
				return destiny.point;
		}
		return transform.position;
	}

	/// <summary>
	/// For items with a first stat above 22 and enough AP the attack starts where the character
	/// stands; otherwise BattleMode walks to the enemy and attacks when in reach.
	/// </summary>
	public virtual void processEnemy(GameObject enemy)
	{
		myEnemy = enemy;
		if (ItemStat.getItem(equipScript.currentWeapon)[0] > 22)
			if (curAP >= attack_AP)
			{
				attacking = true;
				fireShot = true;
			}
	}

	public virtual void Stop()
	{
		evade = false;
		walk = false;
		Battle.player_run = false;
		run = false;
		agent.ResetPath();
		// myEnemy is kept while attacking so the pending attack still has a target.
		if (!attacking)
			myEnemy = null;
		stealing = false;
		spoils = null;
		if (battleScript.battle)
			animation.CrossFade(attackClip + "0", 0.487f);
		else
			animation.CrossFade("_idle");
	}

	public virtual void EndTurn()
	{
		// Unity's null check is true once the agent has been destroyed on death.
		if (!agent) return;

		Stop();
		battleScript.my_turn = false;
		// curAP and passed are reset first so the next turn starts full, and then CheckEnemies
		// hands control to the enemies.
		curAP = AP;
		passed = 0;
		GUI_hint_script.displayHint = false;
		GUI_hint_script.displayPath = false;
		myEnemy = null;
		battleScript.CheckEnemies();
		attacking = false;
	}

	/// <summary>
	/// Every 0.3 s it looks at the walk flag and the position. If it walked in both samples but
	/// moved less than 0.1, it stops, steps 0.1 back and turns by a whole-number angle from -45 to
	/// 44, because the int Range leaves out its maximum.
	/// </summary>
	public virtual IEnumerator CheckStalling()
	{
		var position = transform.position;
		var state = walk;

		for (; ; )
		{
			if (walk && state == walk && Vector3.Distance(position, transform.position) < 0.1f)
			{
				Stop();
				transform.position = transform.position - transform.forward * 0.1f;
				transform.Rotate(0f, UnityEngine.Random.Range(-45, 45), 0f);
			}

			position = transform.position;
			state = walk;

			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Sums the legs from the current position through each corner, so an empty array gives 0.
	/// </summary>
	public virtual float PathDistance(Vector3[] corners)
	{
		float sum = 0;
		var p = transform.position;

		for (var i = 0; i < corners.Length; i++)
		{
			sum += Vector3.Distance(p, corners[i]);
			p = corners[i];
		}

		return sum;
	}

	public virtual void OnParticleCollision()
	{
		fireDamage++;
		// Every 31st particle hit deals 1 flame damage while alive.
		if (fireDamage > 30)
			if (HP > 0)
			{
				Damage(1, gameObject, "flame1");
				fireDamage = 0;
			}
	}

	public virtual void Damage(int hit, GameObject attacker, string currentWeapon)
	{
		// A pending evade takes the whole hit and then clears.
		if (evade)
		{
			evade = false;
			battleScript.Sound("miss", 1);
		}
		else
		{
			if (animation)
				animation.CrossFade("_hit", 0);
			if (hit > 1)
				Say("-" + hit, 2);
			int hpBefore = HP;
			HP -= hit;
			string weapClip = WeaponStat.getWeaponClip(currentWeapon)[2];
			if (weapClip != "saw" && weapClip != "explosio" && weapClip != "trap" && weapClip != "fart" && weapClip != "flame")
				battleScript.Sound(weapClip, 1);
			if (weapClip != "blow" && weapClip != "flame" && Settings.bloodLevel > 0.25f)
				equipScript.BloodSplat();
			if (weapClip == "flame")
			{
				// Darkens the body with the HP left, e.g. 50 of 100 gives 0.4 + 0.3 = 0.7 grey.
				var c = 0.4f + HP * 0.6f / Combat.getHP(gameObject);
				meat.renderer.material.color = new Color(c, c, c, 1);
				battleScript.SoundUnique(mp3Hit, 1);
			}
			// Grunts when it survives a hit above a quarter of max HP, using integer division,
			// e.g. max 10 needs a hit of 3.
			if (HP > 0 && hit > (Combat.getHP(gameObject) / 4)) // grunts
				AudioSource.PlayClipAtPoint(mp3Hit, transform.position);
			else if (!dead && HP <= 0)
			{
				// Head burst needs a non-flame hit over four times the HP it had before, over 20,
				// and blood level above 0.5.
				if (weapClip != "flame" && hit > (hpBefore * 4) && hit > 20 && Settings.bloodLevel > 0.5f)
				{
					equipScript.BrainSplat();
					meat.renderer.material = burstMat;
					body.brainMode = true;
				}
				else
					AudioSource.PlayClipAtPoint(mp3Death, transform.position);
				equipScript.WeaponOff();
				body.On(attacker);
				battleScript.RemoveMember(gameObject);
				
				gameObject.tag = "Untagged";
				curAP = 0;
				dead = true;
				// Removing these parts, together with dead = true, takes the body out of Update,
				// the clans and navigation and leaves it to the ragdoll.
				Destroy(gameObject.GetComponent("Animation"));
				Destroy(gameObject.GetComponent("CharacterController"));
				Destroy(gameObject.GetComponent("Clan"));
				Destroy(gameObject.GetComponent("NavMeshAgent"));
			}
		}
	}

	public virtual void Update()
	{
		if (fiddle)
		{
			animation.CrossFade("_fiddle");
			Vector3 fiddleLook = fiddleGoal - transform.position;
			Quaternion fiddleTurn = Quaternion.LookRotation(fiddleLook);
			transform.rotation = Quaternion.Slerp(transform.rotation, fiddleTurn, Time.deltaTime * 6);
		}
		else
		{
			// Releasing the mouse cancels a pending evade.
			if (Input.GetMouseButtonUp(0))
				evade = false;
			if (dead)
				return;

			if (evade && !attacking)
				animation.CrossFade("_evade");
			else if (battleScript.battle)
				BattleMode();
			else
				PeaceMode();
		}
	}

	public virtual void PeaceMode()
	{
		var dest = Vector3.zero;
		if (Input.GetMouseButton(0))
		{
			// Clicks wait while a path is still being worked out; hovering a creature never starts
			// a move.
			if (agent.pathPending)
				return;
			dest = GetDestiny(true);
			if (!battleScript.battle && dest != transform.position)
				if (string.IsNullOrEmpty(creatureHint))
					agent.SetDestination(dest);
		}

		if (agent.hasPath && !walk)
		{
			// The walk-or-run choice is measured to the agent's destination, which holds also on
			// frames without a click.
			if (Vector3.Distance(transform.position, agent.destination) < min_distance * 7)
				Walk();
			else
				Run();
			walk = true;
		}

		// Arrival uses the same quarter-min_distance threshold as BattleMode.
		if (agent.hasPath && agent.remainingDistance < (min_distance / 4))
			Stop();

		if (!fiddle)
		{
			if (spoils && agent.hasPath)
			{
				if (Vector3.Distance(spoils.transform.position, transform.position)
						<= Settings.stealDistance * Mathf.Min(spoils.transform.localScale.z, spoils.transform.localScale.x))
				{
					// Same order as in BattleMode, but outside battle taking loot costs no AP.
					StartCoroutine_Auto(Steal());
					Stop();
				}
			}
		}
	}

	public virtual void myStats()
	{
	}

	public virtual void processNPC()
	{
	}

	public virtual void Walk()
	{
		// The "_arifleWalk" clip is used only in battle, and its speed is set even when the plain
		// walk plays.
		if (attackClip == "_arifle" && battleScript.battle)
			animation.CrossFade("_arifleWalk");
		else
			animation.CrossFade("_walk");
		animation["_walk"].speed = 1.12f;
		animation["_arifleWalk"].speed = 1.12f;
		// Walking moves the agent at 1.6; Run uses 3.6.
		agent.speed = 1.6f;
		Battle.player_run = false;
		run = false;
	}

	public virtual void Run()
	{
		animation.CrossFade("_jog");
		agent.speed = 3.6f;
		animation["_jog"].speed = 1.4f;
		Battle.player_run = true;
		run = true;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Entering a door trigger while running drops to walking speed.
		if (other.transform.gameObject.tag == "Door")
			if (run)
				Walk();
	}
}
