/*
 * Runs the in-game pause menu, the exit prompt, level navigation and the on-screen touch joystick.
 * Each frame it reads touches, mouse clicks and the Escape key, then moves scene objects with Go
 * tweens. Control flows through GlobalStore.state: 0 after Start and after resuming, 1 with the
 * pause panel slid in, 2 once a scene load is scheduled, and 3 while the exit prompt is up; 5 is
 * accepted like 1 but never set here. Opening a menu drops Time.timeScale to 0.001 and pairs it
 * with 0.0005-second tweens. Scene loads and hiding are scheduled with Invoke by method name, and
 * buttons are found as the nearest visible object tagged Menu.
 */
using UnityEngine;

[System.Serializable]
public class menu_over : MonoBehaviour {
	
	/// <summary>
	/// Full-screen dimming object: its material alpha is tweened to 0.7 for the pause panel and
	/// exit prompt, to 1 before a scene load, and to 0 on resume.
	/// </summary>
	GameObject overlay;
	GameObject txt;
	/// <summary>
	/// Shared object whose state, control_type, current_level and max_levels every branch of Update
	/// reads or writes.
	/// </summary>
	DontDestroy GlobalStore;
	helicopter heliscript;
	/// <summary>
	/// World point of the current touch or click, reused by the touch loop and the click test; the
	/// click test treats x equal to 0 as no click.
	/// </summary>
	Vector3 ray;
	/// <summary>
	/// Screen position where the current joystick drag began; x equal to 0 means no drag is
	/// anchored, which the release check in Update relies on.
	/// </summary>
	Vector3 joypos;
	GameObject joystik;
	GameObject joystik2;
	public AudioSource click_sound;

	/// <summary>
	/// Number of Helper calls so far, which selects the hint finger to show.
	/// </summary>
	int helpnum;
	
	public void Start (){
		// Each lookup by name needs a matching object in the scene at Start, otherwise later
		// member access on it throws.
		overlay = GameObject.Find("overlay");
		heliscript = (helicopter) GameObject.Find("heli").GetComponent(typeof(helicopter));
		txt = GameObject.Find("txt");
		
		joystik = GameObject.Find("joy_left");
		joystik2 = GameObject.Find("joy_right");
		
		GlobalStore = (DontDestroy) GameObject.Find("GlobalStore").GetComponent(typeof(DontDestroy));
		
		// The menu logic begins each run of this scene in state 0.
		GlobalStore.state = 0;
	}

	public void Pause (){
		// Exact float comparison: time stops only once the overlay alpha is exactly 0.7, the end
		// value of the pause and exit-prompt tweens, and not while it is still fading.
		if(overlay.renderer.material.color.a == 0.7f) Time.timeScale = 0;
	}

	/// <summary>
	/// Scheduled through Invoke by name after the overlay fade, so renaming it breaks those calls
	/// without a compile error.
	/// </summary>
	public void OverlayOFF () { overlay.renderer.enabled = false; }

	/// <summary>
	/// Each frame handles five things in order: joystick release, touch feedback, the exit-prompt
	/// answer, the Escape key, and then mouse-position button hits. An early branch can change
	/// state, so a later branch in the same frame sees the new value.
	/// </summary>
	public void Update (){
	
		// Runs once after the last finger lifts: a nonzero joypos.x means a drag was anchored, and
		// clearing it stops this from repeating every frame.
		if(Input.touchCount == 0 && joypos.x != 0)
		{
			joypos = Vector3.zero;
			
			// Restores the neutral 13 by 13 scale that the drag code offsets from.
			joystik.transform.localScale = new Vector3(13, joystik.transform.localScale.y, joystik.transform.localScale.z);
			joystik.transform.localScale = new Vector3(joystik.transform.localScale.x, 13, joystik.transform.localScale.z);
			
			// Fades the joystick out over one second; a new first touch sets its alpha back to
			// 0.5.
			Go.to(GameObject.Find("joy_left").transform, 1f,
					new GoTweenConfig().materialColor(new Color(1,1,1,0), GoMaterialColorType.Color, false));
		}

		// Touch handling applies only to the joy and keys control types.
		if(Input.touchCount > 0)
			if(GlobalStore.control_type == "joy" || GlobalStore.control_type == "keys")
		{
			GameObject button = null;
			for(int i = 0; i < Input.touchCount; ++i)
			{

			    ray = new Vector3(500,500,500);
			    ray = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);

				// Only the first touch moves the joystick, and only below world y 6 and while no
				// menu is open (state 0).
				if(i == 0 && !(ray.y >= 6) && GlobalStore.state == 0)
				{
					joystik.transform.position = new Vector3(ray.x, joystik.transform.position.y, joystik.transform.position.z);
					joystik.transform.position = new Vector3(joystik.transform.position.x, ray.y, joystik.transform.position.z);
	
					// Color is a struct, so the alpha is changed on a copy and written back to the
					// material.
					Color temp = GameObject.Find("joy_left").renderer.material.color;
					temp.a = 0.5f;
			
					GameObject.Find("joy_left").renderer.material.color = temp;
				}

				// button keeps the previous touch's result when ray.x is exactly 0, and it is null
				// if no visible "Menu" object exists.
				if(ray.x != 0) button = GetNearestTaggedObject ("Menu", ray);

				// The arrow buttons get a 14 x scale as pressed feedback.
				if(button.name == "button_up") button.transform.localScale = new Vector3(14, button.transform.localScale.y, button.transform.localScale.z);
				if(button.name == "button_right") button.transform.localScale = new Vector3(14, button.transform.localScale.y, button.transform.localScale.z);
				if(button.name == "button_left") button.transform.localScale = new Vector3(14, button.transform.localScale.y, button.transform.localScale.z);

				// The first frame of a drag stores the touch's screen position as the anchor.
				// After that, each pixel of offset changes the scale by 0.02. Example: a finger 50
				// px left of the anchor gives 13 - 50*0.02 = 12. x and y are clamped to 12..14.
				if(button.name == "joy_left")
				{
					if(joypos.x == 0) joypos.x = Input.GetTouch(i).position.x;
					if(joypos.y == 0) joypos.y = Input.GetTouch(i).position.y;
				
					button.transform.localScale = new Vector3(13 - (joypos.x - Input.GetTouch(i).position.x)*0.02f, button.transform.localScale.y, button.transform.localScale.z);
					button.transform.localScale = new Vector3(button.transform.localScale.x, 13 - (joypos.y - Input.GetTouch(i).position.y)*0.02f, button.transform.localScale.z);
				
					// Clamping keeps each axis within one unit of 13: a finger 200 px right of the
					// anchor gives 13 + 4 = 17, which is clamped to 14.
					if(button.transform.localScale.x > 14) button.transform.localScale = new Vector3(14, button.transform.localScale.y, button.transform.localScale.z);
					if(button.transform.localScale.x < 12) button.transform.localScale = new Vector3(12, button.transform.localScale.y, button.transform.localScale.z);
					if(button.transform.localScale.y > 14) button.transform.localScale = new Vector3(button.transform.localScale.x, 14, button.transform.localScale.z);
					if(button.transform.localScale.y < 12) button.transform.localScale = new Vector3(button.transform.localScale.x, 12, button.transform.localScale.z);
				}
			}
		}
	
		// Exit prompt answer: the screen side of the click decides, so on an 800 px wide screen x
		// 300 gives 300 - 400 < 0 and quits, while x 500 cancels.
		if (GlobalStore.state == 3 && Input.GetMouseButtonDown(0))
		{
			// Screen.width / 2 is integer division, so on an 801 px screen the split falls at 400.
			if(Input.mousePosition.x - Screen.width / 2 < 0) AppQuit();
			else {
				GlobalStore.state = 0;
				Time.timeScale = 1;
				// Disables the prompt's renderer after one second, once its 0.5 s slide to y -15
				// has finished at normal speed.
				Invoke("ExitPromtHide", 1);	
								
				Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
				Go.to( moving_exitpromt, 0.5f,
					new GoTweenConfig().position(new Vector3(moving_exitpromt.position.x, -15, moving_exitpromt.position.z), false).setEaseType(GoEaseType.QuadInOut));
			
				// With no object named Helicopter, the cancel returns to the pause panel (state 1)
				// rather than to play; otherwise the overlay fades out. The same block is repeated
				// for Escape below and must be kept in step.
				if(!GameObject.Find("Helicopter"))
				{
					GlobalStore.state = 1;
					
					// The panel is snapped to x -120 first so the tween always slides it in from
					// the left to 0.
					GameObject.Find("moved").transform.localPosition = new Vector3(-120, GameObject.Find("moved").transform.localPosition.y, GameObject.Find("moved").transform.localPosition.z);
				
					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.5f,
						new GoTweenConfig().localPosition(new Vector3(0, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				}
				else
					Go.to( overlay.transform, 0.5f,
							new GoTweenConfig().materialColor(new Color(0,0,0,0), GoMaterialColorType.Color, false));
						
			}
		}

		// Escape toggles the pause panel between states 0 and 1, and cancels the exit prompt in
		// state 3; the first two branches cannot produce 3, so the third runs only when the prompt
		// was already open.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GlobalStore.state == 1)
			{
				Time.timeScale = 1;
				
				Transform moving = GameObject.Find("moved").transform;
				Go.to( moving, 0.5f,
					new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				
				Go.to( overlay.transform, 0.5f,
						new GoTweenConfig().materialColor(new Color(0,0,0,0), GoMaterialColorType.Color, false));
				
				
				// The renderer is switched off after the 0.5 s fade, which runs at timeScale 1.
				Invoke("OverlayOFF", 1);
				
				GlobalStore.state = 0;
			}				
			else if(GlobalStore.state == 0)
			{
				click_sound.Play();
			
				GameObject.Find("renew").renderer.enabled = true;
				GameObject.Find("tomenu").renderer.enabled = true;
				GameObject.Find("next").renderer.enabled = true;
			
				GameObject.Find("corner").renderer.enabled = true;
			
				GlobalStore.state = 1;
			
				// The tweens below use 0.0005-second durations together with this 0.001 time
				// scale, and the same pairing recurs in every branch that slows time.
				Time.timeScale = 0.001f;
				
				GameObject complete = GameObject.Find("complete");
				// complete is hidden while paused; the corner, renew, tomenu and next branches
				// tween it to local y 35 instead.
				complete.renderer.enabled = false;
				
				
				GameObject.Find("moved").transform.localPosition = new Vector3(-120, GameObject.Find("moved").transform.localPosition.y, GameObject.Find("moved").transform.localPosition.z);

				Transform moving = GameObject.Find("moved").transform;
				Go.to( moving, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(0, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				
				overlay.renderer.enabled = true;			
				Go.to( overlay.transform, 0.0005f,
						new GoTweenConfig().materialColor(new Color(0,0,0,0.7f), GoMaterialColorType.Color, false));			
			}
			
			if (GlobalStore.state == 3)
			{
				GlobalStore.state = 0;
				Time.timeScale = 1;
				Invoke("ExitPromtHide", 1);
					
				Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
				Go.to( moving_exitpromt, 0.5f,
					new GoTweenConfig().position(new Vector3(moving_exitpromt.position.x, -15, moving_exitpromt.position.z), false).setEaseType(GoEaseType.QuadInOut));
			
				if(!GameObject.Find("Helicopter"))
				{
					GlobalStore.state = 1;
					
					GameObject.Find("moved").transform.localPosition = new Vector3(-120, GameObject.Find("moved").transform.localPosition.y, GameObject.Find("moved").transform.localPosition.z);
				
					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.5f,
						new GoTweenConfig().localPosition(new Vector3(0, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				}
				else
					Go.to( overlay.transform, 0.5f,
							new GoTweenConfig().materialColor(new Color(0,0,0,0), GoMaterialColorType.Color, false));
						
			}			
		}

	    // The 500 default marks no button held. GetMouseButton is true on every held frame, so
	    // each branch below changes the state to keep it from firing again.
	    ray = new Vector3(500,500,500);
		if(Input.GetMouseButton(0)) ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		// A click that maps to world x exactly 0 is treated as no click.
		if(ray.x != 0)
		{	
			GameObject button = GetNearestTaggedObject ("Menu", ray);
			
			// The nearest visible Menu object counts only within 8.8 world units of the click. A
			// button has one name, so at most one branch below runs per frame.
			if(button.renderer.enabled && Vector3.Distance(ray, button.transform.position) < 8.8f)
			{
			
				// corner opens the exit prompt from the pause panel (state 1 or 5).
				if(button.name == "corner")
					if(GlobalStore.state == 1 || GlobalStore.state == 5)
						{
							click_sound.Play();
							GlobalStore.state = 3;
			
							Time.timeScale = 0.001f;
			
							overlay.renderer.enabled = true;
							Go.to( overlay.transform, 0.0005f,
								new GoTweenConfig().materialColor(new Color(0,0,0,0.7f), GoMaterialColorType.Color, false));
						
							GameObject.Find("exitpromt").renderer.enabled = true;
							// The prompt is placed above at y 15 and at the camera's x, then
							// tweened down to y 0.
							GameObject.Find("exitpromt").transform.position = new Vector3(GameObject.Find("exitpromt").transform.position.x, 15, GameObject.Find("exitpromt").transform.position.z);
							GameObject.Find("exitpromt").transform.position = new Vector3(Camera.main.transform.position.x, GameObject.Find("exitpromt").transform.position.y, GameObject.Find("exitpromt").transform.position.z);
						
							Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
							Go.to( moving_exitpromt, 0.0005f,
								new GoTweenConfig().position(new Vector3(moving_exitpromt.position.x, 0, moving_exitpromt.position.z), false).setEaseType(GoEaseType.QuadInOut));
					
							// The panel goes to local x 120, complete to local y 35 and the three
							// stars to local y -37, clearing the view for the prompt.
							Transform moving = GameObject.Find("moved").transform;
							Go.to( moving, 0.0005f,
								new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
							Transform complete = GameObject.Find("complete").transform;
							Go.to( complete, 0.0005f,
								new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 35, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
							Transform s1 = GameObject.Find("star_1").transform;
							Transform s2 = GameObject.Find("star_2").transform;
							Transform s3 = GameObject.Find("star_3").transform;
							Go.to( s1, 0.0005f,
								new GoTweenConfig().localPosition(new Vector3(s1.localPosition.x, -37, s1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
							Go.to( s2, 0.0005f,
								new GoTweenConfig().localPosition(new Vector3(s2.localPosition.x, -37, s2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
							Go.to( s3, 0.0005f,
								new GoTweenConfig().localPosition(new Vector3(s3.localPosition.x, -37, s3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
						}
							
				if(button.name == "renew")
					if(GlobalStore.state == 1 || GlobalStore.state == 5)
				{
					click_sound.Play();
					// State 2 matches no branch in Update, so further input is ignored until the
					// scheduled load runs.
					GlobalStore.state = 2;
			
					Time.timeScale = 0.001f;
			
					overlay.renderer.enabled = true;
					Go.to( overlay.transform, 0.0005f,
							new GoTweenConfig().materialColor(new Color(0,0,0,1), GoMaterialColorType.Color, false));
					
					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					Transform complete = GameObject.Find("complete").transform;
					Go.to( complete, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 35, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					Transform s1 = GameObject.Find("star_1").transform;
					Transform s2 = GameObject.Find("star_2").transform;
					Transform s3 = GameObject.Find("star_3").transform;
					Go.to( s1, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s1.localPosition.x, -37, s1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					Go.to( s2, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s2.localPosition.x, -37, s2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					Go.to( s3, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s3.localPosition.x, -37, s3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					// Invoke delays follow Time.timeScale, so 0.0006 at a scale of 0.001 is about
					// 0.6 s of real time.
					Invoke("LoadLevel", 0.0006f);
				}
				
				// renew_s restarts straight from play (state 0); the state becomes 1 rather than 2
				// while the load is pending.
				if(button.name == "renew_s")
					if(GlobalStore.state == 0)
				{
					click_sound.Play();
					GlobalStore.state = 1;
			
					Time.timeScale = 0.001f;
			
					overlay.renderer.enabled = true;
					Go.to( overlay.transform, 0.0005f,
							new GoTweenConfig().materialColor(new Color(0,0,0,1), GoMaterialColorType.Color, false));
					
					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					Invoke("LoadLevel", 0.0006f);
				}				
				
				// menu_s repeats the Escape branch that opens the pause panel; both must be
				// changed together.
				if(button.name == "menu_s")
					if(GlobalStore.state == 0)
				{
					click_sound.Play();
					GameObject.Find("renew").renderer.enabled = true;
					GameObject.Find("tomenu").renderer.enabled = true;
					GameObject.Find("next").renderer.enabled = true;
			
					GameObject.Find("corner").renderer.enabled = true;
			
					GlobalStore.state = 1;
			
					Time.timeScale = 0.001f;
				
					GameObject complete = GameObject.Find("complete");
					complete.renderer.enabled = false;
				
				
					GameObject.Find("moved").transform.localPosition = new Vector3(-120, GameObject.Find("moved").transform.localPosition.y, GameObject.Find("moved").transform.localPosition.z);

					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.0005f,
						new GoTweenConfig().localPosition(new Vector3(0, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				
					overlay.renderer.enabled = true;			
					Go.to( overlay.transform, 0.0005f,
							new GoTweenConfig().materialColor(new Color(0,0,0,0.7f), GoMaterialColorType.Color, false));
					
				}				
				
				// tomenu matches renew except that it schedules LoadMenu instead of LoadLevel.
				if(button.name == "tomenu")
					if(GlobalStore.state == 1 || GlobalStore.state == 5)
				{
					click_sound.Play();
					GlobalStore.state = 2;
			
					Time.timeScale = 0.001f;
			
					overlay.renderer.enabled = true;
					Go.to( overlay.transform, 0.0005f,
							new GoTweenConfig().materialColor(new Color(0,0,0,1), GoMaterialColorType.Color, false));
					
					Transform moving = GameObject.Find("moved").transform;
					Go.to( moving, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					Transform complete = GameObject.Find("complete").transform;
					Go.to( complete, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 35, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					
					Transform s1 = GameObject.Find("star_1").transform;
					Transform s2 = GameObject.Find("star_2").transform;
					Transform s3 = GameObject.Find("star_3").transform;
					Go.to( s1, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s1.localPosition.x, -37, s1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					Go.to( s2, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s2.localPosition.x, -37, s2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
					Go.to( s3, 0.0005f,
					new GoTweenConfig().localPosition(new Vector3(s3.localPosition.x, -37, s3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));

					Invoke("LoadMenu", 0.0006f);
				}
				
				if(button.name == "next")
					if(button.renderer.material.color.a == 1)
					if(GlobalStore.state == 1 || GlobalStore.state == 5)
						{
							click_sound.Play();
							Time.timeScale = 0.001f;
				
							// If the helicopter has not finished, next just resumes play, like
							// Escape from state 1.
							if(!heliscript.is_finished)
							{
								Time.timeScale = 1;
								Transform moving = GameObject.Find("moved").transform;
								Go.to( moving, 0.5f,
								new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
				
								Go.to( overlay.transform, 0.5f,
									new GoTweenConfig().materialColor(new Color(0,0,0,0), GoMaterialColorType.Color, false));
								Invoke("OverlayOFF", 1);
							}						
							else
							{
								// current_level is raised on GlobalStore before the load is
								// scheduled: with max_levels 10, leaving level 10 gives 11 > 10
								// and loads Menu, while leaving level 9 gives 10 and reloads Game.
								GlobalStore.current_level = GlobalStore.current_level + 1;
								if(GlobalStore.current_level > GlobalStore.max_levels)
								{
									overlay.renderer.enabled = true;
									Go.to( overlay.transform, 0.0005f,
										new GoTweenConfig().materialColor(new Color(0,0,0,1), GoMaterialColorType.Color, false));
									Transform moving = GameObject.Find("moved").transform;
									Go.to( moving, 0.0005f,
									new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Transform complete = GameObject.Find("complete").transform;
									Go.to( complete, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 35, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
								
									Transform s1 = GameObject.Find("star_1").transform;
									Transform s2 = GameObject.Find("star_2").transform;
									Transform s3 = GameObject.Find("star_3").transform;
									Go.to( s1, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s1.localPosition.x, -37, s1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Go.to( s2, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s2.localPosition.x, -37, s2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Go.to( s3, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s3.localPosition.x, -37, s3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Invoke("LoadMenu", 0.0006f);
								}
								else
								{
									overlay.renderer.enabled = true;
									Go.to( overlay.transform, 0.0005f,
										new GoTweenConfig().materialColor(new Color(0,0,0,1), GoMaterialColorType.Color, false));
									Transform moving = GameObject.Find("moved").transform;
									Go.to( moving, 0.0005f,
									new GoTweenConfig().localPosition(new Vector3(120, moving.localPosition.y, moving.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Transform complete = GameObject.Find("complete").transform;
									Go.to( complete, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 35, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
								
									Transform s1 = GameObject.Find("star_1").transform;
									Transform s2 = GameObject.Find("star_2").transform;
									Transform s3 = GameObject.Find("star_3").transform;
									Go.to( s1, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s1.localPosition.x, -37, s1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Go.to( s2, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s2.localPosition.x, -37, s2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Go.to( s3, 0.0005f,
										new GoTweenConfig().localPosition(new Vector3(s3.localPosition.x, -37, s3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
									Invoke("LoadLevel", 0.0006f);
								}
							}
							// Every next path ends in state 0, including the two that have a scene
							// load pending.
							GlobalStore.state = 0;
						}			
			}
		}			
	}

	/// <summary>
	/// LoadLevel, LoadMenu and ExitPromtHide are called through Invoke by string name, so renaming
	/// any of them breaks those calls without a compile error.
	/// </summary>
	public void LoadLevel ()
	{
		Application.LoadLevel("Game");
	}

	public void LoadMenu ()
	{
		Application.LoadLevel("Menu");
	}

	public void AppQuit ()
	{
		// Reached from a click on the left half of the screen while the exit prompt is up.
		Application.Quit();
	}
	
	public void ExitPromtHide () { GameObject.Find("exitpromt").renderer.enabled = false; }
	
	public void Helper()
	{
		// Only the first two calls show a hint; later calls just keep counting.
		if(helpnum == 0) GlobalStore.ShowAll(GameObject.Find("finger_2"));
		if(helpnum == 1) GlobalStore.ShowAll(GameObject.Find("finger_3"));
		
		helpnum++;
	}	

	/// <summary>
	/// Returns the closest object with the tag whose renderer is enabled, compared by squared
	/// distance. It returns null if there is none.
	/// </summary>
	public GameObject GetNearestTaggedObject(string searchTag, Vector3 pos) {
		// Starting at Infinity makes the first visible object found always become the candidate.
		float distance = Mathf.Infinity;
		GameObject[] gos = GameObject.FindGameObjectsWithTag(searchTag);
		GameObject closest = null;
		
		for(int i = 0; i < gos.Length; i += 1) {
			// Squared distance gives the same order as true distance without a square root.
			float curDistance = (gos[i].transform.position-pos).sqrMagnitude;
			
			// Strict < keeps the earlier object in the array on ties, and objects with disabled
			// renderers are skipped even when nearest.
			if(curDistance < distance && gos[i].renderer.enabled) {
				closest = gos[i];
				distance = curDistance;
			}
			
		}
		return closest;		
	}	
}
