/*
 * Follows target with damped motion along x only, clamped between the x positions of scene objects
 * named left and right, with y pinned to zero.
 */
using UnityEngine;

public class camera2d : MonoBehaviour {
	public float dampTime = 0.3f;
	private float left;
	private float right;
	private Vector3 velocity = Vector3.zero;
	public Transform target;
	private float screen_width;

	// Use this for initialization
	void Start ()
	{
		screen_width=camera.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x;
	}
	void DoTest()
	{
	
	}
	// Update is called once per frame
	void Update ()
	{
		// A left of zero means the bounds are unread, so they are looked up every frame until a
		// left object exists, and the camera stays still until then.
		if (left == 0)
				if (GameObject.Find ("left") != null) {
						left = GameObject.Find ("left").transform.position.x;
						right = GameObject.Find ("right").transform.position.x; 
				} else
						return;										
		if (target && left!=0)
				{
					Vector3 point = camera.WorldToViewportPoint(target.position);
					Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
	 				Vector3 destination = transform.position + delta;
	 				// screen_width, the world x of the screen's right edge taken at start, is the
	 				// margin kept from each bound.
	 				if ((destination.x - screen_width) < left)
						destination.x = left + screen_width;

					if ((destination.x + screen_width) > right)
						destination.x = right - screen_width;

					destination.y = 0;
					transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
   				}
	}
}
