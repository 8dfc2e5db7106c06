/*
 * Plays the object's default animation after Delay seconds, and when Hidden is set keeps its
 * renderer invisible until then.
 */
using UnityEngine;

public class animTimer : MonoBehaviour
{
    public float Delay;
    public bool Hidden = true;


    // Use this for initialization
    void Start ()
    {
        if(Hidden)
            renderer.enabled = false;
        Invoke("PlayAnim", Delay);
    }
    void PlayAnim()
    {
        animation.Play();
		if(Hidden)
			renderer.enabled = true;
    }

}
