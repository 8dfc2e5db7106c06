using UnityEngine;

public class arrow_fade : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {

	}

    // Update is called once per frame
    void Update ()
    {

	}
    void OnTriggerEnter(Collider other)
    {
        // Fades only on contact with an object named "box", and only if no animation is already
        // playing and the arrow is visible.
        if ((other.name == "box")&& (!animation.isPlaying)&&(animation.enabled)&&(renderer.enabled))
            animation.Play("arrow_fade");
        // An arrow named "arrow_back" fades on contact with any collider.
        if ((name == "arrow_back")&&(!animation.isPlaying)&&(animation.enabled)&&(renderer.enabled))
            animation.Play("arrow_fade");
	}
}
