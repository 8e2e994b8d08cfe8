/// <summary>
/// Holds a shared static table from armor key to a one-element int array, filled by Awake and read
/// through getArmor. Every key here also appears in ItemStat.items with a first value of 10 to 13,
/// and the two key sets match exactly, so they are kept in step.
/// </summary>
[System.Serializable]
public class ArmorStat : UnityEngine.MonoBehaviour  {
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, int[]> armors = new System.Collections.Generic.Dictionary<string, int[]>();
	
	public virtual void Awake () {
		armors["hoodie"] = new int[] {1};
		armors["forteron"] = new int[] {30};
		armors["tyron"] = new int[] {40};
		armors["argon"] = new int[] {50};
		armors["forteronR"] = new int[] {4};
		armors["forteronL"] = new int[] {4};
		armors["scapuR"] = new int[] {2};
		armors["XL"] = new int[] {12};
		armors["fashist"] = new int[] {10};
		armors["Bob"] = new int[] {8};
		armors["Bob1"] = new int[] {9};
		armors["moto"] = new int[] {7};
		armors["hoodieO"] = new int[] {1};
		armors["hoodieO2"] = new int[] {1};
		armors["cowboy"] = new int[] {1};
		armors["cap1"] = new int[] {1};
		armors["cap2"] = new int[] {1};
		armors["cap3"] = new int[] {1};
		armors["hockey"] = new int[] {5};
		armors["hockeyBlue"] = new int[] {5};
		armors["gas1"] = new int[] {2};
		armors["gas2"] = new int[] {4};
	}
	
	/// <summary>
	/// Uses the dictionary indexer, so an unknown or null key throws, and any lookup before an
	/// ArmorStat instance has run Awake finds an empty table.
	/// </summary>
	public static int[] getArmor (string armor) {
		return armors[armor];
	}
}
