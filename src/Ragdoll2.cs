/*
 * Switches a character between a frozen state and a physics ragdoll. Start collects every
 * Rigidbody in the children into c and calls Off, which makes them kinematic and disables their
 * colliders. On is called with the attacker. It re-enables physics, pushes the head and spine
 * limbs away from the attacker and records the current frame. Update waits 150 frames after that
 * and starts Blood. Blood places blood projectors, reloads the level if this is the Hero, and
 * after 60 more seconds freezes the ragdoll and strips its physics components.
 */
using System.Collections;

using UnityEngine;

[System.Serializable]
public class Ragdoll2 : MonoBehaviour
{
    public Component[] c;
    public int timer;
    public bool brainMode;
    public GameObject brain_obj;
    public GameObject brain;
    public bool burnt;
    public virtual void Start()
    {
        brain_obj = Resources.Load("Brain3D") as GameObject;
        // c is filled only here. Limbs destroyed later stay in the array as destroyed references,
        // which is why each loop tests them before use.
        c = GetComponentsInChildren(typeof(Rigidbody));
        Off();
    }
    public virtual void Off()
    {
        foreach (Component limb in c)
        {
            if (limb)
            {
                // The limb named wall_detector keeps its physics settings in both Off and On.
                if (limb.gameObject.name != "wall_detector")
                {
                    limb.rigidbody.isKinematic = true;
                    limb.rigidbody.detectCollisions = false;
                    CapsuleCollider capsule = limb.gameObject.GetComponent("CapsuleCollider") as CapsuleCollider;
                    if (capsule)
                    {
                        capsule.enabled = false;
                    }
                    SphereCollider sphere = limb.gameObject.GetComponent("SphereCollider") as SphereCollider;
                    if (sphere)
                    {
                        sphere.enabled = false;
                    }
                    BoxCollider box = limb.gameObject.GetComponent("BoxCollider") as BoxCollider;
                    if (box)
                    {
                        box.enabled = false;
                    }
                }
                // Any limb more than 10 units above or below world y = 0 is destroyed,
                // wall_detector included.
                if (Mathf.Abs(limb.gameObject.transform.position.y) > 10)
                {
                    Destroy(limb.gameObject);
                }
            }
        }
    }
    public virtual void Clean()
    {
        foreach (Component limb in c)
        {
            // Destroyed limbs are skipped; the remaining ones are still stripped.
            if (!limb)
            {
                continue;
            }
            Destroy(limb.gameObject.GetComponent("CharacterJoint"));
            Destroy(limb.gameObject.GetComponent("Rigidbody"));
            Destroy(limb.gameObject.GetComponent("CapsuleCollider"));
            Destroy(limb.gameObject.GetComponent("SphereCollider"));
            if (limb.gameObject.name != "wall_detector")
            {
                // wall_detector keeps its BoxCollider, while its joint, rigidbody and other
                // colliders are still removed.
                Destroy(limb.gameObject.GetComponent("BoxCollider"));
            }
        }
    }
    public virtual void On(GameObject attacker)
    {
        // When the attacker is this same object, the death is marked burnt. That weakens the push
        // and later skips the blood projectors.
        if (attacker.GetInstanceID() == gameObject.GetInstanceID())
        {
            burnt = true;
        }
        // Each trigger collider within 1.6 units, except those tagged Door, is duplicated in place
        // with its collider made solid and its renderer hidden. Each copy is destroyed after 75
        // seconds.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 1.6f);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].isTrigger && colliders[i].tag != "Door")
            {
                GameObject h = colliders[i].gameObject;
                GameObject g = (GameObject)Instantiate(h, h.transform.position, h.transform.rotation);
                g.collider.isTrigger = false;
                g.renderer.enabled = false;
                Destroy(g, 75);
            }
        }
        foreach (Component limb in c)
        {
            if (!limb) continue;
            if (limb.gameObject.name != "wall_detector")
            {
                limb.rigidbody.isKinematic = false;
                limb.rigidbody.detectCollisions = true;
                CapsuleCollider capsule = limb.gameObject.GetComponent("CapsuleCollider") as CapsuleCollider;
                if (capsule)
                {
                    capsule.enabled = true;
                }
                SphereCollider sphere = limb.gameObject.GetComponent("SphereCollider") as SphereCollider;
                if (sphere)
                {
                    sphere.enabled = true;
                }
                BoxCollider box = limb.gameObject.GetComponent("BoxCollider") as BoxCollider;
                if (box)
                {
                    box.enabled = true;
                }
            }
            if (limb.gameObject.name == "Bip01 Head" || limb.gameObject.name == "Bip002 Spine3")
            {
                // dir points from the attacker to this body, so the push is away from the
                // attacker. Random.Range with ints excludes the maximum. The head gets 1 × 300 to
                // 699, applied at the attacker's position. When burnt, force is 0.1, giving 30 to
                // 69.9, applied 5 units below this body.
                Vector3 dir = gameObject.transform.position - attacker.transform.position;
                Vector3 pos = attacker.transform.position;
                float force = 1.0f;
                if (burnt)
                {
                    pos = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);
                    force = 0.1f;
                }
                if (limb.gameObject.name == "Bip01 Head")
                {
                    limb.gameObject.rigidbody.AddForceAtPosition((dir.normalized * force) * UnityEngine.Random.Range(300, 700), pos);
                }
                else //Bip002 Spine3
                {
                    limb.gameObject.rigidbody.AddForceAtPosition((dir.normalized * force) * UnityEngine.Random.Range(60, 100), pos);
                }
                // Brain3D is spawned at both the head and Spine3 limbs. It is pushed with 2000 to
                // 2399 times the force and destroyed after 15 s. Only the head has its child
                // objects removed, because the inner check excludes Bip002 Spine3.
                if (brainMode)
                {
                    brain = (GameObject)Instantiate(brain_obj, limb.gameObject.transform.position, limb.gameObject.transform.rotation);
                    brain.rigidbody.AddForceAtPosition((dir.normalized * force) * UnityEngine.Random.Range(2000, 2400), pos);
                    Destroy(brain, 15);
                    foreach (Transform child in limb.gameObject.transform)
                    {
                        if (limb.gameObject.name != "Bip002 Spine3")
                        {
                            Destroy(child.gameObject);
                        }
                    }
                }
            }
        }
        // timer also works as the armed flag. A nonzero value starts the countdown in Update,
        // which resets it to 0, so Blood starts once per On.
        timer = Time.frameCount;
    }
    public virtual void Update()
    {
        // Example: On at frame 1000 starts Blood at frame 1151, the first frame where the
        // difference exceeds 150.
        if (timer != 0 && Time.frameCount - timer > 150)
        {
            timer = 0;
            StartCoroutine(Blood());
        }
    }
    public virtual IEnumerator Blood()
    {
        if (!burnt)
        {
            foreach (Component limb in c)
            {
                if (limb)
                {
                    if (limb.gameObject.name == "Bip01 Spine2" || limb.gameObject.name == "Bip002 Spine3")
                    {
                        GameObject blood_obj = Resources.Load("BloodProjector") as GameObject;
                        // The blood sits under the limb's x and z but at this object's y plus 0.2.
                        // It is turned -90 degrees about the left axis, then spun by a random
                        // whole angle from 0 to 359 about its forward axis.
                        GameObject blood = (GameObject)Instantiate(blood_obj, new Vector3(limb.transform.position.x, transform.position.y + 0.2f, limb.transform.position.z), transform.rotation);
                        blood.transform.Rotate(Vector3.left, -90);
                        blood.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(0, 360));
                    }
                }
            }
        }
        // For any body not named Hero, after a further 60 seconds Off freezes the limbs and Clean
        // removes their physics components, leaving the limb objects themselves. Off runs first,
        // while each limb still has the rigidbody it sets.
        yield return new WaitForSeconds(6);
        if (gameObject.name == "Hero")
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        yield return new WaitForSeconds(60);
        Off();
        Clean();
    }
    public virtual void BrainBlood() { }
}
