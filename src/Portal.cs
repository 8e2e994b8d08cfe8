/*
 * While opened, a trigger that passes its destination and required item to the Transition
 * component on the object named HGUI whenever the object named Hero enters.
 */
using UnityEngine;

[System.Serializable]
public class Portal : MonoBehaviour
{
    public bool opened;
    public string destination;
    public string requiredItem;
    public Portal() { opened = true; }
    public virtual void Start() { }
    public virtual void OnTriggerEnter(Collider hit)
    {
        if (!opened)
        {
            return;
        }
        GameObject g = hit.gameObject;
        // Only an object named exactly Hero causes a pass; other colliders are ignored.
        if (g.name == "Hero")
        {
            GameObject hgui = GameObject.Find("HGUI");
            Transition t = hgui.GetComponent("Transition") as Transition;
            t.Pass(destination, requiredItem);
        }
    }
    public virtual void OnTriggerExit(Collider hit) { }
}
