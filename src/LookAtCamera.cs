/*
 * Each frame turns this object's forward axis toward the main camera's position.
 */
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour
{
    public virtual void Update() { transform.LookAt(Camera.main.transform.position); }
}
