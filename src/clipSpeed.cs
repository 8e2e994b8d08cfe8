/// <summary>
/// At Start, applies speed to the playback of the object's default animation clip.
/// </summary>
[System.Serializable]
public class clipSpeed : UnityEngine.MonoBehaviour  {
	public float speed;
	
	public virtual void Start () {
		gameObject.animation [gameObject.animation.clip.name].speed = speed;
	}
}
