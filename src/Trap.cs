/*
 * Makes this object a trap that scans creatures every lookTrapDelay frames until it fires. It
 * fires on the first creature of a nonzero clan found within range. Its ranges and sound come from
 * TrapStat and WeaponStat, looked up by the object's name. An exploding trap damages every
 * creature within blast range, Hero included, and calls Explosion on its Equip. Otherwise only the
 * triggering enemy is damaged. Traps whose clip is not "trap" remove themselves after firing.
 */
using UnityEngine;

[System.Serializable]
public class Trap : MonoBehaviour
{
    public System.Collections.Generic.List<GameObject> creatures;
    public System.Collections.Generic.List<GameObject> enemies;
    private int lookDelay;
    private Equip equipScript;
    private GameObject battleObj;
    private Battle battleScript;
    private bool activated;
    public virtual void Start()
    {
        battleObj = GameObject.Find("BATTLE");
        battleScript = battleObj.GetComponent("Battle") as Battle;
        equipScript = gameObject.GetComponent("Equip") as Equip;
        // The first inventory slot of this object's Equip is set to its own name with a count of
        // 1, in the same "name, count" form that Transition splits by comma.
        equipScript.invi[0] = gameObject.name + ", 1";
        FindCreatures();
    }
    public virtual void FindCreatures()
    {
        creatures.Clear();
        enemies.Clear();
        // Both lists are rebuilt from the scene's Creature tag on every scan, so creatures that
        // appear or are destroyed are picked up.
        creatures = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("Creature"));
        foreach (GameObject g in creatures)
        {
            Clan c = g.GetComponent("Clan") as Clan;
            // Clan 0 is left out of enemies; a creature of any other clan can set the trap off.
            if (c.clan != 0)
            {
                enemies.Add(g);
            }
        }
    }
    public virtual void Update()
    {
        if (!activated)
        {
            LookForEnemy();
        }
    }
    public virtual void LookForEnemy()
    {
        // lookDelay counts calls. With the default of 25, a scan runs on every 25th frame.
        lookDelay++;
        if (lookDelay < Settings.lookTrapDelay)
        {
            return;
        }
        lookDelay = 0;
        FindCreatures();
        foreach (GameObject g in enemies)
        {
            // The trigger range is the first TrapStat value divided by 10, while the blast range
            // uses the second value as is. Example: values 20 and 3 trigger under 2 units and hit
            // creatures under 3 units away.
            if (Vector3.Distance(transform.position, g.transform.position) < TrapStat.getTrap(gameObject.name)[0] / 10.0f)
            {
                string clip = WeaponStat.getWeaponClip(gameObject.name)[2];
                battleScript.Sound(clip, 1);
                if (clip == "explosio")
                {
                    foreach (GameObject hit in creatures)
                    {
                        if (Vector3.Distance(transform.position, hit.transform.position) < TrapStat.getTrap(gameObject.name)[1])
                        {
                            if (hit.name == "Hero")
                            {
                                Hero hs = hit.GetComponent("Hero") as Hero;
                                if (hs)
                                {
                                    hs.Damage(Combat.getDamage(gameObject, hit, gameObject.name), gameObject, gameObject.name);
                                }
                            }
                            else
                            {
                                AI ai = hit.GetComponent("AI") as AI;
                                if (ai)
                                {
                                    ai.Damage(Combat.getDamage(gameObject, hit, gameObject.name), gameObject, gameObject.name);
                                }
                            }
                        }
                    }
                    equipScript.Explosion();
                }
                else
                {
                    AI ai = g.GetComponent("AI") as AI;
                    if (ai)
                    {
                        ai.Damage(Combat.getDamage(gameObject, g, gameObject.name), gameObject, gameObject.name);
                    }
                }
                // A clip of exactly "trap" leaves the object in place. activated still stops all
                // later scans, so in every case the trap fires once.
                if (clip != "trap")
                {
                    Destroy(gameObject.GetComponent("Trap"));
                    Destroy(gameObject, 0.4f);
                }
                activated = true;
                // Only the first enemy found in range sets off the trap.
                break;
            }
        }
    }
}
