/*
 * Controls a single non-player creature. Outside battle it wanders around a home point, listens
 * for alarms and watches for enemies. On sighting one it joins the shared "BATTLE" object.
 * Whenever it holds the turn, Update drives BattleMode, which walks it toward the nearest enemy,
 * charges action points for distance, reloads and attacks, and ends the turn when points run out.
 * Start has to run first: it caches the components, the weapon stats and the clan, and starts the
 * Patrol and CheckStalling coroutines. Damage lowers HP and, at zero or below, hands the body to
 * Ragdoll2 and destroys this component.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class AI : MonoBehaviour
{
	// unit type
	public Transform Balloon;
	public int my_clan;

	// walk state
	public float speed = 1.2f;
	public float min_distance = 1;
	public float min_stay_time = 3.0f;
	public float max_stay_time = 10.0f;
	public Vector3 craddle;
	public int areal = 12;
	
	// battle state
	private float perception;
	public AudioClip mp3Found;
	public AudioClip mp3Death;
	public AudioClip mp3Hit;
	public AudioClip mp3Brain;
	public AudioClip mp3Pain;

	public bool battle;
	private NavMeshAgent agent;
	public  bool walk;
	public System.Collections.Generic.List<GameObject> creatures;
	public System.Collections.Generic.List<GameObject> enemies;
	private GameObject battleObj;
	private Battle battleScript;
	private int lookDelay=0;
	/// <summary>
	/// Walls switched between layers for line of sight checks
	/// </summary>
	public  System.Collections.Generic.List<GameObject> walls;
	///<summary>
	/// do not cast a ray to these Layers =-2^30 (Creatures)
	///</summary>
	public LayerMask allButCreatures = -1073741825; 
	public GUI_Balloon say;
	public Transform bal; //balloon container
	
	public bool myTurn = false;
	int AP = 90; // action points
	public int curAP;
	public Vector3 startPoint;
	public float passed = 0;
	public GameObject myEnemy;
	private float attack_distance;
	private int attack_AP;
	public bool attacking;
	public float attack_speed = 1.0f;
	public string attackClip;

	public int HP;
	
	public Ragdoll2 body;
	private Equip equipScript;
	private string currentWeapon;
	public bool satellite;
	public bool evade = false;

	public bool reloading = false;
	
	public Transform meat;
	public Material burstMat;

	public GameObject herost;
	public bool isSeen = false;

	public bool trapped = false;
	
	void Start()
	{	herost = GameObject.Find("Hero");
		meat = transform.Find("Rost");
		// The burst material is looked up by appending "B" to the name of the body's last shared
		// material. If no such resource exists, the body's own material is used, so the brain
		// effect in Damage always has a material to swap in.
		burstMat =	Resources.Load("Bodies/"+meat.renderer.sharedMaterials[meat.renderer.sharedMaterials.Length-1].name+"B") as Material;
		if (burstMat==null) burstMat = meat.renderer.material;
		mp3Brain = Resources.Load("Bodies/brain") as AudioClip;
		agent = GetComponent<NavMeshAgent>();
		craddle = transform.position;
		Clan c = gameObject.GetComponent("Clan") as Clan;
		my_clan = c.clan;
		FindCreatures();	
		battleObj = GameObject.Find("BATTLE");
		if(battleObj) battleScript = battleObj.GetComponent("Battle") as Battle;
		walls = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Nopasaran")); //show opaque walls only in battle mode (see Update section)
		body = gameObject.GetComponent("Ragdoll2") as Ragdoll2;
		bal = Instantiate(Balloon,transform.position,transform.rotation) as Transform;
		bal.transform.parent = gameObject.transform;
		say = (GUI_Balloon) bal.GetComponent(typeof(GUI_Balloon));
		if (my_clan!=0) say.style.normal.textColor =  say.c3; else say.style.normal.textColor =  say.c1; 
		equipScript = gameObject.GetComponent("Equip") as Equip;
		AP = (int) Combat.getAP(gameObject);
		HP = Combat.getHP(gameObject);
		// Perception sets every detection radius. With PE 9 it is 8, which gives a sight circle of
		// 8 m, an alarm range and enemy search radius of 24 m, and alarm scatter of up to 8 m.
		perception = c.PE/3+5;
		currentWeapon = equipScript.currentWeapon;
		// The first weapon stat is stored in tenths of a metre, so a value of 15 gives an attack
		// reach of 1.5 m.
		attack_distance = WeaponStat.getWeapon(currentWeapon)[0] / 10.0f;
		attack_AP = WeaponStat.getWeapon(currentWeapon)[1];	
		attackClip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[1];
		// The clip named attackClip plus "0" is the ready pose that Stop and Attack fade back to.
		// The attack clip itself runs at attack_speed.
		animation[attackClip+"0"].speed=0.5f;
		animation[attackClip].speed = attack_speed;
		animation.CrossFade("_idle");
		curAP = AP;
		StartCoroutine(Patrol()); //each NPC has own walking rhytm
		StartCoroutine(CheckStalling());
		// Animation stops and the "Rost" body mesh is hidden until Update finds the hero close
		// enough.
		gameObject.animation.Stop();//wait until its found
		meat.gameObject.SetActive(false);
	}


	public virtual void FindCreatures() {
		// Creatures are gathered again by tag on every call. Anything with a different clan value
		// counts as an enemy, and dead creatures drop out because Damage untags them.
		creatures.Clear();
		enemies.Clear();
		creatures = new  System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Creature"));
		foreach(GameObject c in creatures) {
			Clan cl = c.GetComponent("Clan") as Clan;
			if (cl.clan!=my_clan) { 
				enemies.Add(c);
			}
		}
	}
	
	IEnumerator CheckStalling(){
		Vector3 oldPosition = transform.position;
		bool oldState = walk;
		while(true){
			// A stall means the agent has a path, the walk flag did not change and the creature
			// moved less than 0.05 m in 0.3 s while not attacking. The turn is then ended and the
			// creature steps back 0.1 m and turns by a random whole angle from -45 to 44 degrees,
			// so it can find another way.
			if (!animation.IsPlaying(attackClip) && agent.hasPath && oldState==walk && Vector3.Distance(oldPosition,transform.position)<0.05f) {
				EndTurn();
				Stop();
				transform.position-=transform.forward*0.1f;
				transform.Rotate(0,Random.Range(-45,45),0);			
			}
			oldPosition = transform.position;
			oldState=walk;
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	public virtual void Update()
	{		
		// With no "Hero" object in the scene the creature is shown at once. Otherwise it waits
		// until the hero comes within Settings.animationDistance.
		if (!herost)	{
			if (!isSeen) {
				gameObject.animation.Play();
				meat.gameObject.SetActive(true);
				isSeen=true;
			}					
		} else
		if (!isSeen) {
			//animation optimize
			if (Vector3.Distance(gameObject.transform.position, herost.transform.position)< Settings.animationDistance) {
				gameObject.animation.Play();
				meat.gameObject.SetActive(true);
				isSeen = true;
			} 
		} else
		
		if (evade && !myTurn && battle && !attacking) {
			if (animation) animation.CrossFade("_evade");
		} 
		else  
		{
			// BattleMode runs only during the creature's own turn. Out of turn in battle it is
			// held still, and outside battle it keeps scanning.
			if (myTurn) BattleMode();
			if (battle) {if (!myTurn) Stop();} else LookForEnemy();           
		}
	}
	public virtual void Say(string txt,float delay)
	{	
		bal.position =  transform.TransformPoint(Vector3.up*1.2f); //balloon container follows NPC without parenting
		StartCoroutine(say.Word(txt,delay));
	}


	public int fireDamage;
	 
	public virtual void OnParticleCollision()	{
			// Every particle hit adds to a counter. Once the counter passes 30, one point of
			// "flame1" damage is dealt with the creature itself as attacker.
			fireDamage++;
			if (fireDamage>30 && HP>0) {
				Damage(1, gameObject,"flame1");
				fireDamage = 0;
			}
		
	}

	public bool fireShot = false;
	public virtual void Damage(int hit, GameObject attacker, string currentWeapon) {
		FindCreatures();
		FindEnemy();
		//evade
		if (evade) {
			// A pending evade turns this whole hit into a miss sound, so no HP is lost.
			evade = false;
			battleScript.Sound("miss",1);
		} else
		{
		
		if (animation) animation.CrossFade("_hit",0); //CrossFade
		if (hit>1) Say("-"+hit,2);
		int curHP = HP;  //damage applies only if it wasnt fatal
		HP-=hit;
		string clip = WeaponStat.getWeaponClip(currentWeapon)[2];
		// These weapon sounds are skipped here because they are played elsewhere, either at the
		// attacker or through a unique pain clip.
		if (clip!="saw" && clip!="explosio" && clip!="trap" && clip!="fart" && clip!="flame") battleScript.Sound(WeaponStat.getWeaponClip(currentWeapon)[2],1);
		//gibs
		if (clip != "blow" && clip!="flame" && Settings.bloodLevel>0.25f) equipScript.BloodSplat();
		//drop arrow
		if(clip=="bow" && Random.Range(0,1f)<0.5){
			equipScript.addItem(WeaponStat.getWeaponClip(currentWeapon)[3],1);
		}				
		if (clip=="fart") {
			equipScript.TrapSmoke();
			EndTurn();
		}
		if (clip=="trap") trapped = true;
		if (clip=="flame"){ //for animation
			// The body is darkened in step with HP left. At 20 of 40 HP it becomes 0.4 + 20 × 0.6
			// / 40 = 0.7 grey, and it falls to 0.4 at zero HP.
			float colors = 0.4f+HP*0.6f/Combat.getHP(gameObject);
			meat.renderer.material.color = new Color(colors,colors,colors,1);
			battleScript.SoundUnique(mp3Pain,1);
		}
		// A hit larger than a quarter of maximum HP plays the heavy-hit sound. With 40 maximum HP
		// that means more than 10.
		if (HP>0 && hit>Combat.getHP(gameObject)/4) AudioSource.PlayClipAtPoint(mp3Hit,transform.position); // close range or bullets	
		else  //die
		if (HP<=0) { 		
				//brain explode	if the hit was big enough
			if (clip!="flame" && hit> curHP*4 && hit>15 && Settings.bloodLevel >0.5f) { //if big damage, one shot
				// The brain effect needs a non-flame hit of more than 15 that is also over four
				// times the HP held before it. At 5 HP, a hit of 21 qualifies.
				equipScript.BrainSplat();	
				Material[] materials = meat.renderer.materials;
				materials[meat.renderer.materials.Length-1] = burstMat;
				materials[meat.renderer.materials.Length-1].color = meat.renderer.material.color;
				meat.renderer.materials = materials;
				body.brainMode = true;
				AudioSource.PlayClipAtPoint(mp3Brain, transform.position); //just brain explotion
				GameObject proj = Resources.Load("BrainProjector") as GameObject;
				// A negative MoveTowards distance places the splat projector 1.75 m beyond the
				// creature, on the side away from the attacker, at 0.2 m height.
				Vector3 newpos = Vector3.MoveTowards(this.gameObject.transform.TransformPoint(Vector3.up*0.2f), attacker.transform.TransformPoint(Vector3.up*0.2f), 1.75f*-1f); //spawn position
				GameObject projector = Instantiate(proj,newpos,attacker.transform.rotation) as GameObject;
				projector.transform.Rotate(Vector3.left,90f*-1);
			}
			else AudioSource.PlayClipAtPoint(mp3Death, transform.position);
			if (bal.gameObject) Destroy(bal.gameObject,2); //remove balloon					
			equipScript.WeaponOff(); //and weapon
			body.On(attacker);//ragdoll on
			// The creature is taken out of the battle, untagged so that no FindCreatures call
			// lists it again, and stripped of its AI, animation, controller, clan and agent
			// components, which leaves only the ragdoll.
			battleScript.RemoveMember(gameObject);

				//battle
				gameObject.tag = "Untagged";
				myTurn = false;
				
				Destroy(gameObject.GetComponent("AI"));
				Destroy(gameObject.GetComponent("Animation"));
				Destroy(gameObject.GetComponent("CharacterController"));
				Destroy(gameObject.GetComponent("Clan"));
				Destroy(gameObject.GetComponent("NavMeshAgent"));//смерть
			}			
		}
	}

	public virtual void Fight() { 
		// A trapped creature spends this call on a 50% chance to break free, and does nothing
		// else.
		if (trapped) {
			if (Random.Range(0,1f)>0.5f) {
                trapped = false;
            }
        } else {
		evade = false;
		FindCreatures(); 
		FindEnemy();		
		if (!myEnemy) { // Made for LOS on the way to attack position. Not LOS/Evade and battle. That would be unreal or unfair. If 			someone lost smb in sight, NPC have to stand in idle state.
			battleScript.RemoveMember(gameObject);
			equipScript.WeaponOff();
			agent.updatePosition=true;
			StartCoroutine(Patrol());
		    }
		
		else { //walk to enemy
			// Taking the turn resets the distance bookkeeping, so the AP spent start from the
			// current position.
			agent.SetDestination( myEnemy.transform.position);
			startPoint= transform.position; //distance passed ...for AP to consume... Vector3.Distance(transform.position, startPoint);
			passed = 0;
			myTurn = true;
			Walk();
		}}
	}

	public virtual void FindEnemy() {
		if (!battleScript.battle) { myTurn= false; battle = false;Stop();}
		else {
		// Picks the closest enemy within three times perception. Each candidate shrinks the search
		// radius to its own distance, so a later enemy must be nearer still to replace it.
		float found_enemy = perception*3;
		foreach(GameObject e in enemies){
			if (Vector3.Distance(transform.position, e.transform.position) < found_enemy) {
				myEnemy = e;
				found_enemy = Vector3.Distance(transform.position, e.transform.position);
			}
		}
		// Finding no enemy clears the turn and battle flags, which lets Update fall back to
		// LookForEnemy.
		if (!myEnemy || enemies.Count==0) {myTurn= false; battle = false;Stop();}}
	}
	
	IEnumerator reloadingWait() {
		// While this flag is set, BattleMode returns at once, so the creature pauses for one
		// second.
		reloading = true;
		equipScript.reloadWeaponSound();
		yield return new WaitForSeconds(1);
		reloading = false;
	}
	
	public virtual void reloadWeapon(){
		
		if (!equipScript.reloadWeapon()) return;
		// Reloading costs the weapon's sixth stat in AP steps. It is charged by adding that many
		// APstep distances to passed.
		passed+=WeaponStat.getWeapon(equipScript.currentWeapon)[5]*Combat.APstep;
	}

	public virtual void BattleMode() {	
		// Nothing happens while reloading, so the pause set by reloadingWait also blocks movement
		// and attacks.
		if (reloading) return;
		//2. find enemy
		if(myEnemy==null) {FindCreatures(); FindEnemy();}
		
		//animation managment due to agent state
		
		if (agent.hasPath && !animation.IsPlaying(attackClip)) {
			
			// Assault-rifle users have their own walk clip. Everyone else uses "_walk", which is
			// left running rather than restarted.
			if (attackClip == "_arifle")
				animation.CrossFade("_arifleWalk");
			else {
				if (!animation.IsPlaying("_walk")) animation.CrossFade("_walk");
			}
		}
		
		if (animation.IsPlaying(attackClip) || attacking ) { //attack without NavMesh movement
			agent.updatePosition = false;
			if (myEnemy) {
				
				// The creature turns toward the enemy on the horizontal plane only, easing in at
				// six times the frame time.
				Vector3 targetDir = myEnemy.transform.position - transform.position;
				targetDir.y=0;
				Quaternion newRot = Quaternion.LookRotation(targetDir);
				transform.rotation =  Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime*6);
				}
		} else
		{
			// A trapped creature that is not attacking loses the rest of its turn.
			if (trapped) {EndTurn(); return;}
			agent.updatePosition= true;
		}
		//3. evade	
		
		if (evade) {			
			if (animation) animation.CrossFade("_evade");
			agent.updatePosition = false;
		}
		
		//ATTACK/SHOOT
		
		if (attacking) {
			// The flame attack is stretched out. Between 0.35 and 0.4 s of clip time it plays at
			// 0.032 speed to hold the stream, and outside that window it plays at normal speed.
			// fireShot lets the flame and its sound fire once, after 0.3 s.
			if (WeaponStat.getWeaponClip(equipScript.currentWeapon)[2]=="flame") {
				equipScript.WeaponLook(myEnemy);
				animation.CrossFade(attackClip);
				animation[attackClip].speed=0.1f;
				if (fireShot && animation[attackClip].time>0.3f) {
					equipScript.Flame();
					battleScript.Sound("flame",1);
					fireShot = false;
				}
				if (animation[attackClip].time>0.35f && animation[attackClip].time<0.4f) animation[attackClip].speed=0.032f;
				else animation[attackClip].speed=1;
				if (animation[attackClip].time>0.4f) {
					animation.CrossFade(attackClip+"0");
					attacking = false;
					myEnemy=null;
					Attack(myEnemy);
				}
			} else {
				animation.CrossFade(attackClip);
				animation[attackClip].speed=1;
				// Other weapons land their blow once the clip has played for more than half a
				// second.
				if (animation[attackClip].time>0.5f) {
					attacking = false;
					if (myEnemy) Attack(myEnemy);
				}
				agent.updatePosition = false;
			}
		} else {		
		//1 if no enemy
		if(myEnemy && !agent.hasPath) agent.SetDestination(myEnemy.transform.position); //approach enemy	
		//2count APs spent. Move is 3AP by metre. Attack and fire weapon is 1 metre.
		passed+=Vector3.Distance(startPoint,transform.position);	
		// startPoint moves up each frame so that every stretch of ground is counted only once. If
		// APstep is 1/3, walking 5 m gives round(15) = 15, so 90 AP drop to 75.
		startPoint = transform.position;
		curAP = (int) (AP-Mathf.Round(passed/Combat.APstep)); //APstep = 1/3
		//if no ammo		
		if (!equipScript.ammoInHolder()) {
			// With an empty holder, the creature ends its turn if it cannot afford the reload
			// cost. Otherwise it reloads and pauses.
			if (curAP<WeaponStat.getWeapon(equipScript.currentWeapon)[5]) {
				EndTurn();
				return ;
			} else {
				reloadWeapon();	
				StartCoroutine(reloadingWait());
			}
		}
	
		//3enough AP for attack ?
		if (curAP<attack_AP) {
			// Without enough AP to attack, the turn ends once AP reach zero or the enemy is 2 m or
			// more away. Closer in, the creature keeps moving.
			if (myEnemy)
			if (curAP<=0 || Vector3.Distance(myEnemy.transform.position, transform.position)>= 2) //if too close, continue moving
			EndTurn();
		}
		else	
			if (!animation.IsPlaying(attackClip) && myEnemy  && agent.hasPath && Vector3.Distance(myEnemy.transform.position, transform.position)<= attack_distance) {
				//1. animate
				if (!isVisible(myEnemy)) return;
				string clip = WeaponStat.getWeaponClip(equipScript.currentWeapon)[2];			//2. sound
				if(clip=="saw") {					
					equipScript.Smoke();
					battleScript.Sound(clip,1);
				}
				// Starting an attack only sets flags, and the hit lands in a later frame. For
				// weapons whose first ItemStat value is below 23, a successful Combat.evade roll
				// sets the target's evade flag, so an AI target absorbs that hit as a miss.
				attacking = true;
				fireShot = true;
				//EVADE ENEMIE
				if (ItemStat.getItem(equipScript.currentWeapon)[0]<23) //ranged weapon
				if (Combat.evade(gameObject,myEnemy))
					if (myEnemy.name=="Hero") { //method refer explicity
						Hero heroScript = myEnemy.GetComponent("Hero") as Hero;
						if (heroScript) heroScript.evade = true;
					} else{
						AI aiScript = myEnemy.GetComponent("AI") as AI;
						if (aiScript) aiScript.evade = true;								
					}								
			Stop();																
		}
		}
	}

	public virtual void Attack(GameObject enemy) {
		//3. consume AP and END TURN
		passed+=attack_AP*Combat.APstep;
		//4. check miss
		bool miss = false;
		// Only weapons with a first ItemStat value above 22 use ammunition and roll to miss. The
		// ammo is deducted even if the target has gone.
		if (ItemStat.getItem(equipScript.currentWeapon)[0]>22){ //only ranged attack
			equipScript.ammoDeduct();
			if (!enemy) return;
			miss = Combat.miss(gameObject,myEnemy,equipScript.currentWeapon);
			if (!miss)
			if (WeaponStat.getWeaponClip(equipScript.currentWeapon)[2]!="bow")
			equipScript.SmokeShot();
		}
	
		if (miss) {
			if (WeaponStat.getWeaponClip(equipScript.currentWeapon)[2]=="bow"){battleScript.Sound("bow",1);} else battleScript.Sound("bullet_miss",1);
		}
		else
		{	
		// Damage is routed by object name: "Hero" goes to the Hero component, and any other target
		// to its AI component, if it has one.
		int damage = Combat.getDamage(gameObject,enemy,currentWeapon);
			
		if (enemy.name=="Hero") {
			Hero heroScript =	enemy.GetComponent("Hero") as Hero;			
			heroScript.Damage(damage,gameObject,currentWeapon);
		}
		else {
			AI aiScript = enemy.GetComponent("AI") as AI;
			if (aiScript) aiScript.Damage(damage,gameObject,currentWeapon);
		}
		}	
		// Clearing the target makes the next BattleMode frame search again before it moves on.
		myEnemy = null;
		animation.CrossFade(attackClip+"0",1);
	}

    public virtual void Stop() {
        evade = false;
        walk = false;
        // Clearing the path also makes Patrol treat the creature as idle, so Patrol picks a new
        // wander target.
        agent.ResetPath(); //stop
        if (battle) animation.CrossFade(attackClip + "0", 0.87f);
        else animation.CrossFade("_idle");
        // The target is kept during an attack so that the delayed hit in BattleMode still has
        // someone to strike.
        if (!attacking) myEnemy = null;
    }
    public virtual void EndTurn() {
        Stop();
        // Ending the turn refills the action points, ready for the creature's next turn.
        myTurn = false; curAP = AP;
        passed = 0;
        attacking = false;
    }
	
	public virtual void LookForEnemy() { //Only search for enemy, who is close at the moment
		lookDelay++;
		// The scan runs only once every Settings.lookDelay frames.
		if (lookDelay<Settings.lookDelay) return; else lookDelay=0;
		FindCreatures();
		foreach(GameObject enemy in enemies) {
			float distObserver = 1;
			if (enemy.name=="Hero" && Battle.player_run) distObserver = 1.5f;//player can leave.. but be seen. what an irony.
			if (battleScript.battle) distObserver*=1.5f;
			if (!battle) ListenAlarm();//no battle, NPC can listen alarm
			// The sight circle is centred perception × 0.7 ahead of the creature. With perception
			// 8, its centre is 5.6 m ahead and its radius is 8 m, so an enemy straight behind is
			// noticed only within 2.4 m. The radius grows to 12 m during an active battle and to
			// 18 m if the hero is also running.
			if (Vector3.Distance(transform.TransformPoint(Vector3.forward*perception*0.7f), enemy.transform.position) < perception * distObserver) {
				if (isVisible(enemy)) EnemyFound(enemy);
			}		
		}
	}

	public virtual bool isVisible(GameObject enemy) { //Line of sight
		// Walls tagged "Nopasaran" sit on layer 2, Unity's Ignore Raycast layer. They are moved to
		// layer 5 for the linecast and then back, so they block sight only during this check.
		bool isVisible = false;
		//cast a ray between player pos and emeny pos. In battle mode, creatures must see each other by line of sight.
		MakeWallsOpaque(2,5); //hide target LOS walls
		Vector3 start = gameObject.transform.TransformPoint(Vector3.up*1); //belt
		// The ray starts 1 m up on this creature and ends 0.5 m short of the same point on the
		// enemy. The mask leaves out creature bodies.
		Vector3 end = Vector3.MoveTowards(enemy.transform.TransformPoint(Vector3.up*1), gameObject.transform.TransformPoint(Vector3.up*1), 0.5f); //ears
		RaycastHit hit = new RaycastHit();
		if(Physics.Linecast(start, end, out hit, allButCreatures)) {
				isVisible = false;	
			} else {
				isVisible = true;
			}
		MakeWallsOpaque(5,2);	
		return isVisible;
	}

	public virtual void ListenAlarm() {  //LookForEnemy		
		if (battleScript.battle && battleScript.alarm) {
			if (Vector3.Distance(transform.position, battleScript.alarmPos) < perception * 3) { //distance to alarm position has to be less than perception radius
				// The creature heads for a random point within perception of the alarm, so its
				// hearing is imprecise.
				Vector2 alarm_pos = Random.insideUnitCircle * perception; //bad hearing or very close to find
				Vector3 myloc = new Vector3();
				myloc.x = battleScript.alarmPos.x+alarm_pos.x; myloc.z=battleScript.alarmPos.z+alarm_pos.y; myloc.y = 0;
				Walk();
				agent.SetDestination(myloc);
			}
		}
	}

	public virtual void EnemyFound(GameObject enemy)
	{
		// The creature turns toward the enemy without tilting, since the look target keeps its own
		// height.
		transform.LookAt(new Vector3(enemy.transform.position.x,gameObject.transform.position.y,enemy.transform.position.z));			
		Say("!",3); //float height to balloon Position
		battle = true;
		Stop();
		// The "found" sound plays only when this sighting starts a battle.
		if (battleScript.battle) {} else { //first warning only
			AudioSource.PlayClipAtPoint(mp3Found,transform.position);
			}
		if(enemy) StartCoroutine(battleScript.AddMember(gameObject,enemy));
	}
	
	/// <summary>
	/// Moves the walls from one layer to another.
	/// </summary>
	/// <param name='from'>
	/// layer the walls are taken from
	/// </param>
	/// <param name='to'>
	/// layer the walls are moved to
	/// </param>
	public virtual void MakeWallsOpaque(int from,int to)
	{
		foreach(GameObject mesh in walls)
		{
			if (mesh.layer==from) mesh.layer = to;
		}	
	}
	
	public virtual IEnumerator Patrol() { 	
		while (!battle) {
			if (battle) print("no patrol in battle!!!");
			if (!walk) {
				if (!agent.hasPath) {

				float distanceToHero = 100;
				// Satellites use the hero's position as their home point, and they stay put while
				// the hero is within areal + 0.2 m.
				if (satellite && herost) { //for satellites if hero reach craddle
					GameObject hObj = GameObject.Find("Hero");	
					craddle = hObj.transform.position;
					distanceToHero = Vector3.Distance(hObj.transform.position, gameObject.transform.position);
				}
				// The wander target is a random point within areal metres of the home point, at
				// the creature's current height.
				Vector2 newPosition = Random.insideUnitCircle * areal;
				Vector3 nextTarget = new Vector3();
				nextTarget.x = craddle.x + newPosition.x; nextTarget.z = craddle.z + newPosition.y;nextTarget.y=transform.position.y;
				Stop();
				yield return new WaitForSeconds(Random.Range(min_stay_time, max_stay_time));
				// A battle or a new path may start during the wait, so both are checked again
				// before the target is set.
				if (!battle && !agent.hasPath)
					if (distanceToHero > areal+0.2f) 
					agent.SetDestination(nextTarget);
				}	else {
					Walk ();
				}
				
				
			} else {
				//stop somewhere
				if (agent.hasPath)
					if(agent.remainingDistance < min_distance/4) Stop();	
					
			}
			// One check per frame, and the loop ends as soon as battle is set, so Fight starts it
			// again after the creature leaves a battle.
			yield return null; 
		}
	}
	
	public virtual void Walk() {
		if (attackClip=="_arifle" && battle) 
			animation.CrossFade("_arifleWalk");
		else		
		{
		if (!animation.IsPlaying("_walk")) animation.CrossFade("_walk");}
		// A random start time on the walk clip keeps creatures from stepping in sync.
		animation["_walk"].time = Random.Range(0,1.0f);
		agent.speed = speed;
		animation["_walk"].speed = 1;
		walk = true;
	}	
}
