/*
 * Writes the Hero's state to PlayerPrefs: HP, the inventory joined into one string, the holder
 * value and the names of the equipped weapon, armor pieces and helmet.
 */
using UnityEngine;

[System.Serializable]
public class Saver : MonoBehaviour
{
    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void Save()
    {
        GameObject hero = GameObject.Find("Hero");
        Equip equipScript = hero.GetComponent("Equip") as Equip;
        Hero heroScript = hero.GetComponent("Hero") as Hero;
        PlayerPrefs.SetInt("HP", heroScript.HP);
        string str = string.Empty;
        {
            // Entries are joined with * between them and none after the last. Example: items A and
            // B give "A*B", and an empty inventory saves an empty string.
            for (int i = 0; i < equipScript.invi.Count; ++i)
            {
                if (i != equipScript.invi.Count - 1)
                {
                    str += equipScript.invi[i].ToString() + "*";
                }
                else
                {
                    str += equipScript.invi[i].ToString();
                }
            }
        }
        PlayerPrefs.SetString("Inventory", str);
        PlayerPrefs.SetInt("holder", equipScript.holder);
        PlayerPrefs.SetString("currentWeapon", equipScript.currentWeapon);
        PlayerPrefs.SetString("currentArmor", equipScript.currentArmor);
        PlayerPrefs.SetString("currentArmorR", equipScript.currentArmorR);
        PlayerPrefs.SetString("currentArmorL", equipScript.currentArmorL);
        PlayerPrefs.SetString("currentHelmet", equipScript.currentHelmet);
    }
}
