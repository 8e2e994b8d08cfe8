/// <summary>
/// Turns a particle emitter into a short burst: the Fire coroutine raises size, emission and
/// forward velocity, waits 0.75 seconds, then calls Down to drop them back to small idle values.
/// </summary>
[System.Serializable]
public class Extinguish : UnityEngine.MonoBehaviour  {

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual System.Collections.IEnumerator Fire () {
		particleEmitter.minSize = 0.0375f;
		particleEmitter.maxSize = 0.15f;
		particleEmitter.minEmission = 800;
		particleEmitter.maxEmission = 1600;
		UnityEngine.Vector3 localVelocity = particleEmitter.localVelocity;
		localVelocity.z = 7;
		// localVelocity yields a Vector3 copy, so the edit only takes effect once the copy is
		// assigned back.
		particleEmitter.localVelocity = localVelocity;
		yield return new UnityEngine.WaitForSeconds(0.75f);
		Down();
	}
	
	public virtual void Down () {
		// The object can be destroyed during Fire's wait; a destroyed Unity object compares equal
		// to null, so Down returns early instead of touching it.
		if (     this == null || particleEmitter == null ) {
			return;
		}
		particleEmitter.minSize = 0.00125f;
		particleEmitter.maxSize = 0.005f;
		particleEmitter.minEmission = 1;
		particleEmitter.maxEmission = 1;
		UnityEngine.Vector3 localVelocity = particleEmitter.localVelocity;
		localVelocity.z = 0.1f;
		particleEmitter.localVelocity = localVelocity;
	}
}
