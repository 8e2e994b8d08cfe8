/// <summary>
/// Holds a static table from the five mine keys to three-int arrays, filled by Awake; getTrap
/// returns the stored array and throws for any other key, or for any key before Awake.
/// </summary>
[System.Serializable]
public class TrapStat : UnityEngine.MonoBehaviour  {
	[System.NonSerialized]
	public static System.Collections.Generic.Dictionary<string, int[]> traps = new System.Collections.Generic.Dictionary<string, int[]>();
	
	public virtual void Awake () {
		traps["mineBulldog"] = new int[] {5, 0, 15};
		traps["mineHedgehog"] = new int[] {5, 0, 30};
		traps["mineBolt"] = new int[] {9, 6, 90};
		traps["mineTrapWire"] = new int[] {20, 6, 90};
		traps["mineBD"] = new int[] {9, 3, 60};
	}
	
	public static int[] getTrap (string trap) {
		return traps[trap];
	}
}
