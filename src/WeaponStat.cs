/// <summary>
/// Holds two static tables keyed by weapon strings: weapons maps a key to an int array and
/// weaponClips maps it to a string array whose first element is a display name. Awake fills both by
/// indexer assignment, and getWeapon and getWeaponClip return the stored arrays. The key sets
/// differ, so a key valid for one getter can throw in the other.
/// </summary>
[System.Serializable]
public class WeaponStat : UnityEngine.MonoBehaviour  {
	/// <summary>
	/// Array length tells the entries apart: four values for the keys from fist to lBeaver, six for
	/// keys whose clip entry has a fourth string.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, int[]> weapons = new System.Collections.Generic.Dictionary<string, int[]>();
	
	/// <summary>
	/// Entries have three strings, or four when the fourth names an ItemStat key; callers need to
	/// check Length before reading index 3.
	/// </summary>
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, string[]> weaponClips = new System.Collections.Generic.Dictionary<string, string[]>();
	
	/// <summary>
	/// Until an instance's Awake runs, both tables are empty and every lookup throws.
	/// </summary>
	public virtual void Awake () {
		weapons["fist"] = new int[] {8, 4, 1, 3};
		weapons["cas"] = new int[] {8, 4, 2, 5};
		weapons["cas_forged"] = new int[] {8, 4, 3, 5};
		weapons["cas3"] = new int[] {8, 4, 3, 7};
		weapons["mezo"] = new int[] {9, 4, 3, 5};
		weapons["mezoL"] = new int[] {9, 4, 3, 9};
		weapons["hammerSmall"] = new int[] {9, 5, 4, 7};
		weapons["machete"] = new int[] {9, 5, 5, 9};
		weapons["kukri"] = new int[] {9, 4, 6, 8};
		weapons["bat"] = new int[] {11, 5, 5, 8};
		weapons["hoe"] = new int[] {11, 6, 4, 9};
		weapons["axe"] = new int[] {10, 6, 12, 17};
		weapons["axeButcher"] = new int[] {12, 6, 17, 22};
		weapons["axeButcher0"] = new int[] {12, 5, 17, 22};
		weapons["aXL"] = new int[] {12, 5, 17, 22};
		weapons["masatoshi"] = new int[] {14, 5, 15, 20};
		weapons["wheel_club"] = new int[] {14, 8, 15, 30};
		weapons["hammer"] = new int[] {14, 7, 20, 25};
		weapons["littleBeaver"] = new int[] {12, 10, 20, 30};
		weapons["lBeaver"] = new int[] {12, 10, 25, 40};
		// The six-value entries start here; each pairs with a weaponClips entry whose fourth
		// string is an ItemStat key, e.g. pPistol with ball.
		weapons["pistolCall"] = new int[] {28, 6, 10, 16, 4, 5};
		weapons["pPistol"] = new int[] {42, 6, 7, 13, 12, 5};
		weapons["flame1"] = new int[] {19, 8, 5, 30, 3, 9};
		weapons["droboGun"] = new int[] {36, 8, 10, 18, 4, 6};
		weapons["gecko"] = new int[] {48, 8, 6, 9, 6, 7};
		weapons["colaColada"] = new int[] {77, 12, 10, 14, 5, 8};
		weapons["moran"] = new int[] {48, 8, 6, 9, 12, 8};
		weapons["crossbow"] = new int[] {53, 7, 8, 13, 1, 4};
		weapons["octopus"] = new int[] {53, 8, 8, 13, 8, 12};
		// The second string begins with an underscore and is shared by groups of keys, such as
		// _apunch for fist through mezoL and _abat for bat through lBeaver.
		weaponClips["fist"] = new string[] {"Fist", "_apunch", "blow"};
		weaponClips["cas"] = new string[] {"Tube Knuckles", "_apunch", "blow"};
		weaponClips["cas_forged"] = new string[] {"Forged Knuckles", "_apunch", "blow"};
		weaponClips["cas3"] = new string[] {"Three Feathers", "_apunch", "blow"};
		// ortodont has a clip entry only; neither weapons nor ItemStat.items has this key, so
		// getWeapon and ItemStat lookups throw for it.
		weaponClips["ortodont"] = new string[] {"Orthodont", "_apunch", "blow"};
		weaponClips["mezo"] = new string[] {"mezo", "_apunch", "cut"};
		weaponClips["mezoL"] = new string[] {"mezoL", "_apunch", "cut"};
		weaponClips["hammerSmall"] = new string[] {"Miss Krivorozhie", "_ahand", "blow"};
		weaponClips["machete"] = new string[] {"Machete", "_ahand", "cut"};
		weaponClips["kukri"] = new string[] {"Kukri", "_ahand", "cut"};
		weaponClips["bat"] = new string[] {"Bat", "_abat", "blow"};
		weaponClips["hoe"] = new string[] {"Hoe", "_abat", "blow"};
		weaponClips["axe"] = new string[] {"Axe", "_abat", "cut"};
		weaponClips["axeButcher"] = new string[] {"Bloody Mary", "_abat", "cut"};
		weaponClips["axeButcher0"] = new string[] {"Fresh Meat0", "_abat1", "cut"};
		weaponClips["aXL"] = new string[] {"Grim Brother", "_abat1", "cut"};
		weaponClips["masatoshi"] = new string[] {"Katana Masatoshi", "_abat", "cut"};
		weaponClips["wheel_club"] = new string[] {"Wheel club", "_abat", "blow"};
		weaponClips["hammer"] = new string[] {"Big Hammer", "_abat", "blow"};
		weaponClips["littleBeaver"] = new string[] {"Electric Saw", "_abat", "saw"};
		weaponClips["lBeaver"] = new string[] {"Little Beaver", "_abat", "saw"};
		weaponClips["pistolCall"] = new string[] {"Call of Wasteland", "_apistol", "pistol", "12"};
		weaponClips["pPistol"] = new string[] {"RP-12", "_apistol", "pistol", "ball"};
		weaponClips["flame1"] = new string[] {"Drobo Gun", "_arifle", "flame", "gas"};
		weaponClips["droboGun"] = new string[] {"Drobo Gun", "_arifle", "rifle", "12"};
		weaponClips["gecko"] = new string[] {"Gecko", "_arifle", "rifle", "9mm"};
		weaponClips["colaColada"] = new string[] {"Cola Colada", "_arifle", "rifle", "9mm"};
		weaponClips["moran"] = new string[] {"Moran", "_arifle", "rifle", "9mm"};
		weaponClips["crossbow"] = new string[] {"Crossbow", "_arifle", "bow", "bolt"};
		weaponClips["octopus"] = new string[] {"OCTOPUS", "_arifle", "bow", "bolt"};
		// Mine keys carry a bare underscore as the second string and have no weapons entry; their
		// numbers live in TrapStat.traps.
		weaponClips["mineBulldog"] = new string[] {"Bulldog", "_", "trap"};
		weaponClips["mineHedgehog"] = new string[] {"Hedgehog", "_", "fart"};
		weaponClips["mineBolt"] = new string[] {"Armadillo", "_", "explosio"};
		weaponClips["mineTrapWire"] = new string[] {"Spider", "_", "explosio"};
		weaponClips["mineBD"] = new string[] {"Bad Dancer", "_", "explosio"};
	}
	
	/// <summary>
	/// An unknown or null key throws, and the returned array is the shared stored instance, not a
	/// copy.
	/// </summary>
	public static int[] getWeapon (string weapon) {
		return weapons[weapon];
	}
	
	public static string[] getWeaponClip (string weapon) {
		return weaponClips[weapon];
	}
}
