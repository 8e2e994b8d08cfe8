/*
 * Flickers this object's light: after each random wait of 0.01–0.1 s it sets intensity to 0.5 plus
 * five times that wait, so 0.55 to 1.0.
 */
using UnityEngine;

[System.Serializable]
public class LightBlinking : MonoBehaviour 
{
	private float period = 0.0f;
	private float randomTime = 0.2f;
	
	public virtual void Start ()
	{
		period = 0.0f;
	}
	
	public virtual void Update ()
	{
		period += Time.deltaTime;
		if (period > randomTime)
		{
			randomTime = Random.Range(0.01f, 0.1f);
			period = 0.0f;
			gameObject.light.intensity = 0.5f+randomTime*5;
		}
	}
}
