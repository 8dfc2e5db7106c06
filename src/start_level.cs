/*
 * Sets up a level scene at start. It reads shared settings from the DontDestroy component on
 * GlobalStore and adds the numbered level when current_level is above zero. It pins the menu,
 * renew and corner objects and the control set picked by control_type to the screen edges. Half a
 * second later, DoTest places the Helicopter relative to finish and hands kruk and heli to
 * physics.
 */
using UnityEngine;

[System.Serializable]
public class start_level : MonoBehaviour {
    
    private GameObject heli;
    private GameObject finish;
    
    /// <summary>
    /// Assigned in Start and read again in DoTest, so DoTest relies on Start having run first.
    /// </summary>
    private DontDestroy GlobalStore;
    
	public virtual void  Start (){
	
	    GlobalStore = (DontDestroy)GameObject.Find("GlobalStore").GetComponent(typeof(DontDestroy));
	    
	    // Level 0 adds nothing; for 3 the scene Level_3 is loaded on top of the current one
	    // without unloading it.
	    if (GlobalStore.current_level > 0 )
	        Application.LoadLevelAdditive("Level_"+GlobalStore.current_level);
	 
        // Negating the world x of the screen's right edge gives the left edge only for a camera
        // centred on x=0; with the right edge at 10, menu_s goes to -10.
        float xPosMenu = -(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x);
        // position returns a Vector3 copy, so x is changed on the copy and then written back.
        var menu = GameObject.Find("menu_s").transform.position;
            menu.x = xPosMenu;
            GameObject.Find("menu_s").transform.position = menu;
    
        float xPosRenew = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x);
        var renew = GameObject.Find("renew_s").transform.position;
            renew.x = xPosRenew;
            GameObject.Find("renew_s").transform.position = renew;
                
        // With the right edge at 10, corner sits at -26.
        float xPosCorner = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)-36;
        var corner = GameObject.Find("corner").transform.position;
            corner.x = xPosCorner;
            GameObject.Find("corner").transform.position = corner;
            
        // Only the exact strings keys or joy place any controls; any other value leaves them as
        // the scene has them.
        if (GlobalStore.control_type == "keys" )
        {
            float xPosUp = -(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)+2.2f;
            var up = GameObject.Find("button_up").transform.position;
                up.x = xPosUp;
                GameObject.Find("button_up").transform.position = up;
        
            float xPosRight = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)-2.2f;
            var right = GameObject.Find("button_right").transform.position;
                right.x = xPosRight;
                GameObject.Find("button_right").transform.position = right;
        
            float xPosLeft = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)-6.5f;
            var left = GameObject.Find("button_left").transform.position;
                left.x = xPosLeft;
                GameObject.Find("button_left").transform.position = left;
                
                GameObject.Find("button_up").renderer.enabled = true;
                GameObject.Find("button_right").renderer.enabled = true;
                GameObject.Find("button_left").renderer.enabled = true;
                
                // After 3 seconds, each button's material colour tweens over 1 second to white at
                // 0.1 alpha.
                Go.to( GameObject.Find("button_up").transform, 1, new GoTweenConfig()
                    .materialColor( new Color(1,1,1,0.1f) ).setDelay(3)
                );
                
                Go.to( GameObject.Find("button_right").transform, 1, new GoTweenConfig()
                    .materialColor( new Color(1,1,1,0.1f) ).setDelay(3)
                );

                Go.to( GameObject.Find("button_left").transform, 1, new GoTweenConfig()
                    .materialColor( new Color(1,1,1,0.1f) ).setDelay(3)
                );
        };
        
        if (GlobalStore.control_type == "joy" )
        {
            float xPosLeft = -(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)+2.2f;
            var left = GameObject.Find("joy_left").transform.position;
                left.x = xPosLeft;
                GameObject.Find("joy_left").transform.position = left;
        
            float xPosRight = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)-2.2f;
            var right = GameObject.Find("joy_right").transform.position;
                right.x = xPosRight;
                GameObject.Find("joy_right").transform.position = right;

                GameObject.Find("joy_left").renderer.enabled = true;

                Go.to( GameObject.Find("joy_left").transform, 1, new GoTweenConfig()
                    .materialColor( new Color(1,1,1,0.1f) ).setDelay(3)
                );
        };
        
        // LoadLevelAdditive completes only after the current frame, so the delay lets DoTest find
        // objects that the added level brings in.
        Invoke("DoTest", 0.5f);
	}
	
	public virtual void Update (){
	
	}
	
	public virtual void DoTest (){
	    heli = GameObject.Find("Helicopter");
        finish = GameObject.Find("finish");
    
        // With physic_koef 2, the helicopter goes 1 unit left of finish and, below, 9 units above
        // it.
        float xPos = (finish.transform.position.x)-(0.5f*GlobalStore.physic_koef);
        var pos = heli.transform.position;
            pos.x = xPos;
            heli.transform.position = pos;
        
        float ypos = (finish.transform.position.y)+(4.5f*GlobalStore.physic_koef);
        // Re-reads position so the x written above is kept when y is set.
        var pos2 = heli.transform.position;
            pos2.y = ypos;
            heli.transform.position = pos2;
            
        // Clearing isKinematic lets gravity and forces move these bodies, only after the
        // helicopter has been placed.
        GameObject.Find("kruk").rigidbody.isKinematic = false;
        GameObject.Find("heli").rigidbody.isKinematic = false;
	}    
}
