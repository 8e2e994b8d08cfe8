using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class zzz_Old___GUI_Cursor : MonoBehaviour
{
	public AnimationClip a_Idle;
	/// <summary>
	/// 1 is normal speed, 2 plays twice as fast.
	/// </summary>
	public float a_IdleSpeed = 1f;

	/// <summary>
	/// Speed is set on the clip's state before playing, so playback starts at a_IdleSpeed.
	/// </summary>
	public virtual void Start()
	{
		((Component) this).animation[((Object) a_Idle).name].speed = a_IdleSpeed;
		((Component) this).animation.CrossFade(((Object) a_Idle).name);
		((Component) this).animation.Play(((Object) a_Idle).name);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
