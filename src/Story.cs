/*
 * A static table maps a location number to a two-element string array holding a place name and an
 * objective text. Awake fills entries 0 to 6, and getLoc reads them.
 */
using UnityEngine;

[System.Serializable]
public class Story : MonoBehaviour
{
    [System.NonSerialized]
    public static System.Collections.Generic.Dictionary<int, string[]> loc = new System.Collections.Generic.Dictionary<int, string[]>();
    public virtual void Awake()
    {
        // The indexer overwrites existing keys, so running Awake again on the shared static
        // dictionary replaces entries instead of failing on duplicates as Add would.
        loc[0] = new string[] { string.Empty, string.Empty };
        loc[1] = new string[] { "Oasis", "Get ammunition.\nFind the underground facility.\n(tip: inspect boxes, cars and bodies)" };
        loc[2] = new string[] { "Acid Swamps", "Find Sorkiy Vault." };
        loc[3] = new string[] { "Sorkiy Vault", "Find Katana Masatoshi" };
        loc[4] = new string[] { "Acid Swamps", "get ready for the trip" };
        loc[5] = new string[] { "intro", "..." };
        loc[6] = new string[] { "The City", "Dead City" };
    }
    /// <summary>
    /// Returns the stored array itself, so callers share it. A number with no entry makes the
    /// Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static string[] getLoc(int locnum) { return loc[locnum]; }
}
