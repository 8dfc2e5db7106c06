/*
 * Offsets this object's x from its start position by target x times ParalaxFactor each frame; a
 * factor of 0.5 with target x 10 adds 5.
 */
using UnityEngine;

[System.Serializable]
public class parallax : MonoBehaviour {
	
	public float ParalaxFactor = 1;
	
	public Transform target;
		
	Vector3 initial_pos;
	
	
	
	public void Start (){		
		initial_pos = transform.position;
	}

	public void Update (){
		
		if(target)
		{
			transform.position = initial_pos;
		
			transform.position = new Vector3(transform.position.x + target.position.x * ParalaxFactor, transform.position.y, transform.position.z);
		}
	}

}
