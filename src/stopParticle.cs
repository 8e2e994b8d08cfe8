/// <summary>
/// Picks emit and kill delays from the clone's name, always overwriting inspector values, stops the
/// ParticleEmitter after emitTime seconds, then destroys the object.
/// </summary>
[System.Serializable]
public class stopParticle : UnityEngine.MonoBehaviour  {
	public float emitTime;
	public float killTime;
	
	public virtual System.Collections.IEnumerator Start () {
		if (     gameObject.name == "smoke_pistol(Clone)" ) {
			emitTime = 0.8f;
			killTime = 2.5f;
		}
		else{
			if (     gameObject.name == "smokeSaw(Clone)" ) {
				emitTime = 1;
				killTime = 2.5f;
			}
			else{
				emitTime = 0.25f;
				killTime = 1;
			}
		}
		yield return new UnityEngine.WaitForSeconds(emitTime);
		UnityEngine.ParticleEmitter pEmitter = GetComponent("ParticleEmitter") as UnityEngine.ParticleEmitter;
		pEmitter.emit = false;
		// The destroy delay counts from this call, so in the default branch the object lives about
		// 1.25 seconds in total.
		UnityEngine.Object.Destroy(gameObject, killTime);
	}
}
