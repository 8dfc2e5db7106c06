/*
 * Shows a spark sprite at the contact point while this trigger touches any of the listed
 * obstacles, and hides it when contact ends. GlobalStore.damage is reset at Start and rises by one
 * per physics step of contact.
 */
using UnityEngine;

[System.Serializable]
public class rotor_collision : MonoBehaviour {
	
	DontDestroy GlobalStore;
	
	GameObject iskry;
	
	public AudioSource electro_sound;
	
	public void Start (){
	
		iskry = GameObject.Find("iskry");
		GlobalStore = (DontDestroy) GameObject.Find("GlobalStore").GetComponent(typeof(DontDestroy));
		GlobalStore.damage = 0;
	}

	public void OnTriggerExit ( Collider collision  ){
		iskry.renderer.enabled = false;
	}
	
	public void OnTriggerStay ( Collider collision  ){

		// A zip obstacle whose renderer is disabled neither sparks nor counts as damage.
		if(collision.name == "zip")	if(!collision.renderer.enabled) return;

		// Damage starts at 0 and rises by one, so the != test stops it at 1000.
		if(GlobalStore.damage != 1000)
		if(collision.name == "solid" ||
			collision.name == "zip" ||
			collision.name == "box_r" ||
			collision.name == "box" ||
			collision.name == "solid1" ||
			collision.name == "solid2" ||
			collision.name == "solid3" ||
			collision.name == "solid6" ||
			collision.name == "terrain")
		{		
			iskry.transform.position = collision.ClosestPointOnBounds(transform.position);
			iskry.transform.position = new Vector3(iskry.transform.position.x, iskry.transform.position.y, -7);
			iskry.renderer.enabled = true;
			GlobalStore.damage ++;
			// The sound plays through while contact lasts, rather than restarting every step.
			if(!electro_sound.isPlaying) electro_sound.Play();
		}
	}
	
}
