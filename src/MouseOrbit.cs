/*
 * Orbits the camera around the object named Hero, turning while the right mouse button is held and
 * zooming with the scroll wheel. Start takes the initial yaw and pitch from the camera's own
 * rotation, and LateUpdate rebuilds position each frame from those angles and the distance, so the
 * camera follows after the hero has moved. Input is ignored while any settings, loot, inventory or
 * error panel flag in Settings is set.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit : MonoBehaviour 
{	
	public Transform target;
	public GameObject hero;

	public float distance = 30.0f;
	private float min_distance = 15.0f;
	public float max_distance = 40.0f;
	public int zoom_step = 10;
	
	private float xSpeed = 250.0f;
	private float ySpeed = 120.0f;
	
	private int yMinLimit = 35;
	private int yMaxLimit = 80;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	public virtual void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
		hero =  GameObject.Find("Hero");
		target =  hero.transform;
		
		GameObject logo = GameObject.Find("brain3D");
		Destroy(logo, 3.0f);
	}

	public virtual void LateUpdate () 
	{
		if (Settings.displaySettings || Settings.displayLoot || Settings.displayInv || Settings.displayError)
			return;
		
		if (target) 
		{
	    	if (Input.GetMouseButton(1))
	    	{
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			}
	        
	        // Pitch stays between 35 and 80 degrees.
	        y = ClampAngle(y, yMinLimit, yMaxLimit);
	        
			if (Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				distance -= Input.GetAxis("Mouse ScrollWheel")*zoom_step;
				if (distance < min_distance)
					distance = min_distance;
				if (distance > max_distance)
					distance = max_distance;
			}

			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;	
		}
	}
	
	public static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
	
		return Mathf.Clamp(angle, min, max);
	}
}
