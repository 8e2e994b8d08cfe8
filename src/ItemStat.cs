/// <summary>
/// Builds two static lookup tables keyed by the same item strings: items maps each key to a two-int
/// array and itemsName maps it to a display string. Awake fills both with indexer assignment, so a
/// second instance or a reload rewrites the same entries instead of throwing on duplicates. getItem
/// and getName read them, and the tables are shared with every caller.
/// </summary>
[System.Serializable]
public class ItemStat : UnityEngine.MonoBehaviour  {
	/// <summary>
	/// The first value falls in bands that line up with the other stat tables: every ArmorStat key
	/// has 10 to 13, every WeaponStat.weapons key 20 to 28, and every TrapStat key 41.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, int[]> items = new System.Collections.Generic.Dictionary<string, int[]>();
	
	/// <summary>
	/// Holds the same 63 keys as items, so any key getItem accepts is accepted by getName; several
	/// keys share one display name, so a name cannot be mapped back to a single key.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, string> itemsName = new System.Collections.Generic.Dictionary<string, string>();
	
	/// <summary>
	/// Must run before any getItem or getName call; until an ItemStat instance has woken, both
	/// tables are empty.
	/// </summary>
	public virtual void Awake () {
		// These five keys are exactly the strings that WeaponStat.weaponClips lists as the fourth
		// element of its four-string entries.
		items["9mm"] = new int[] {1, 0};
		items["12"] = new int[] {2, 0};
		items["bolt"] = new int[] {3, 0};
		items["ball"] = new int[] {4, 0};
		items["gas"] = new int[] {5, 2};
		// Armor keys; the first value here is 10, 11, 12 or 13, and this key set matches ArmorStat
		// exactly.
		items["hoodie"] = new int[] {10, 2};
		items["forteron"] = new int[] {10, 90};
		items["tyron"] = new int[] {10, 160};
		items["argon"] = new int[] {10, 80};
		items["forteronL"] = new int[] {11, 10};
		items["forteronR"] = new int[] {12, 10};
		items["scapuR"] = new int[] {12, 6};
		items["XL"] = new int[] {13, 16};
		items["fashist"] = new int[] {13, 13};
		items["Bob"] = new int[] {13, 11};
		items["Bob1"] = new int[] {13, 15};
		items["moto"] = new int[] {13, 10};
		items["hoodieO"] = new int[] {13, 1};
		items["hoodieO2"] = new int[] {13, 1};
		items["cowboy"] = new int[] {13, 1};
		items["cap1"] = new int[] {13, 1};
		items["cap2"] = new int[] {13, 1};
		items["cap3"] = new int[] {13, 1};
		items["hockey"] = new int[] {13, 10};
		items["hockeyBlue"] = new int[] {13, 7};
		items["gas1"] = new int[] {13, 3};
		items["gas2"] = new int[] {13, 3};
		// Keys with a first value of 20 to 22, each with a four-value WeaponStat.weapons entry.
		items["fist"] = new int[] {20, 0};
		items["cas"] = new int[] {20, 1};
		items["cas_forged"] = new int[] {20, 3};
		items["cas3"] = new int[] {20, 2};
		items["mezo"] = new int[] {20, 2};
		items["mezoL"] = new int[] {20, 2};
		items["hammerSmall"] = new int[] {21, 15};
		items["machete"] = new int[] {21, 7};
		items["kukri"] = new int[] {21, 6};
		items["bat"] = new int[] {22, 10};
		items["hoe"] = new int[] {22, 30};
		items["axe"] = new int[] {22, 40};
		items["axeButcher"] = new int[] {22, 60};
		items["axeButcher0"] = new int[] {22, 60};
		items["aXL"] = new int[] {22, 60};
		items["masatoshi"] = new int[] {22, 40};
		items["wheel_club"] = new int[] {22, 160};
		items["hammer"] = new int[] {22, 120};
		items["littleBeaver"] = new int[] {22, 70};
		items["lBeaver"] = new int[] {22, 80};
		// From here to flame1 come keys with a first value of 23, 24 or 28; all but deathBreath
		// have a six-value WeaponStat.weapons entry.
		items["pistolCall"] = new int[] {23, 15};
		items["pPistol"] = new int[] {23, 15};
		items["droboGun"] = new int[] {24, 36};
		items["gecko"] = new int[] {24, 30};
		items["deathBreath"] = new int[] {24, 38};
		items["colaColada"] = new int[] {24, 42};
		items["moran"] = new int[] {24, 40};
		items["crossbow"] = new int[] {24, 25};
		items["octopus"] = new int[] {24, 55};
		items["flame1"] = new int[] {28, 60};
		items["stimpack"] = new int[] {31, 2};
		// Mine keys, each also present in TrapStat.traps and in WeaponStat.weaponClips.
		items["mineBolt"] = new int[] {41, 30};
		items["mineBD"] = new int[] {41, 20};
		items["mineTrapWire"] = new int[] {41, 38};
		items["mineBulldog"] = new int[] {41, 26};
		items["mineHedgehog"] = new int[] {41, 17};
		itemsName["9mm"] = "9mm";
		itemsName["12"] = "12 caliber";
		itemsName["bolt"] = "Bolt";
		itemsName["ball"] = "Ball";
		itemsName["gas"] = "Gas Cylinder";
		itemsName["hoodie"] = "Ragged Hood";
		itemsName["forteron"] = "Forteron";
		itemsName["tyron"] = "Tyron";
		itemsName["argon"] = "Argon-18";
		itemsName["forteronL"] = "Forteron LS";
		itemsName["forteronR"] = "Forteron RS";
		itemsName["scapuR"] = ".............";
		itemsName["XL"] = "...";
		itemsName["fashist"] = "4th Reich";
		itemsName["Bob"] = "Bob Basset";
		itemsName["Bob1"] = "Ulan";
		itemsName["moto"] = "Moto Race 1982";
		itemsName["hoodieO"] = "...";
		itemsName["hoodieO2"] = "...";
		itemsName["cowboy"] = "Cowboy";
		itemsName["cap1"] = "Cap";
		itemsName["cap2"] = "Cap";
		itemsName["cap3"] = "Blatar";
		itemsName["hockey"] = "USSR Hockey Team";
		itemsName["hockeyBlue"] = "USA Hockey Team";
		itemsName["gas1"] = "GasMyas";
		itemsName["gas2"] = "Argon-2";
		itemsName["fist"] = "Unarmed";
		itemsName["cas"] = "Self-made Knuckles";
		itemsName["cas_forged"] = "Forged Knuckles";
		itemsName["cas3"] = "3 Feathers";
		itemsName["mezo"] = "mezo";
		itemsName["mezoL"] = "mezoL";
		itemsName["hammerSmall"] = "Soviet Argument";
		itemsName["machete"] = "Curacao";
		itemsName["kukri"] = "Kukri";
		itemsName["bat"] = "The Bat";
		itemsName["hoe"] = "Iron Hoe";
		itemsName["axe"] = "Susanin";
		itemsName["axeButcher"] = "Fresh Meat";
		itemsName["axeButcher0"] = "Fresh Meat";
		itemsName["aXL"] = "Fresh Meat";
		itemsName["masatoshi"] = "Katana Masatoshi";
		itemsName["wheel_club"] = "Donbass";
		itemsName["hammer"] = "Big Brother";
		itemsName["littleBeaver"] = "Electro Saw";
		itemsName["lBeaver"] = "Little Beaver";
		itemsName["pistolCall"] = "Call of Wasteland";
		itemsName["pPistol"] = "RP-12";
		itemsName["flame1"] = "Fire Strike";
		itemsName["droboGun"] = "DroboGun";
		itemsName["gecko"] = "Geck Tor";
		itemsName["deathBreath"] = "Death Breath";
		itemsName["colaColada"] = "Cola Colada";
		itemsName["moran"] = "Moran";
		itemsName["crossbow"] = "Self-made Crossbow";
		itemsName["octopus"] = "Octopus";
		itemsName["stimpack"] = "Zhila";
		itemsName["mineBolt"] = "Armadillo";
		itemsName["mineBD"] = "BD-15";
		itemsName["mineTrapWire"] = "Spider Mine";
		itemsName["mineBulldog"] = "Bulldog";
		itemsName["mineHedgehog"] = "Hedgehog";
	}
	
	/// <summary>
	/// Returns the stored array itself, so writing into it changes the entry for every later
	/// caller; an unknown key throws KeyNotFoundException.
	/// </summary>
	public static int[] getItem (string item) {
		return items[item];
	}
	
	/// <summary>
	/// Same lookup rules as getItem, applied to itemsName.
	/// </summary>
	public static string getName (string item) {
		return itemsName[item];
	}
}
