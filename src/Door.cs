/*
 * Swings a hinged door open while objects carrying a DoorAgent stand in its trigger, and shut once
 * all have left. Entry registers the agent, picks a swing side and plays a sound; exit unregisters
 * it; Update eases the hinge toward the chosen angle each frame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Door : MonoBehaviour
{
	public AudioClip mp3Open;
	
	public Transform hinge;
	
	private float open = 0.0f;
	private Vector4 passPlane;
	private List<DoorAgent> clients = new List<DoorAgent>();
	private float clientSpeed = 0.0f;
	private Quaternion initial_rotation;
	
	public virtual void Start ()
	{
		passPlane = transform.forward;
		// w puts the plane through the door's position, so forward·p + w is the signed distance of
		// point p in front of the door.
		passPlane.w = -Vector3.Dot(transform.forward, transform.position);
		initial_rotation = transform.rotation;
	}
	
	public virtual void Register (DoorAgent client, bool register)
	{
		DoorAgent found = null;
		foreach (DoorAgent c in clients)
		{
			if (c == client)
			{
				found = c;
				break;
			}
		}
		
		if (register && !found && client)
			clients.Add(client);
		else if (found && !register)
			clients.Remove(client);
	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		DoorAgent agent  = other.GetComponent<DoorAgent>();
		if (!agent)
			return;
		
		clientSpeed = agent.mySpeed();
		Register(agent, true);
		// Sign gives +1 on the forward side (or exactly on the plane) and -1 behind, which picks
		// the way the door swings.
		float direction = Mathf.Sign(Vector3.Dot(passPlane, other.transform.position) + passPlane.w);
		
		OpenDoor(direction);
	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		DoorAgent agent  = other.GetComponent<DoorAgent>();
		if (!agent)
			return;
		
		Register(agent, false);
		CloseDoor();
	}
	
	public virtual void OpenDoor (float openDirection)
	{
		open = openDirection;
		
		float dist = Vector3.Distance(transform.position, Camera.main.transform.position);
		Vector3 pos = Vector3.MoveTowards(transform.position, Camera.main.transform.position, dist * 0.75f);
		AudioSource.PlayClipAtPoint(mp3Open, pos);
	}
		
	public virtual void CloseDoor ()
	{
		// Leaves the door open while any other agent is still inside.
		if (clients.Count == 0)
			open = 0;
	}
		
	public virtual void Update ()
	{
		Quaternion target = new Quaternion();
		
		if (open != 0)
			target = initial_rotation * Quaternion.Euler(0, open * 90, 0);
		else
			target = initial_rotation;
		
		hinge.rotation = Quaternion.RotateTowards(hinge.rotation, target,
			clientSpeed * 80 * Time.deltaTime);
	}
}
