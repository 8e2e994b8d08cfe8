/*
 * Bobs the object up and down on a sine wave around its Start height; amplitude 0.04 and speed 2
 * give ±0.04 units with a period of about 3.14 seconds.
 */
using UnityEngine;

[System.Serializable]
public class Float : MonoBehaviour 
{
 public float amplitude = 0.04f;
 public float speed = 2f;
 
 private float index = 0.0f;
 private float origin = 0.0f;
	
	public virtual void Start ()
	{
		origin = this.transform.position.y;
	}
	
	public virtual void Update ()
	{
		index += Time.deltaTime;
		float offset = amplitude * Mathf.Sin(index*speed);
		float target = origin + offset;
		
		Vector3 position = this.transform.position;
		position.y = target;
		this.transform.position = position;
	}
}
