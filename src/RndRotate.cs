/*
 * Spins the object about its right axis, each frame by a randomly drifting wind of 0.3–2.3
 * degrees.
 */
using UnityEngine;

[System.Serializable]
public class RndRotate : MonoBehaviour
{
	public float wind = 1.0f;
	
	public virtual void Update ()
	{
		wind += Random.Range(-0.1f, 0.1f);
		wind = Mathf.Clamp(wind, 0.3f, 2.3f);
		transform.RotateAround(transform.position, transform.right, wind);
	}
}
