/*
 * Scales the object toward scale and back forever, each leg lasting time seconds with quad in-out
 * easing.
 */
using UnityEngine;

public class Tween : MonoBehaviour
{
    public Vector3 scale;
    public float time;


    // Use this for initialization
    void Start ()
    {
        Go.to(transform, time, new GoTweenConfig().scale(scale,false).setEaseType(GoEaseType.QuadInOut).setIterations(-1,GoLoopType.PingPong));
    }
	
}
