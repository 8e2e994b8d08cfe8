/*
 * Names the stages of a fade in or out, with stop and end states.
 */
using UnityEngine;

[System.Serializable]
public enum FadeState
{
    In = 0,
    Out = 1,
    Stop = 2,
    InEnd = 3,
    OutEnd = 4
}
