/*
 * Runs a turn-based battle loop for a Unity scene. Battle holds the shared battle state,
 * alternating player and enemy turns and cross-fading between two music tracks. Combat supplies
 * the static formulas for action points, hit points, hit chance, damage and evasion. AP_Range and
 * BloodP each resize a Projector every frame, one from the hero's remaining AP and one from a
 * blood level setting. Clan stores the per-creature stats that Combat reads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[Serializable]
public class AP_Range : MonoBehaviour {
	
	public GameObject battleObj;
	Battle battleScript;
	
	public GameObject hero;
	Hero heroScript;
	
	Projector proj;
	
	public virtual void Start () {
		battleObj = GameObject.Find("BATTLE");
		battleScript = battleObj.GetComponent("Battle") as Battle;
		
		hero = GameObject.Find("Hero");
		heroScript = hero.GetComponent("Hero") as Hero;
		
		proj = GetComponent(typeof(Projector)) as Projector;
		proj.enabled = false;
	}
	
	/// <summary>
	/// The projector shows only during the hero's turn while standing still. Example: curAP 3 gives
	/// 1.05 * 4 * 0.25 = 1.05 units.
	/// </summary>
	public virtual void Update () {
		if(battleScript.battle && battleScript.my_turn && !heroScript.walk){
			proj.enabled = true;
			proj.orthographicSize = 1.05f * (heroScript.curAP + 1) * Combat.APstep;
		} else {
			proj.enabled = false;
		}
	}
}

[Serializable]
public class Battle : MonoBehaviour { 
	
	public bool battle;
	public bool my_turn;
	public List<GameObject> members;
	public Vector3 alarmPos;
	/// <summary>
	/// Stays true for one second after a new battle starts.
	/// </summary>
	public bool alarm;
	
	[NonSerialized]
	static public bool player_run;
	
	public GameObject hero;
	public Hero heroScript;
	public Equip equipScript;
	
	float audioTransTime=6;
	public AudioClip mp3_swamp;
	public AudioClip mp3_raid;
	
	AudioSource audio1;
	AudioSource audio2;
	AudioSource audio3;
	
	public virtual void Awake () {
		audio1 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audio1.clip = mp3_swamp;
		audio1.loop = true;
		
		audio2 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audio2.clip = mp3_raid;
		audio2.loop = true;
		
		audio1.Play();
		
		audio3 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audio3.loop = false;
	}
	
	/// <summary>
	/// Also restarted by AddMember whenever a battle begins. Each pass waits for the player's turn,
	/// then runs all enemies with timeScale set to the combat speed, and restores normal speed
	/// afterwards.
	/// </summary>
	public virtual IEnumerator Start () {
		hero = GameObject.Find("Hero");
		if (hero) {
			heroScript = hero.GetComponent("Hero") as Hero;
			equipScript = hero.GetComponent("Equip") as Equip;
		}
		while (battle) {
			yield return StartCoroutine_Auto (PlayerChoice());    
			yield return new WaitForSeconds(0.5f);
			Time.timeScale = Settings.combatSpeed;
			yield return StartCoroutine_Auto (EnemyChoice());    
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// t reaches 1 after duration seconds. With the 6 second transition, both tracks sit at 0.5
	/// volume after 3 seconds.
	/// </summary>
	public virtual IEnumerator CrossFade (AudioSource a1, AudioSource a2, float duration)
	{
		a1.volume = 1.0f;
		float startVolume = a1.volume;
		
		a2.Play();
		float t = 0;
		while (t < 1) {
			t = Mathf.Clamp01(t + Time.deltaTime / duration);
			a1.volume = (1 - t) * startVolume;
			a2.volume = t * startVolume;
			yield return null;
		}
	}
	
	public virtual void Sound (string file, float volume){
		AudioClip clip = Resources.Load("Weapons/" + file) as AudioClip;
		audio.PlayOneShot(clip, volume);
	}
	
	/// <summary>
	/// The clip is only started when the source is idle, so a sound already playing is not
	/// restarted.
	/// </summary>
	public virtual void SoundUnique (AudioClip file, float volume){
		
		
		audio3.clip = file;
		if(!audio3.isPlaying) audio3.Play();
		
	}
	
	/// <summary>
	/// The hero is never stored in members. The attacker's weapon is always drawn, but the hero's
	/// weapon, the alarm and the turn loop only start when no battle is running yet.
	/// </summary>
	public virtual IEnumerator AddMember (GameObject creature, GameObject prey) {
		if(!members.Contains(creature) && creature.name != "Hero") members.Add(creature);
		if(!members.Contains(prey) && prey.name != "Hero") members.Add(prey);
		
		alarmPos = prey.transform.position;
		
		Equip eS = creature.GetComponent("Equip") as Equip;
		eS.WeaponOn();
		
		if (battle) 
			yield break;  // do nothing if battle engine is already working
		
		equipScript.WeaponOn();
		
		battle = true;
		
		// alarm stuff
		alarm = true;
		yield return new WaitForSeconds(1);
		alarm = false;
		
		StartCoroutine_Auto (Start());
		StartCoroutine_Auto(CrossFade(audio1, audio2, audioTransTime));
	}
	
	/// <summary>
	/// Blocks until my_turn is cleared by code outside this class.
	/// </summary>
	public virtual IEnumerator PlayerChoice (){
		my_turn = true;
		heroScript.startPoint = hero.transform.position;
		
		heroScript.evade = false;
		
		while (my_turn) 
			yield return null;
		
	}
	
	/// <summary>
	/// Iterates over snapshots so RemoveMember can drop entries whose object or AI is gone during
	/// the loop.
	/// </summary>
	public virtual IEnumerator EnemyChoice (){
		// waiting for each enemy to finish
		foreach(GameObject c in members.ToArray()){
			if(c){
				AI cScript = c.GetComponent("AI") as AI;
				
				if(cScript)
					cScript.Fight();
				else
					RemoveMember(c);
				
				// In FalloutMode enemies act one at a time; otherwise all start together.
				if(Settings.FalloutMode)
					while(cScript && cScript.myTurn)
						yield return null;
			}
		}
		
		// when last member is done?
		while (!my_turn){
			bool canI = true;
			foreach (GameObject c in members.ToArray()){
				AI cScript = c ? c.GetComponent("AI") as AI : null;
				if(cScript){
					if(cScript.myTurn)
						canI = false;
				}
				else
					RemoveMember(c);
			}
			
			if(canI)
				my_turn = true;
			
			yield return null;
		}	
		
		yield return new WaitForSeconds(0.3f);
	}
	
	public virtual void RemoveMember(GameObject creature){
		if(members.Contains(creature)) members.Remove(creature);
	}
	
	/// <summary>
	/// Only members with a clan other than 0 count as enemies. When none remain, the battle ends
	/// and the music fades back.
	/// </summary>
	public virtual void CheckEnemies(){
		bool enemyNear = false;
		
		foreach (GameObject c in members.ToArray()){
			if(c){
				AI cScript = c.GetComponent("AI") as AI;
				if(cScript){
					if(cScript.my_clan != 0)
						enemyNear = true;
				}   
				else
					RemoveMember(c);
			}
		}
		
		if (!enemyNear){
			battle = false;
			my_turn = false;
			equipScript.WeaponOff();
			heroScript.Stop();
			StartCoroutine_Auto(CrossFade(audio2,audio1,audioTransTime));
		}
	}
}

[Serializable]
public class BloodP : MonoBehaviour {

	Projector proj;
	
	public virtual void Start () {
		proj = GetComponent(typeof(Projector)) as Projector;
		proj.orthographicSize = 0.2f;
	}
	
	/// <summary>
	/// Grows by a fixed step per frame up to bloodLevel; the brain clone grows 200 times faster and
	/// stays frozen when bloodLevel is 0.
	/// </summary>
	public virtual void Update () {
		if(Settings.bloodLevel == 0 && name == "BrainProjector(Clone)") return;
		if(proj.orthographicSize < Settings.bloodLevel) proj.orthographicSize += 0.001f * (name == "BrainProjector(Clone)" ? 200 : 1);
	}
}

[Serializable]
public class Clan : MonoBehaviour { 
	
	public int clan;
	public int ST;
	public int HT;
	public int AG;
	public int PE;
	public int EX;
	public int lvl;
	
	/// <summary>
	/// Defaults give clan 1 and 5 in every stat.
	/// </summary>
	public Clan(){
		clan=1;
		
		ST=5;
		HT=5;
		AG=5;
		PE=5;
		EX=5;
	}
}

[Serializable]
public class Combat : MonoBehaviour {
	[NonSerialized]
	static public float APstep = 0.25f;
	[NonSerialized]
	static public int APinventory = 9;
	[NonSerialized]
	static public float distantAttack = 20;
	
	/// <summary>
	/// AG/2 is integer division, so AG 5 gives 12 + 2 = 14 AP.
	/// </summary>
	static public float getAP (GameObject user){
		Clan uS = user.GetComponent("Clan") as Clan;
		return 12 + Mathf.Floor(uS.AG/2);
	}
	
	/// <summary>
	/// HT 5, ST 5 and lvl 2 give 15 + 10 + 5 + 2 * (2 + 2) = 38.
	/// </summary>
	static public int getHP (GameObject user){
		Clan uS = user.GetComponent("Clan") as Clan;
		return 15 + 2*uS.HT + uS.ST + uS.lvl * (2 + uS.HT/2);
	}
	
	static public int getMaxWeight (GameObject user){
		Clan uS = user.GetComponent("Clan") as Clan;
		return 20+10*uS.ST;
	}

	/// <summary>
	/// Creatures roll weapon damage plus a strength bonus, which is dropped when index 0 exceeds
	/// distantAttack. Anything else is treated as a trap, with damage falling off linearly with
	/// distance. Each armor piece then cuts a percentage: 10 damage against 30 defence rounds to 7.
	/// </summary>
	static public int getDamage (GameObject attacker, GameObject defender, string weapon){
		float weapDamage = 0;
		float crit = 1;
		
		if(attacker.tag == "Creature") {
			Clan aS = attacker.GetComponent("Clan") as Clan;
			int add = aS.ST-5;
			if(add < 1) add = 1;
			
			if(WeaponStat.getWeapon(weapon)[0] > distantAttack) add = 0;
			
			weapDamage = Random.Range(WeaponStat.getWeapon(weapon)[2], WeaponStat.getWeapon(weapon)[3] + add);
			// Roughly one hit in ten is critical, multiplying damage by 1.5 to 3.
			crit = (Random.Range(0,10) < 1) ? Random.Range(1.5f,3) : 1;
		}
		else {
			float distB = Vector3.Distance(attacker.transform.position, defender.transform.position);
			
			if(TrapStat.getTrap(weapon)[1] != 0)
				weapDamage = TrapStat.getTrap(weapon)[2] * (1 - distB / TrapStat.getTrap(weapon)[1]);
			else
				weapDamage = TrapStat.getTrap(weapon)[2];
		}
		
		int defenceDamage = 0;
		
		Equip e = defender.GetComponent("Equip") as Equip;
		if(!string.IsNullOrEmpty(e.currentArmor))		defenceDamage += ArmorStat.getArmor(e.currentArmor)[0];
		if(!string.IsNullOrEmpty(e.currentArmorR))	defenceDamage += ArmorStat.getArmor(e.currentArmorR)[0];
		if(!string.IsNullOrEmpty(e.currentArmorL))	defenceDamage += ArmorStat.getArmor(e.currentArmorL)[0];
		if(!string.IsNullOrEmpty(e.currentHelmet))	defenceDamage += ArmorStat.getArmor(e.currentHelmet)[0];
		
		return (int)Mathf.Round(weapDamage * crit * (100-defenceDamage) / 100);
	}
	
	/// <summary>
	/// The result is a flat one-in-four roll.
	/// </summary>
	static public bool evade(GameObject attacker, GameObject defender){
		Clan aS = attacker.GetComponent("Clan") as Clan;
		Clan dS = defender.GetComponent("Clan") as Clan;
		
		bool ok = false;
		
		if(Random.Range(0,4) < 1)
			ok = true;
		
		return ok;
	}
	
	static public bool miss(GameObject attacker, GameObject defender, string weapon){
		bool ok = false;
		
		// Chance 95 still misses when the roll is 95 to 99; chance 0 always misses.
		if(Random.Range(0, 100) >= getChance (attacker, defender, weapon))
			ok = true;
		
		return ok;
	}
	
	
	
	
	
	
	/// <summary>
	/// Beyond the optimal distance the chance is 0. Example: PE 5 and index 0 of 20 give optDist 4,
	/// so at distance 2 the chance is 2 * 10 * 4 / 2 = 40, capped at 95.
	/// </summary>
	static public int getChance (GameObject attacker, GameObject defender, string weapon){
		Clan aS = attacker.GetComponent("Clan") as Clan;
		Clan dS = defender.GetComponent("Clan") as Clan;
		
		int chance = 0;
		
		float distB = Vector3.Distance(attacker.transform.position, defender.transform.position);
		float optDist = WeaponStat.getWeapon(weapon)[0]*2/10.0f;
		if(distB > optDist) return 0;
		
		chance = (int)Mathf.Round(2 * (aS.PE + 5) * optDist / distB);						
		chance = Mathf.Clamp(chance, 0, 95);		

		return chance;
		
	}
}

[Serializable]
public class DeleteMe : MonoBehaviour { 
	
	public virtual void Start() {
		Destroy(gameObject, 3.0f);
	}
}
