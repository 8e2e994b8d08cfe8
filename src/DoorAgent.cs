using UnityEngine;

/// <summary>
/// Marks a creature that walks through doors; a Door swings at this creature's walking speed.
/// </summary>
[System.Serializable]
public class DoorAgent : MonoBehaviour
{
	public virtual float mySpeed ()
	{
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		return agent.speed;
	}
}
