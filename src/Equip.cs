/*
 * Keeps a character's inventory and worn gear. Inventory entries are "name,count" strings in invi,
 * filled by InvPrepare from the inspector array or, for the hero, from PlayerPrefs. Awake runs
 * InvPrepare first. Then, only for objects tagged Creature, it spawns armor, side armor, helmet
 * and the loot plate from Resources and looks up the HGUI status script. The weapon is spawned
 * later by WeaponOn. Ammo moves between invi and the loaded count holder through reloadWeapon,
 * Uncharge and addItem, which all read and rewrite the same entries.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Equip : MonoBehaviour 
{
public Transform mount;
private GameObject weapon;
public string currentWeapon;

public Transform mountArmor;
private GameObject armor;
public string currentArmor;

public Transform mountArmorR;
private GameObject armorR;
public string currentArmorR;

public Transform mountArmorL;
private GameObject armorL;
public string currentArmorL;

public Transform mountHelmet;
private GameObject helmet;
public string currentHelmet;

public int bullets=1;
public int holder;

private AudioClip mp3Reload;

public bool hero = false;
private GameObject GUIObj;
private GUI_Stat GUIScript;
public string[] inv;
public Array invi = new Array();
private GameObject loot;

public virtual void  Awake (){
	// Prepare Equip
	InvPrepare();
	// Resume if not Creature
	if(this.gameObject.tag!="Creature") return;
	
	ArmorOn();
	ArmorROn();
	ArmorLOn();
	HelmetOn();
	
	InvOn();
	// Reload sound
	mp3Reload = Resources.Load("Weapons/reload1") as AudioClip;
	
	GUIObj = GameObject.Find("HGUI");
	if(GUIObj) GUIScript = GUIObj.GetComponent("GUI_Stat") as GUI_Stat;
	
	// A blank weapon name falls back to "fist" before the preview image path is built from it.
	if (string.IsNullOrEmpty(currentWeapon)) currentWeapon="fist";
	
	if(hero) GUIScript.weaponPreview=Resources.Load("Weapons/img/"+currentWeapon) as Texture2D;
}
 
/// <summary>
/// Sums count times the item's second stat over all entries, and an entry without a comma counts as
/// one. For "ball,75" with a per-item weight of 2, the entry adds 150.
/// </summary>
public virtual int getWeight (){
	// all weight of inv
	int weight=0;
	for (int i=0;i<invi.length;i++) {
	 	string s=""+invi[i];
 		string[] items=s.Split(',');
 		int num=1;
 		if(items.Length>1) num=int.Parse(items[1]);
 		weight=weight+num*ItemStat.getItem(items[0])[1];
 	}
 return weight;
}
 
public virtual void InvPrepare (){
	
	
	// Non-hero entries are copied straight from the inspector array inv, and heroes read
	// PlayerPrefs instead.
	if(!hero) {
		// monsters
		for (int i=0;i<inv.Length;i++) invi[i]=inv[i]; 

	} else {
		// heroes
		// if data doesn't exist - nothing to load
		if(!PlayerPrefs.HasKey("Inventory")) return;
		
		string invLine=PlayerPrefs.GetString("Inventory");

		// The saved inventory is one string with entries joined by '*'. Empty pieces are dropped,
		// so a trailing '*' adds no blank entry.
		string[] invB=invLine.Split(new char[] {'*'}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i=0;i<invB.Length;i++) invi[i]=invB[i]; 
		
		// Each slot and holder is overwritten only when its key exists, otherwise the inspector
		// value stays.
		if(PlayerPrefs.HasKey("currentWeapon")) currentWeapon=PlayerPrefs.GetString ("currentWeapon");
		if(PlayerPrefs.HasKey("holder")) holder=PlayerPrefs.GetInt ("holder");
		
		if(PlayerPrefs.HasKey("currentArmor")) currentArmor=PlayerPrefs.GetString ("currentArmor");
		if(PlayerPrefs.HasKey("currentArmorR")) currentArmorR=PlayerPrefs.GetString ("currentArmorR");
		if(PlayerPrefs.HasKey("currentArmorL")) currentArmorL=PlayerPrefs.GetString ("currentArmorL");
		if(PlayerPrefs.HasKey("currentHelmet")) currentHelmet=PlayerPrefs.GetString ("currentHelmet");
		
	}

}

public virtual void ResetPrefs (){
	
		// Writes a default hero loadout in the same '*'-joined format that InvPrepare reads. It
		// changes nothing live until InvPrepare runs again, and holder is not written.
		PlayerPrefs.SetString("Inventory","gas2,1*mineHedgehog,1*forteronL,2*forteronR,1*forteron,1*gas1,1*ball,75*pPistol,1");
		PlayerPrefs.SetString("currentWeapon" ,"pPistol");
		PlayerPrefs.SetString("currentArmor","forteron");
		PlayerPrefs.SetString("currentArmorL","forteronL");
		PlayerPrefs.SetString("currentArmorR","forteronR");
		PlayerPrefs.SetString("currentHelmet","gas1");
}

public virtual void InvOn (){
	// plate for item
	var GUIObj = Resources.Load("Loot") as GameObject;
	// The loot plate hangs off a skeleton child, trying "Bip01" first and then "Bip002".
	var mountPoint = transform.Find("Bip01") ;
		if(!mountPoint) mountPoint = transform.Find("Bip002") ;
	loot = Instantiate (GUIObj, mountPoint.transform.position, mountPoint.transform.rotation) as GameObject;
		loot.transform.parent = mountPoint ;
		loot.layer = 30;
}


public virtual bool ammoInHolder (){
	// check if holder is not empty
	var result=false;
	// Item types below 23 count as melee and always pass. reloadWeapon uses the same boundary, so keep
	// the two in step.
	if(ItemStat.getItem(currentWeapon)[0]<23)result=true; // stick or knife
	else if(holder > 0) result=true;	// gun or rifle
	return result;
}
public virtual void ammoDeduct () 
{
	// There is no lower bound here; ammoInHolder is the method that reports whether a round is
	// there to take.
	holder-=1;
}
public virtual  bool reloadWeapon (){

	// Index 4 of the weapon stats is the clip capacity. A full holder returns false without
	// touching stock.
	var clip=WeaponStat.getWeapon(currentWeapon)[4];
		if(holder==clip)return false;
		
		
		if(hero){
			// change invi.bullets
			var ammo=WeaponStat.getWeaponClip(currentWeapon)[3]; // getting the clip type
			bullets=0;
			
			for (int i=0;i<invi.length;i++) {
				string s=invi[i] as string;
				string[] items=s.Split(',');
				if(items[0]==ammo){
					
					// The loaded rounds join the matching stock in bullets, so nothing in the
					// holder is lost. With capacity 8, holder 3 and stock 20 the total is 23, the
					// entry keeps 15, holder becomes 8 and bullets ends at 15. With stock 4 the
					// total of 7 fits, the entry is removed, holder becomes 7 and bullets ends at
					// 0.
					bullets=int.Parse(items[1])+holder;

					if(bullets<=clip) {
						invi.RemoveAt(i);
						// Removing an entry shortens invi, so the GUI list start is reset to 0.
						GUIScript.startIndex=0;
						
						
					}
					else invi[i]=items[0]+","+Mathf.Clamp( bullets-clip ,1,bullets-clip);
				}
			}
		}
		
		// Non-hero reloads use the bullets field as it stands, 1 by default, since the stock loop
		// runs only for the hero. Item types above 22 are the same ones ammoInHolder checks with
		// its boundary of 23.
		if(ItemStat.getItem(currentWeapon)[0]>22 && bullets>0){ // not melle weapon and holder is not empty
			if(bullets>=clip ) holder=clip;
			else holder=bullets;
			
			bullets-=holder;
			AudioSource.PlayClipAtPoint(mp3Reload, transform.position);

			return true;
		}
		else return false;
}

public virtual void reloadWeaponSound (){
	// Fills the holder to capacity without changing the inventory.
	holder=WeaponStat.getWeapon(currentWeapon)[4];
	AudioSource.PlayClipAtPoint(mp3Reload, transform.position);
}


/// <summary>
/// Puts the loaded rounds back into stock. Every entry of the weapon's clip type gets holder added,
/// and if there is no such entry and holder is positive, a new entry is put at the front.
/// </summary>
public virtual void  Uncharge (){
	bool inInv=false;
	
	var ammo=WeaponStat.getWeaponClip(currentWeapon)[3]; // getting the clip type
		for (int i=0;i<invi.length;i++) {
			string s=(invi[i] as string);
			string[] items=s.Split(',');
			if(items[0]==ammo){
				inInv=true;
				var rounds=int.Parse(items[1])+holder;
				
				invi[i]=items[0]+","+rounds;
			}
		}
		if( !inInv && holder>0){
			string invT=ammo+","+holder;
			invi.Unshift(invT);
		}
	
}

/// <summary>
/// Merges into the first entry with the same name, or else adds a new entry at the front, and
/// always returns true. Adding ("ball",5) to "ball,75" gives "ball,80".
/// </summary>
public virtual bool  addItem ( string  item ,  int  num ){

	string invT=item+","+num;

	// look for same items at all
			var inInv=false;
			for (int i=0;i<invi.length;i++) {
				string s=(invi[i] as string);
				string[] items=s.Split(',');
				if(item==items[0]){
					inInv=true;
					invi[i]=item+","+(int.Parse(items[1])+num);
					break;
				}
			}
			if(!inInv) {
				invi.Unshift(invT);
			}
		return true;
}


public virtual  void  WeaponOn ()
{
	
	// Nothing is spawned without a weapon name or a mount. Otherwise the old instance is destroyed
	// first, so only one weapon hangs from mount.
	if(string.IsNullOrEmpty(currentWeapon) || !mount) return;
	
	WeaponOff ();
	var weaponObject=Resources.Load("Weapons/"+currentWeapon) as GameObject;
	
	weapon = Instantiate (weaponObject, mount.transform.position, mount.transform.rotation) as GameObject;
	
	weapon.transform.parent = mount;
	if(hero)WeaponPreview ();

}
public virtual  void  WeaponLook (GameObject enemy ){
	// aiming
	if(string.IsNullOrEmpty(currentWeapon) || !mount) return; // no weapon
	
	// Only direct children named "nozzle" turn, aimed at a point 0.75 above the enemy's pivot.
	foreach (Transform child in weapon.transform)
	{
		if(child.gameObject.name=="nozzle") child.gameObject.transform.LookAt(new Vector3(enemy.transform.position.x, enemy.transform.position.y + 0.75F, enemy.transform.position.z));
	}
	
}
public virtual  void  WeaponPreview ()
{
	// Weapon preview
	GUIScript.weaponPreview=Resources.Load("Weapons/img/"+currentWeapon) as Texture2D;
}
public virtual  void  WeaponOff ()
{
	if(weapon) Destroy (weapon);
}
public virtual void  ArmorOn ()
{
	if(string.IsNullOrEmpty(currentArmor)) return;
	ArmorOff ();
	var armorObject=Resources.Load("Armor/"+currentArmor) as GameObject;
	armor = Instantiate (armorObject, mountArmor.transform.position, mountArmor.transform.rotation) as GameObject;	
	armor.transform.parent = mountArmor;
	
	
}
public virtual  void  ArmorOff (){
	if(armor) Destroy (armor);
}

public virtual  void  ArmorROn (){
	if(string.IsNullOrEmpty(currentArmorR)) return;
	// Unlike ArmorOn and ArmorLOn, a missing prefab ends the call after the old piece has been
	// removed, leaving the slot empty; HelmetOn does the same.
	ArmorROff ();
	var armorObject=Resources.Load("Armor/"+currentArmorR) as GameObject;
	if (!armorObject) return ;
	armorR = Instantiate (armorObject, mountArmorR.transform.position, mountArmorR.transform.rotation) as GameObject;
	
	armorR.transform.parent = mountArmorR;
	
	
}
public virtual  void  ArmorROff (){
	if(armorR) Destroy (armorR);
}
public virtual  void  ArmorLOff (){
	if(armorL) Destroy (armorL);
}
public virtual  void  ArmorLOn (){
	if(string.IsNullOrEmpty(currentArmorL)) return;
	ArmorLOff ();
	var armorObject=Resources.Load("Armor/"+currentArmorL) as GameObject;
	
	armorL = Instantiate (armorObject, mountArmorL.transform.position, mountArmorL.transform.rotation) as GameObject;
	
	armorL.transform.parent = mountArmorL;

	
}

public virtual  void  HelmetOn ()
{
	if(string.IsNullOrEmpty(currentHelmet)) return;
	HelmetOff ();
	var helmetObject=Resources.Load("Helmets/"+currentHelmet) as GameObject;
	if (!helmetObject) return ;
	helmet = Instantiate (helmetObject, mountHelmet.transform.position, mountHelmet.transform.rotation) as GameObject;
	
	helmet.transform.parent = mountHelmet;
	
	
}
public virtual  void  HelmetOff (){
	if(helmet) Destroy (helmet);
}

public virtual  void  Explosion ()
{
  // Resistance explosion prefab
	  		var explosionObject=Resources.Load("Weapons/explosion") as GameObject;
	  Instantiate (explosionObject, transform.position, transform.rotation);
}
public virtual  void  Smoke ()
{
// Resistance smoke sparks prefab
	  		var smokeObject=Resources.Load("Weapons/smokeSaw") as GameObject;
		  // The smoke follows the weapon and sits 0.3 forward of its pivot in local space, so a
		  // weapon must already be spawned by WeaponOn.
		  var smoke = Instantiate (smokeObject, weapon.transform.position, weapon.transform.rotation) as GameObject;
		  smoke.transform.parent = weapon.transform;smoke.transform.localPosition= new Vector3 (0, 0, 0.3f);
}

public virtual void TrapSmoke ()
{
  // Resistance smoke sparks prefab
	  		var smokeObject=Resources.Load("Weapons/smokeSaw") as GameObject;
		  var smoke = Instantiate (smokeObject, transform.position, transform.rotation) as GameObject;
		  smoke.transform.parent = transform;smoke.transform.localPosition= new Vector3 (0, 0, 0.3f);
}

public virtual  void  SmokeShot ()
{
// Cubic & Tesla shotgun clouds
	  		var smokeObject=Resources.Load("Weapons/smoke_"+WeaponStat.getWeaponClip(currentWeapon)[2] ) as GameObject;
		  var smoke = Instantiate (smokeObject, transform.position, transform.rotation) as GameObject;
		 smoke.transform.Translate(new Vector3(0,1,0.6f));
}


public virtual  void  Flame (){
	// Resistance flamethrower sound and flame
var script = GetComponentInChildren(typeof(Extinguish)) as Extinguish;
 // Fire runs as a coroutine on the first Extinguish found on this object or its children.
 StartCoroutine(script.Fire());
}

public virtual  void  BloodSplat ()
{
	// blood on Corpse
	if(transform==null)return;
	  		var bloodSplatObject=Resources.Load("BloodSplat") as GameObject;
		  // Blood and brain prefabs spawn at the helmet mount, not at the object's pivot.
		  Instantiate (bloodSplatObject, mountHelmet.transform.position, mountHelmet.transform.rotation);
}

public virtual  void  BrainSplat ()
{
  // brain on Corpse
  var brainObject=Resources.Load("Brain") as GameObject;
  Instantiate (brainObject, mountHelmet.transform.position, mountHelmet.transform.rotation);
}
}
