/*
 * Plays the idle clip at a_IdleSpeed when the object starts; nothing runs per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class zzz_Old___GUI_Cursor : MonoBehaviour
{
	public AnimationClip a_Idle;
	public float a_IdleSpeed = 1f;

	public virtual void Start()
	{
		// a_Idle must already be a clip on this object's Animation component.
		animation[a_Idle.name].speed = a_IdleSpeed;
		animation.CrossFade(a_Idle.name);
		animation.Play(a_Idle.name);
	}

	public virtual void Update()
	{
	}
}
