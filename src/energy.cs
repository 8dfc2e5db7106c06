/*
 * Draws an arc around curtrans whose length grows with the stored damage relative to
 * curhelimaxdamage.
 */
using UnityEngine;

public class energy : MonoBehaviour
{
	public Transform curtrans;
	private DontDestroy GlobalStore;
	float r = .6f;
	float theta_scale = 0.5f;
	int size;
	LineRenderer lineRenderer;
	float PIDiv180;

	// Use this for initialization
	void Start ()
	{
		// With a 0.5 radian step, (int)(6.283/0.5)+2 gives 14 vertices for the full ring.
		size = (int)( (2.0f*Mathf.PI) / theta_scale) + 2;
		PIDiv180 = Mathf.PI / 180.0f;
		GlobalStore=(DontDestroy)GameObject.Find ("GlobalStore").GetComponent (typeof(DontDestroy));
		 lineRenderer = (LineRenderer)gameObject.GetComponent ("LineRenderer");
		lineRenderer.SetWidth (0.17f, 0.17f);
		
		lineRenderer.SetVertexCount (size);
	}
	// Update is called once per frame
	void Update ()
	{
		float theta = 0f;
		// For example, damage 25 of 50 gives mult 14/50 = 0.28 and 7 vertices. Damage above the
		// maximum is capped at size.
		float mult=size/GlobalStore.curhelimaxdamage;
		int curvsize=(int)(GlobalStore.damage*mult);
		if (curvsize > size)
			curvsize = size;
		lineRenderer.SetVertexCount (curvsize);
		for(int i = 0; i < curvsize; i++)
		{
			float x = r*Mathf.Cos(theta);
			float y = r*Mathf.Sin(theta);
				
			// Sine feeds x and cosine feeds y, so the arc starts straight above the centre and
			// runs clockwise at z -5.
			Vector3 pos = new Vector3(y + curtrans.position.x,  x + curtrans.position.y, -5);
			lineRenderer.SetPosition(i, pos);
			theta += theta_scale;
		}
	}
}
