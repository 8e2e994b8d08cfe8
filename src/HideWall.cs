/*
 * Fades walls out while a tagged object with a renderer is inside this trigger, and fades them
 * back in when it leaves. On entry, the wall's shader is stored once per instance ID in matlib.
 * DisAppear then swaps in the transparent shader, steps alpha down and moves the wall to the
 * Ignore Raycast layer. On exit, Appear steps alpha back up and, once the wall is opaque, restores
 * the stored shader and the Default layer. Start must run first, because both trigger handlers use
 * matlib.
 */
using System.Collections;

using UnityEngine;

[System.Serializable]
public class HideWall : MonoBehaviour
{
    private Hashtable matlib;
    private Shader shader_alpha;
    private Shader shader_solid;
    private float fadeAlpha;
    public virtual void Start()
    {
        matlib = new Hashtable();
        shader_alpha = Shader.Find("Transparent/Diffuse with Shadow");
        shader_solid = Shader.Find("Diffuse");
    }
    public virtual void OnTriggerEnter(Collider hit)
    {
        GameObject g = hit.gameObject;
        if ((g.tag == "Nopasaran" || g.tag == "Invisible") && g.renderer)
        {
            int id = g.GetInstanceID();
            // Only the first entry records the shader. A later entry would otherwise store the
            // transparent shader set by DisAppear, and the exit could no longer restore the solid
            // one.
            if (!matlib.ContainsKey(id))
            {
                Hashtable mat = new Hashtable();
                mat["shader"] = g.renderer.material.shader;
                matlib.Add(id, mat);
            }
            StartCoroutine(DisAppear(g));
        }
    }
    public virtual void OnTriggerExit(Collider hit)
    {
        GameObject g = hit.gameObject;
        if ((g.tag == "Nopasaran" || g.tag == "Invisible") && g.renderer)
        {
            int id = g.GetInstanceID();
            Hashtable mat = matlib[id] as Hashtable;
            StartCoroutine(Appear(g, mat["shader"] as Shader));
        }
    }
    public virtual IEnumerator Appear(GameObject o, Shader s)
    {
        // fadeAlpha is private and never assigned, so it stays 0. A full fade in therefore takes
        // about 20 steps of 0.05, each waiting at least 0.01 s.
        for (float color = fadeAlpha; color < 1.0f; )
        {
            color += 0.05f;
            Color c = o.renderer.material.color;
            c.a = color;
            o.renderer.material.color = c;
            yield return new WaitForSeconds(0.01f);
        }
        // A DisAppear started since has lowered the alpha again; the wall stays faded for it.
        if (o.renderer.material.color.a < 1.0f) yield break;
        o.renderer.material.shader = s;
        o.layer = LayerMask.NameToLayer("Default");
    }
    public virtual IEnumerator DisAppear(GameObject o)
    {
        o.renderer.material.shader = shader_alpha;
        // Alpha drops by 0.05 per step until it is at or below fadeAlpha. The last step can land
        // slightly below it, so the assignment after the loop pins alpha to exactly fadeAlpha.
        for (float color = 1.0f; color > fadeAlpha; )
        {
            color -= 0.05f;
            Color c = o.renderer.material.color;
            c.a = color;
            o.renderer.material.color = c;
            yield return new WaitForSeconds(0.01f);
        }
        Color c2 = o.renderer.material.color;
        c2.a = fadeAlpha;
        o.renderer.material.color = c2;
        // On the built-in Ignore Raycast layer, physics raycasts pass through the faded wall until
        // Appear puts it back on Default.
        o.layer = LayerMask.NameToLayer("Ignore Raycast");
    }
}
