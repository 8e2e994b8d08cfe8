/// <summary>
/// Start pre-runs each listed emitter in one-second Simulate steps, warmupTime times: 10 by
/// default, 3 steps for 2.5.
/// </summary>
[System.Serializable]
public class SimulateParticles : UnityEngine.MonoBehaviour  {
	public float warmupTime;
	public UnityEngine.ParticleEmitter[] emitters;
	
	public SimulateParticles () {
		warmupTime = 10;
	}
	
	public virtual void Start () {
		for (var i = 0;i < warmupTime;i++) {
			for (var p = 0;p < emitters.Length;p++) {
				emitters[p].Simulate(1);
			}
		}
	}
}
