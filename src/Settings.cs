using UnityEngine;

[System.Serializable]
public class Settings : MonoBehaviour
{
    [System.NonSerialized]
    public static bool FalloutMode;
    [System.NonSerialized]
    public static float bloodLevel = 0.75f;
    [System.NonSerialized]
    public static bool grass = true;
    [System.NonSerialized]
    public static bool realisticWater = true;
    /// <summary>
    /// Distance to start/stop animation.
    /// </summary>
    [System.NonSerialized]
    public static float animationDistance = 35.0f;
    /// <summary>
    /// Distance to steal item.
    /// </summary>
    [System.NonSerialized]
    public static float stealDistance = 2.4f;
    /// <summary>
    /// Action Points for steal.
    /// </summary>
    [System.NonSerialized]
    public static int steal_AP = 11;
    /// <summary>
    /// Frames between an AI's looks for enemies nearby.
    /// </summary>
    [System.NonSerialized]
    public static float lookDelay = 75.0f;
    /// <summary>
    /// Delay between traps are check on enemy in a range.
    /// </summary>
    [System.NonSerialized]
    public static float lookTrapDelay = 25.0f;
    /// <summary>
    /// Speed of a Round.
    /// </summary>
    [System.NonSerialized]
    public static float combatSpeed = 1.0f;
    /// <summary>
    /// The display flags below are global and shared by every scene, since they are static.
    /// </summary>
    [System.NonSerialized]
    public static bool displayGUI = true;
    [System.NonSerialized]
    public static bool displayMiniMap;
    [System.NonSerialized]
    public static bool displaySettings;
    [System.NonSerialized]
    public static bool displayLoot;
    [System.NonSerialized]
    public static bool displayError;
    [System.NonSerialized]
    public static bool displayHelp;
    [System.NonSerialized]
    public static bool displayLoading;
    [System.NonSerialized]
    public static bool displayInv;
    [System.NonSerialized]
    public static string errorMessage = string.Empty;
    [System.NonSerialized]
    public static int MiniMapSize = 50;
    /// <summary>
    /// Mouse clicks.
    /// </summary>
    [System.NonSerialized]
    public static bool allowClick = true;
    [System.NonSerialized]
    public static string itemHint;
    [System.NonSerialized]
    public static string toLoad;
}
