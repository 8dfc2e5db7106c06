/*
 * Runs the main menu scene: a title page, a level-select page reached by tapping empty space or
 * swiping, a settings panel and an exit prompt. Start restores saved progress and input settings
 * from PlayerPrefs into the shared DontDestroy store, lays out edge-anchored widgets from the
 * camera bounds and starts the intro tweens. Update reads pointer and Escape input each frame and
 * switches behaviour through two integer fields: security gates the exit prompt and the
 * sensitivity slider, and state tracks which page is showing. Timed Invoke callbacks finish
 * page-dot, prompt-hide and scene-load steps after their tweens have had time to run.
 */
using UnityEngine;

[System.Serializable ]
public class menu : MonoBehaviour {

	/// <summary>
	/// Also set to 2 once a level has been picked, so later taps on level buttons are ignored while
	/// the scene loads.
	/// </summary>
	int state = 0;/*(0-Settings
		        1-Levels*/
	Vector3 ray;
	/// <summary>
	/// Screen x at the moment of the press; the swipe and tap checks measure horizontal travel
	/// against it.
	/// </summary>
	float oldx;
	public AudioSource click_sound;
	DontDestroy GlobalStore;
	/// <summary>
	/// Full-screen tint whose material alpha is tweened; input code reads alpha == 0 as "no prompt
	/// or fade in progress".
	/// </summary>
	GameObject overlay;
	/// <summary>
	/// Knob of the sensitivity slider; its local x in [-0.15, 0.15] maps to control_sensitivity.
	/// </summary>
	GameObject linepoint;
	bool heliunlocked = false;
	/// <summary>
	/// Input mode: 2 while the exit prompt is up, 5 while the slider is being dragged, 3 for the
	/// one frame in which the prompt is dismissed, and 0 for normal taps and swipes.
	/// </summary>
	int security = 0;

	/// <summary>
	/// Must run before Update, since Update relies on overlay, GlobalStore and linepoint being
	/// found here.
	/// </summary>
	public virtual void Start() {
		Time.timeScale = 1;
		overlay = GameObject.Find("overlay");
		overlay.renderer.enabled = true;
		// Fades the overlay from its scene colour to fully transparent over one second, which also
		// re-enables swipes once alpha reaches 0.
		Go.to(overlay.transform, 1, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0)));
		GlobalStore = (DontDestroy)GameObject.Find("GlobalStore").GetComponent(typeof(DontDestroy));
		// PlayerPrefs returns 0 for missing keys, so a first launch starts with no played levels
		// and a sensitivity of 0, which is corrected further down.
		GlobalStore.played_levels = PlayerPrefs.GetInt("played_levels");
		GlobalStore.control_sensitivity = PlayerPrefs.GetFloat("control_sensitivity");
		
		float new_x;
		Vector3 new_pos;
		
		// World x of the right screen edge; widgets below are pinned to it or mirrored across the
		// camera centre, so the layout follows the aspect ratio.
		float cam_view_right_bound = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		new_x = cam_view_right_bound;
		new_pos = GameObject.Find("corner").transform.position;
		new_pos.x = new_x;
		GameObject.Find("corner").transform.position = new_pos;
		
		// Negating the right edge gives the left edge, so rate_app sits 5.5 * physic_koef inside
		// the left side while props_s sits the same distance inside the right side.
		new_x = (-Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x) + 5.5f * GlobalStore.physic_koef;
		new_pos = GameObject.Find("rate_app").transform.position;
		new_pos.x = new_x;
		GameObject.Find("rate_app").transform.position = new_pos;
		
		new_x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - 5.5f * GlobalStore.physic_koef;
		new_pos = GameObject.Find("props_s").transform.position;
		new_pos.x = new_x;
		GameObject.Find("props_s").transform.position = new_pos;
		
		// Stretches the background horizontally in proportion to the visible half-width.
		new_x = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x) / (2.5f * GlobalStore.physic_koef);
		new_pos = GameObject.Find("back1").transform.localScale;
		new_pos.x = new_x;
		GameObject.Find("back1").transform.localScale = new_pos;
		
		new_x = Camera.main.transform.position.x;
		new_pos = GameObject.Find("exitpromt").transform.position;
		new_pos.x = new_x;
		GameObject.Find("exitpromt").transform.position = new_pos;
		
		// Caps progress at max_levels - 1 so the "next level" button lookup after the loops,
		// played_levels + 1, never goes past the last button.
		if (GlobalStore.played_levels >= GlobalStore.max_levels) GlobalStore.played_levels = GlobalStore.max_levels - 1;
		
		#region level_buttons
		GameObject level_name;
		float new_level_score;

		// First greys every level number; the next loop whitens only the unlocked ones.
		for (int i = 1; i <= GlobalStore.max_levels; i ++) {
			level_name = GameObject.Find("but_lev_" + i);
			FindChild(level_name, "number").renderer.material.color = Color.gray;
		}
		
		// Stars by saved score: 0.3 lights one star, 0.7 lights two, exactly 1 lights three, and 0
		// (never saved) or anything above 1 lights none.
		for (int j = 1; j <= GlobalStore.played_levels; j ++) {
			level_name = GameObject.Find("but_lev_" + j);
			new_level_score = PlayerPrefs.GetFloat("level_score_" + j);
			FindChild(level_name, "glow_red").renderer.enabled = false;
			FindChild(level_name, "number").renderer.material.color = Color.white;
			if (new_level_score < 0.5f && new_level_score > 0) FindChild(level_name, "star_glow_1").renderer.enabled = true;
			if (new_level_score >= 0.5f && new_level_score < 1) {
				FindChild(level_name, "star_glow_1").renderer.enabled = true; 
				FindChild(level_name, "star_glow_2").renderer.enabled = true;
			}
			if (new_level_score == 1) {
				FindChild(level_name, "star_glow_1").renderer.enabled = true; 
				FindChild(level_name, "star_glow_2").renderer.enabled = true;
				FindChild(level_name, "star_glow_3").renderer.enabled = true;
			}
		}
		// The level after the last played one is also unlocked, so with played_levels 3 buttons 1
		// to 4 lose their red glow.
		FindChild(GameObject.Find("but_lev_" + (GlobalStore.played_levels + 1)), "glow_red").renderer.enabled = false;
		FindChild(GameObject.Find("but_lev_" + (GlobalStore.played_levels + 1)), "number").renderer.material.color = Color.white;
		#endregion
		// All three control icons start black and the branch matching the saved type turns one
		// white and shows its glow.
		GameObject.Find("control_gyro").renderer.material.color = Color.black;
		GameObject.Find("control_keys").renderer.material.color = Color.black;
		GameObject.Find("control_joystik").renderer.material.color = Color.black;
		if (PlayerPrefs.GetString("control_type") == "keys") {
			GameObject.Find("glow_accel").renderer.enabled = false;
			GameObject.Find("glow_joy").renderer.enabled = false;
			GameObject.Find("glow_keys").renderer.enabled = true;
			GameObject.Find("control_keys").renderer.material.color = Color.white;
			GlobalStore.control_type = "keys";
		}
		
		// An empty string is what GetString returns when the key was never saved, so accelerometer
		// is the default choice.
		if (PlayerPrefs.GetString("control_type") == "accel" || PlayerPrefs.GetString("control_type") == "") {
			GameObject.Find("glow_accel").renderer.enabled = true;
			GameObject.Find("glow_keys").renderer.enabled = false;
			GameObject.Find("glow_joy").renderer.enabled = false;
			GameObject.Find("control_gyro").renderer.material.color = Color.white;
			GlobalStore.control_type = "accel";
		}
		if (PlayerPrefs.GetString("control_type") == "joy") {
			GameObject.Find("glow_accel").renderer.enabled = false;
			GameObject.Find("glow_keys").renderer.enabled = false;
			GameObject.Find("glow_joy").renderer.enabled = true;
			GameObject.Find("control_joystik").renderer.material.color = Color.white;
			GlobalStore.control_type = "joy";
		}
		linepoint = GameObject.Find("line_point");
		// A stored 0 means no value was saved yet; 1 is the neutral sensitivity.
		if (GlobalStore.control_sensitivity == 0) GlobalStore.control_sensitivity = 1; 
		// Inverse of the mapping in Update: sensitivity 1 puts the knob at x 0, and 1.75 puts it
		// at 0.15.
		new_x = (GlobalStore.control_sensitivity - 1) / 5;
		new_pos = linepoint.transform.localPosition;
		new_pos.x = new_x;
		linepoint.transform.localPosition = new_pos;

		// On square screens the level pages and settings panel are shrunk and shifted right by 10
		// units so they fit.
		if (Screen.width == Screen.height) {
			float sc_new_x;
			Vector3 sc_new_pos;

			sc_new_x = 0.75f;
			sc_new_pos = GameObject.Find("levels_1").transform.localScale;
			sc_new_pos.x = sc_new_x;
			GameObject.Find("levels_1").transform.localScale = sc_new_pos;
			sc_new_x = 0.75f;
			sc_new_pos = GameObject.Find("levels_1").transform.localScale;
			sc_new_pos.y = sc_new_x;
			GameObject.Find("levels_1").transform.localScale = sc_new_pos;
			new_x = GameObject.Find("levels_1").transform.position.x + 10;
			new_pos = GameObject.Find("levels_1").transform.position;
			new_pos.x = new_x;
			GameObject.Find("levels_1").transform.position = new_pos;

			sc_new_x = 0.75f;
			sc_new_pos = GameObject.Find("levels_2").transform.localScale;
			sc_new_pos.x = sc_new_x;
			GameObject.Find("levels_2").transform.localScale = sc_new_pos;
			sc_new_x = 0.75f;
			sc_new_pos = GameObject.Find("levels_2").transform.localScale;
			sc_new_pos.y = sc_new_x;
			GameObject.Find("levels_2").transform.localScale = sc_new_pos;
			new_x = GameObject.Find("levels_2").transform.position.x + 10;
			new_pos = GameObject.Find("levels_2").transform.position;
			new_pos.x = new_x;
			GameObject.Find("levels_2").transform.position = new_pos;
			
			sc_new_x = 0.65f;
			sc_new_pos = GameObject.Find("Properties").transform.localScale;
			sc_new_pos.x = sc_new_x;
			GameObject.Find("Properties").transform.localScale = sc_new_pos;
			sc_new_x = 0.65f;
			sc_new_pos = GameObject.Find("Properties").transform.localScale;
			sc_new_pos.y = sc_new_x;
			GameObject.Find("Properties").transform.localScale = sc_new_pos;
			new_x = GameObject.Find("Properties").transform.position.x + 10;
			new_pos = GameObject.Find("Properties").transform.position;
			new_pos.x = new_x;
			GameObject.Find("Properties").transform.position = new_pos;
		}
		
		////////////////анимации////////////////
		Transform moving_title = GameObject.Find("logo").transform;//8.983036
		// Slides the title pieces to their resting heights with staggered delays of 0.5, 0.7 and
		// 0.8 seconds; the settings-close handlers below tween to the same heights.
		Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, 8.983036f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut).setDelay(0.5f));

		moving_title = GameObject.Find("touch").transform;//-6.454659
		Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -6.454659f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut).setDelay(0.7f));

		moving_title = GameObject.Find("copyright").transform;//-27.90076
		Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -27.90076f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut).setDelay(0.8f));
	}//устанавливаем все параметры сцены(однократно)
	
	
	
	/// <summary>
	/// Order matters: the slider and exit-prompt handlers update security before the security == 0
	/// block, and security 3 is reset only at the end, so a tap that dismisses the prompt cannot
	/// also act as a menu tap in that frame.
	/// </summary>
	public virtual void Update () {
		
		if (Input.GetMouseButton(0)) {

			ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Drag starts only within 5.5 units of the knob and never while the exit prompt is up.
			if (security != 2 && Vector3.Distance(ray, linepoint.transform.position) < 5.5f) {
				Vector3 new_pos;
				float new_x;

				new_x = ray.x;
				new_pos = linepoint.transform.position;
				new_pos.x = new_x;
				linepoint.transform.position = new_pos;

				// Clamps the knob to local x between -0.15 and 0.15 after moving it to the
				// pointer.
				if (linepoint.transform.localPosition.x < -0.15f) {
					new_x = -0.15f;
					new_pos = linepoint.transform.localPosition;
					new_pos.x = new_x;
					linepoint.transform.localPosition = new_pos;
				}
				if (linepoint.transform.localPosition.x > 0.15f) {
					new_x = 0.15f;
					new_pos = linepoint.transform.localPosition;
					new_pos.x = new_x;
					linepoint.transform.localPosition = new_pos;
				}
				// Example: knob at local x -0.15 gives 1 + (-0.75) = 0.25, at 0.15 gives 1.75, so
				// sensitivity stays in [0.25, 1.75].
				GlobalStore.control_sensitivity = 1 + linepoint.transform.localPosition.x * 5;
				PlayerPrefs.SetFloat("control_sensitivity", GlobalStore.control_sensitivity);
				// Mode 5 keeps the drag from being read as a swipe or tap until the button is
				// released.
				security = 5;
			}

			
		}
		
		// Re-read from PlayerPrefs every frame, so GlobalStore mirrors the saved flag whenever it
		// changes.
		if (PlayerPrefs.GetInt("levels") == 1) GlobalStore.levelsunlocked = true;
		else GlobalStore.levelsunlocked = false;
		
		if (Input.GetMouseButtonDown(0)) {
			if (security == 1) Application.Quit();
			// Press position for the swipe threshold of 50 px and the tap threshold of 10 px.
			oldx = Input.mousePosition.x;
		}
		
		if (Input.GetMouseButtonUp(0)) {
			// Ends a slider drag on release.
			if (security == 5) security = 0;
			if (security == 2) {
				// Prompt answer by screen half: a release on the left half quits, one on the right
				// half closes the prompt.
				if (Input.mousePosition.x - Screen.width / 2 < 0) AppQuit();
				else {
					// The renderer is switched off only after the one-second delay, once the
					// slide-out tween has finished.
					Invoke("ExitPromtHide", 1);
					Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
					Go.to(moving_exitpromt, 0.5f, new GoTweenConfig().position( new Vector3(moving_exitpromt.position.x, -15, moving_exitpromt.position.z)	).setEaseType(GoEaseType.QuadInOut));//anim
					Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0)));
					// Mode 3 blocks the security == 0 block for the rest of this frame, so the
					// same release is not also taken as a menu tap.
					security = 3;
				}

			}
		}
		
		// Escape toggles the exit prompt: it hides the prompt if shown, otherwise it drops it in
		// from y 15 to 0 and dims the overlay to 0.7 alpha.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (security == 2) {
				Invoke("ExitPromtHide", 1);
				Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
				Go.to(moving_exitpromt, 0.5f, new GoTweenConfig().position( new Vector3(moving_exitpromt.position.x, -15, moving_exitpromt.position.z) ).setEaseType(GoEaseType.QuadInOut));//anim
				Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0)));
				security = 3;
			} else {
				click_sound.Play();
				GameObject.Find("exitpromt").renderer.enabled = true;
				Vector3 new_pos;
				int new_y;

				new_y = 15;
				new_pos = GameObject.Find("exitpromt").transform.position;
				new_pos.y = new_y;
				GameObject.Find("exitpromt").transform.position = new_pos;

				Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
				Go.to(moving_exitpromt, 0.5f, new GoTweenConfig().position( new Vector3(moving_exitpromt.position.x, 0, moving_exitpromt.position.z) ).setEaseType(GoEaseType.QuadInOut));//anim
				Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0.7f)));
				security = 2;
			}
		}

		// Swipes and taps run only in normal mode, with no prompt, slider drag or dismissal frame
		// in progress.
		if (security == 0) {
			// Swipe right of more than 50 px, allowed only while the overlay is fully clear and
			// the settings panel is not open at x 0.
			if (Input.GetMouseButton(0)) if (Input.mousePosition.x - oldx > 50) if (overlay.renderer.material.color.a == 0) if (GameObject.Find("Properties").transform.position.x != 0) {
				// Exact comparisons with the resting x positions 0, -132 and -264 mean only a menu
				// sitting at one of those positions reacts: -132 goes back to the title at 0 and
				// -264 goes back to -132.
				if (transform.localPosition.x == -132) {
					Transform moving = gameObject.transform;
					Go.to(moving, 1, new GoTweenConfig().position( new Vector3(0, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));//anim
					moving = GameObject.Find("pages").transform;
					Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(moving.position.x, -8, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));//anim
					state = 0;
				}
				if (transform.localPosition.x == -264) {
					Transform moving = gameObject.transform;
					Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(-132, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
					// Page dots switch halfway through the one-second slide.
					Invoke("PageFlip1", 0.5f);
				}
			}
			
			// Swipe left moves from the first level page at -132 to the second at -264; there is
			// no page past -264.
			if (Input.GetMouseButton(0)) if (Input.mousePosition.x - oldx < -50) if (overlay.renderer.material.color.a == 0) if (GameObject.Find("Properties").transform.position.x != 0) if (transform.localPosition.x == -132) {
				Transform moving = gameObject.transform;
				Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(-264, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
				Invoke("PageFlip2", 0.5f);
			}

			
			if (Input.GetMouseButtonUp(0)) {
				// Under 10 px of horizontal travel counts as a tap rather than a swipe.
				if (Mathf.Abs(oldx - Input.mousePosition.x) < 10) {
					// Takes the nearest "Selector" object, and the 6.5-unit distance check decides
					// whether the tap actually hit it.
					GameObject touchedObj = GetNearestTaggedObject("Selector", ray);//находим объект, по которому мы тапнули в данный момент
					
					if (ray.x != 0) // и если первое касание экрана не было слишком далеко(в бок) от кнопки, то:
						if (Vector3.Distance(ray, touchedObj.transform.position) < 6.5f) {

						// The corner button opens the same exit prompt as Escape and switches to
						// mode 2.
						if (touchedObj.name == "corner") {
							click_sound.Play();
							GameObject.Find("exitpromt").renderer.enabled = true;
							Vector3 new_pos;
							int new_y;
							
							new_y = 15;
							new_pos = GameObject.Find("exitpromt").transform.position;
							new_pos.y = new_y;
							GameObject.Find("exitpromt").transform.position = new_pos;
							
							Transform moving_exitpromt = GameObject.Find("exitpromt").transform;
							Go.to(moving_exitpromt, 0.5f, new GoTweenConfig().position( new Vector3(moving_exitpromt.position.x, 0, moving_exitpromt.position.z) ).setEaseType(GoEaseType.QuadInOut));//anim
							Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0.7f)));
							security = 2;
						}
						else if (touchedObj.name == "props_s") {
							// Opens settings by sliding the title pieces off screen and moving
							// Properties to x 0; that position is what blocks swipes and
							// level-page opening until a control type is chosen.
							click_sound.Play();
							Transform moving_title = GameObject.Find("logo").transform;
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, 36, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("touch").transform;
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -34.40955f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("copyright").transform;
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -39.59958f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							Transform moving = GameObject.Find("pages").transform;
							Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(moving.position.x, -8, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving = GameObject.Find("Properties").transform;
							Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(0, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));

						}
						else if (touchedObj.name == "control_gyro") {
							// Each control choice repeats the same close sequence: titles back to
							// their Start heights, Properties out to x 100, glows and icon colours
							// updated, and the choice saved.
							click_sound.Play();
							state = 0;
							GlobalStore.control_type = "accel";
							Transform moving_title = GameObject.Find("logo").transform;//8.983036
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, 8.983036f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("touch").transform;//-6.454659
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -6.454659f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("copyright").transform;//-27.90076
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -27.90076f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							GameObject.Find("glow_accel").renderer.enabled = true;
							GameObject.Find("glow_keys").renderer.enabled = false;
							GameObject.Find("glow_joy").renderer.enabled = false;

							GameObject.Find("control_gyro").renderer.material.color = Color.white;
							GameObject.Find("control_keys").renderer.material.color = Color.black;
							GameObject.Find("control_joystik").renderer.material.color = Color.black;
							Transform moving = GameObject.Find("Properties").transform;
							Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(100, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
							
							PlayerPrefs.SetString("control_type", "accel");
							// Save writes to disk right away so the choice survives an abrupt
							// exit.
							PlayerPrefs.Save();
						}
						else if (touchedObj.name == "control_keys") {
							click_sound.Play();
							state = 0;
							GlobalStore.control_type = "keys";
							Transform moving_title = GameObject.Find("logo").transform;//8.983036
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, 8.983036f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("touch").transform;//-6.454659
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -6.454659f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("copyright").transform;//-27.90076
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -27.90076f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							GameObject.Find("glow_accel").renderer.enabled = false;
							GameObject.Find("glow_keys").renderer.enabled = true;
							GameObject.Find("glow_joy").renderer.enabled = false;
							GameObject.Find("control_gyro").renderer.material.color = Color.black;
							GameObject.Find("control_keys").renderer.material.color = Color.white;
							GameObject.Find("control_joystik").renderer.material.color = Color.black;
							Transform moving = GameObject.Find("Properties").transform;
							Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(100, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
							PlayerPrefs.SetString("control_type", "keys");
							PlayerPrefs.Save();
						}
						else if (touchedObj.name == "control_joystik") {
							click_sound.Play();
							state = 0;
							GlobalStore.control_type = "joy";
							Transform moving_title = GameObject.Find("logo").transform;//8.983036
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, 8.983036f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("touch").transform;//-6.454659
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -6.454659f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							moving_title = GameObject.Find("copyright").transform;//-27.90076
							Go.to(moving_title, 1, new GoTweenConfig().localPosition( new Vector3(moving_title.position.x, -27.90076f, moving_title.position.z) ).setEaseType(GoEaseType.QuadInOut));
							GameObject.Find("glow_accel").renderer.enabled = false;
							GameObject.Find("glow_keys").renderer.enabled = false;
							GameObject.Find("glow_joy").renderer.enabled = true;
							GameObject.Find("control_gyro").renderer.material.color = Color.black;
							GameObject.Find("control_keys").renderer.material.color = Color.black;
							GameObject.Find("control_joystik").renderer.material.color = Color.white;
							Transform moving = GameObject.Find("Properties").transform;
							Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(100, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
							
							PlayerPrefs.SetString("control_type", "joy");
							PlayerPrefs.Save();
						}
						
						else if (touchedObj.name.Substring(0,7) == "but_lev") {
							// The level number is read from the button's TextMesh, so the label
							// text must parse as an integer or int.Parse throws.
							TextMesh t_text = (TextMesh)touchedObj.GetComponentInChildren(typeof(TextMesh));
							GlobalStore.current_level = int.Parse(t_text.text);
							
							// A level starts only on the levels page (state 1) and only if its red
							// glow is off, which Start set for unlocked levels.
							if (touchedObj.name.Substring(0,7) == "but_lev" && state == 1 && FindChild(touchedObj, "glow_red").renderer.enabled == false) {
								state = 2;
								
								Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 1)));
								click_sound.Play();
								// The 0.7 s delay lets the 0.5 s fade to black finish before the
								// Game scene loads.
								Invoke("DoTest", 0.7f);
								
							}
						}
						
					}
					else {
						// A tap that hit no button opens the level page, but only from the title
						// with settings closed.
						if (state == 0) {
							if (GameObject.Find("Properties").transform.position.x != 0) {

								click_sound.Play();
								Transform moving = gameObject.transform;
								Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(-132, moving.position.y, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));
								moving = GameObject.Find("pages").transform;
								Go.to(moving, 1, new GoTweenConfig().localPosition( new Vector3(moving.position.x, 0, moving.position.z) ).setEaseType(GoEaseType.QuadInOut));

								// Resets the shared selection before the level page is shown.
								GlobalStore.current_heli = 0;
								state = 1;
							}
						}

					}
				}
			}
		}
		// Clears the one-frame dismissal mode so the next frame takes input normally.
		if (security == 3) security = 0;
	}//все действия и взаимодействия пользователя
	
	/// <summary>
	/// Called by Invoke after the level-start fade.
	/// </summary>
	public virtual void DoTest() {
		Application.LoadLevel("Game");
	}
	
	public virtual void AppQuit() {
		Application.Quit();
	}
	
	/// <summary>
	/// Skips hiding if security is no longer 0, for example when the prompt was reopened during the
	/// one-second delay.
	/// </summary>
	public virtual void ExitPromtHide() {
		if (security == 0) GameObject.Find("exitpromt").renderer.enabled = false;
	}
	
	/// <summary>
	/// Marks the first page dot; PageFlip2 does the reverse for the second page.
	/// </summary>
	public virtual void PageFlip1() {
		GameObject.Find("point1g").renderer.enabled = true;
		GameObject.Find("point2g").renderer.enabled = false;
	}
	
	public virtual void PageFlip2() {
		GameObject.Find("point1g").renderer.enabled = false;
		GameObject.Find("point2g").renderer.enabled = true;
	}
	
	#region Tags Support
	/// <summary>
	/// Returns the tagged object closest to pos in the XY plane, or null when none has the tag; on
	/// equal distance the first one found is kept.
	/// </summary>
	public virtual GameObject GetNearestTaggedObject(string searchTag, Vector3 pos)
	{
		float smallestSqrMagnitude = Mathf.Infinity;
		GameObject outObj = null;
		// Z is zeroed on both sides so depth differences between the camera ray and the buttons do
		// not affect the choice.
		pos.z = 0;

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(searchTag))
		{
			Vector3 objectPos = obj.transform.position;
			objectPos.z = 0;
			
			float sqrMagn = (objectPos - pos).sqrMagnitude;
			
			if (sqrMagn < smallestSqrMagnitude) 
			{
				outObj = obj;
				smallestSqrMagnitude = sqrMagn;
			}
		}
		
		return outObj;
	}
	#endregion
	
	/// <summary>
	/// Searches the parent itself first, then its active descendants in GetComponentsInChildren
	/// order, returning the first name match or null.
	/// </summary>
	public static GameObject FindChild(GameObject parent, string name) {
		if (parent.name == name) return parent;
		Component[] foundt = parent.GetComponentsInChildren(typeof(Transform));
		foreach (Transform childt in foundt) {
			if(childt.name == name)
				return childt.gameObject;
		}
		return null;
	}//возвращает дочерний объект по заданному имени
	
	/// <summary>
	/// Turns off every renderer on the parent and its active descendants, skipping objects without
	/// one; ShowAll below turns them back on the same way.
	/// </summary>
	public virtual void HideAll(GameObject parent) {
		Component[] foundt = parent.GetComponentsInChildren(typeof(Transform));
		foreach (Transform childt in foundt) {
			if(childt.gameObject.renderer)
				childt.gameObject.renderer.enabled = false;
		}
	}

	public virtual void ShowAll(GameObject parent) {
		Component[] foundt = parent.GetComponentsInChildren(typeof(Transform));
		foreach (Transform childt in foundt) {
			if(childt.gameObject.renderer)
				childt.gameObject.renderer.enabled = true;
		}
	}

}
