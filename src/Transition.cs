/*
 * Moves the game to another level. When a Hero exists and an item is required, Pass checks that
 * some inventory entry's text before its first comma matches that item. If none does, it sets an
 * error message and stops. Otherwise it saves through the Saver on this object, starts the fade on
 * the Fade component and stores the destination in Settings.toLoad.
 */
using UnityEngine;

[System.Serializable]
public class Transition : MonoBehaviour
{
    public virtual void Start() { }
    public virtual void Pass(string destination, string requiredItem)
    {
        GameObject hero = GameObject.Find("Hero");
        // Without a Hero nothing is checked or saved, but the fade and destination are still set.
        if (hero)
        {
            Equip equipScript = hero.GetComponent("Equip") as Equip;
            if (!string.IsNullOrEmpty(requiredItem))
            {
                bool contains = false;
                for (int i = 0; i < equipScript.invi.length; ++i)
                {
                    string item = equipScript.invi[i] as string;
                    // Entries hold the item name before the first comma. Example: "key, 1" splits
                    // into "key" and " 1", and only "key" is compared.
                    string[] s = item.Split(',');
                    if (requiredItem == s[0])
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                {
                    Settings.errorMessage = "You need to have the following item to continue:\n\n" + ItemStat.getName(requiredItem);
                    Settings.displayError = true;
                    return;
                }
            }
            Saver saver = GetComponent("Saver") as Saver;
            saver.Save();
        }
        Fade f = GetComponent("Fade") as Fade;
        f.SetIn();
        // No level is loaded here; toLoad only records where to go.
        Settings.toLoad = destination;
    }
    public virtual void NewGame()
    {
        // Pass saves a hero that is present, so it runs first and the keys are cleared after it;
        // the next level starts with default state.
        Pass("intro", null);
        PlayerPrefs.DeleteKey("Inventory");
        PlayerPrefs.DeleteKey("currentWeapon");
        PlayerPrefs.DeleteKey("currentArmor");
        PlayerPrefs.DeleteKey("currentArmorL");
        PlayerPrefs.DeleteKey("currentArmorR");
        PlayerPrefs.DeleteKey("currentHelmet");
        PlayerPrefs.DeleteKey("Location");
        PlayerPrefs.DeleteKey("HP");
    }
    public virtual void Update() { }
}
