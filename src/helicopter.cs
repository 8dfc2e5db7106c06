/*
 * Flies a player helicopter and runs one level. Update turns keys, on-screen buttons, touch or
 * joystick input into a sideways speed and a lift value, and FixedUpdate turns those into
 * rigidbody forces. FixedUpdate also hooks boxes on a spring-jointed rope, drops them into slots
 * and checks for the win. Working state (current box, carried box, target slot) lives in fields,
 * while damage, settings and level progress live in the DontDestroy GlobalStore. ScanForTarget
 * runs once a second from Start to pick the nearest box or slot and to collect bonus objects. Once
 * damage reaches the helicopter's maximum, Update replaces it with exploding parts, and
 * playDestroyAnim shows the end menu three seconds later unless the level was already won.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[Serializable]
public class helicopter : MonoBehaviour
{
    /// <summary>
    /// Rope joint: FixedUpdate sets maxDistance to 9.5 times physic_koef while a box is within
    /// reach, and sets both distances to 0 when there is no box in reach, on release and on
    /// placement.
    /// </summary>
    public SpringJoint tros;

    /// <summary>
    /// Sideways drive. Update multiplies it by 0.9 every frame and then adds key input, or
    /// overwrites it in joystick mode. FixedUpdate scales it by 700 into a horizontal force.
    /// </summary>
    private float speed;
    /// <summary>
    /// Extra lift, reset to 0 at the start of every Update. It is 1 while thrust is held, or the
    /// clamped joystick sum in joystick mode, and FixedUpdate multiplies it by 500.
    /// </summary>
    private float speedup;
    /// <summary>
    /// Scratch vector reused by FixedUpdate for every marker position and lever arm, so no value in
    /// it survives between steps.
    /// </summary>
    private Vector3 inputVector;

    /// <summary>
    /// X position at the last facing check. 0 counts as not yet sampled, so the first move over 2
    /// units only records a position.
    /// </summary>
    private float oldhx;
    private GameObject button_up;
    private GameObject button_right;
    private GameObject button_left;
    private GameObject joy_left;
    private GameObject joy_right;
    private GameObject kruk;
    private GameObject tros_1;
    private GameObject tros_2;
    /// <summary>
    /// Line drawn in LateUpdate from the carried box to point3.
    /// </summary>
    private LineRenderer kruk_3b;
    /// <summary>
    /// Second hook collider. It is enabled once the carried box lines up with the hook, and
    /// disabled again on release and in placeBox.
    /// </summary>
    private GameObject kruk_col;
    private GameObject dest_heli;

    private GameObject heli3d;
    private GameObject heli_rotate;
    private GameObject heli_side;
    private GameObject iskry;

    private GameObject target;
    private GameObject target_in;
    /// <summary>
    /// Box currently hanging on the hook, or null. While it is set, ScanForTarget looks for slots
    /// instead of boxes.
    /// </summary>
    private GameObject getted_box;
    private GameObject overlay;
    private GameObject finish;
    /// <summary>
    /// Set once when the win fires, so the win block and CheckBonus's scoring run only one time.
    /// </summary>
    public bool is_finished = false;
    private GameObject[] boxinar;

    /// <summary>
    /// Marker objects repositioned every physics step relative to the helicopter, the rope end and
    /// the hook. point3 is also the upper end of the carried-box line.
    /// </summary>
    private GameObject point0;
    private GameObject point1;
    private GameObject point2;
    private GameObject point3;
    private GameObject point4;

    /// <summary>
    /// Shared store for settings (control_type, control_sensitivity, physic_koef), damage, state
    /// and level numbers.
    /// </summary>
    private DontDestroy GlobalStore;

    public AudioSource rotor_sound;
    public AudioSource get_sound;
    public AudioSource star_sound;
    public AudioSource win_sound;
    public AudioSource electro_sound;

    /// <summary>
    /// Target pitch for the rotor sound. It starts at 0.8 and is only ever raised to 1, on the
    /// first thrust input. FixedUpdate then steps the real pitch toward it.
    /// </summary>
    private float rotor_pitch = 0.8f;
    /// <summary>
    /// Set on the win. It stops steering and the win check, and swaps the lift forces for a
    /// downward pull.
    /// </summary>
    private bool endgame = false;

    /// <summary>
    /// LineRenderer on this object. It is shown only in side view and only while the helicopter is
    /// not destroyed.
    /// </summary>
    private LineRenderer fuelrender;

    private int aa;

    private int touchtimer = 0;

    private float slow = 1;

    private GameObject bonus;

    public void  Start ()
    {
        // Pause sets the time scale to 0, so it is restored here on every load.
        Time.timeScale = 1;
        overlay = GameObject.Find("overlay");
        // The overlay starts visible. DoTest fades it out after one second and OverlayOFF hides it
        // one second after that.
        overlay.renderer.enabled = true;

        GlobalStore = (DontDestroy)GameObject.Find("GlobalStore").GetComponent( typeof(DontDestroy) );

        heli3d = GameObject.Find("heli3D1");
        heli_side = GameObject.Find("heli_side");
        // Starts in side view. Update swaps the side sprite and the 3D model from the yaw of
        // rotatepoint.
        heli3d.SetActive(false);

        heli_rotate = GameObject.Find("rotatepoint");
        iskry = GameObject.Find("iskry");

        button_up = GameObject.Find("button_up");
        button_right = GameObject.Find("button_right");
        button_left = GameObject.Find("button_left");

        joy_left = GameObject.Find("joy_left");
        joy_right = GameObject.Find("joy_right");

        kruk = GameObject.Find("kruk");

        tros_1 = GameObject.Find("tros_1");
        tros_2 = GameObject.Find("tros_2");

        kruk_3b = (LineRenderer)GameObject.Find("kruk3_b").GetComponent( "LineRenderer" );

        kruk_col = GameObject.Find("kruk_col");

        point0 = GameObject.Find("0");
        point1 = GameObject.Find("1");
        point2 = GameObject.Find("2");
        point3 = GameObject.Find("3");
        point4 = GameObject.Find("4");

        fuelrender = (LineRenderer)this.GetComponent( "LineRenderer" );

        // Starts at time 0 and repeats every second, so target, target_in and bonus change at most
        // once a second.
        InvokeRepeating("ScanForTarget", 0, 1);

        Invoke("DoTest", 1);

        // Fades the rotor volume from 0 to 0.3 over four seconds.
        StartCoroutine_Auto(FadeAudio(4, Fade.In));

    }

    public  void DoTest ()
    {
        Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0), GoMaterialColorType.Color, false));
        // finish is only looked up here, so the steering and win block in FixedUpdate stays off
        // for the first second.
        finish = GameObject.Find("finish");
        Invoke("OverlayOFF", 1);
    }

    public  void OverlayOFF ()
    {
        overlay.renderer.enabled = false;
    }

    public void  Update ()
    {
        // With no input, speed decays geometrically: 2 becomes about 0.70 after ten frames.
        speed = speed * 0.9f;
        speedup = 0;

        // ABILITIES

        if (Input.GetKey(KeyCode.RightArrow) || button_right.transform.localScale.x == 14)
        {
            // The cap is checked before adding, and decay runs first each frame. Holding the key
            // settles where s = 0.9s + 0.1k, so speed tends to k (the sensitivity). The ±2 cap
            // only bites when the sensitivity is above 2.
            if (speed < 2)
            {
                speed += 0.1f*GlobalStore.control_sensitivity;
            }
            // A button counts as held only when its x scale is exactly 14. Writing 13 back means
            // it must be set to 14 again to count on the next frame.
            Vector3 scale_right = button_right.transform.localScale;
            scale_right.x = 13;
            button_right.transform.localScale = scale_right;
        }
        if (Input.GetKey(KeyCode.LeftArrow) || button_left.transform.localScale.x == 14)
        {
            if (speed > -2)
            {
                speed -= 0.1f*GlobalStore.control_sensitivity;
            }
            Vector3 scale_left = button_left.transform.localScale;
            scale_left.x = 13;
            button_left.transform.localScale = scale_left;
        }
        if (Input.GetKey(KeyCode.UpArrow) || button_up.transform.localScale.x == 14)
        {
            // Thrust pins speedup at 1. The rotor sound target is raised once and never lowered.
            speedup = 1;
            if (rotor_pitch < 1.0f)
            {
                rotor_pitch = 1;
            }
            Vector3 scale_up = button_up.transform.localScale;
            scale_up.x = 13;
            button_up.transform.localScale = scale_up;
        }

        if (Input.touchCount > 0 && GlobalStore.control_type == "accel")
        {
            // In accelerometer mode, any first touch with a tap count gives full lift. Sideways
            // control for this mode comes from the tilt in FixedUpdate.
            if (Input.GetTouch(0).tapCount > 0)
            {
                speedup = 1;
                if (rotor_pitch < 1.0f)
                {
                    rotor_pitch = 1;
                }
            }
        }

        if (GlobalStore.control_type == "joy")
        {
            // Each stick's y scale above 13 adds lift and the total is clamped at 0. For example,
            // 14.5 and 13 give 1.5.
            speedup = (joy_left.transform.localScale.y - 13) + (joy_right.transform.localScale.y - 13);
            if (speedup < 0)
            {
                speedup = 0;
            }

            // Overwrites rather than adds to speed, so the ±2 cap does not apply. For example, x
            // scales 14 and 12.5 give (1 - 0.5) times the sensitivity, which is 0.5 times it.
            speed = ((joy_left.transform.localScale.x - 13) + (joy_right.transform.localScale.x - 13))*GlobalStore.control_sensitivity;
            if (rotor_pitch < 1.0f)
            {
                rotor_pitch = 1;
            }
        }

        // Facing is rechecked only after more than 2 units of horizontal travel. localRotation.y
        // is a quaternion component, near 1 when turned 180 degrees and near 0 when facing
        // forward, so each tween starts only if the model is not already turned that way.
        if (Mathf.Abs(oldhx - transform.position.x) > 2)
        {
            if (oldhx != 0)
            {
                if (oldhx < transform.position.x && heli_rotate.transform.localRotation.y > 0.9f)
                {
                    Go.to(heli_rotate.transform, 1, new GoTweenConfig().localRotation(new Vector3(0, 0.1f, 0), false).setEaseType(GoEaseType.QuadInOut));
                }

                if (oldhx > transform.position.x && heli_rotate.transform.localRotation.y < 0.1f)
                {
                    Go.to(heli_rotate.transform, 1, new GoTweenConfig().localRotation(new Vector3(0, 179.9f, 0), false).setEaseType(GoEaseType.QuadInOut));
                }
            }

            oldhx = transform.position.x;
        }

        // Yaw within a degree of 0 or past 179 shows the flat side sprite, and 2 to 178 shows the
        // 3D model. The 1–2 and 178–179 bands change nothing and keep the previous view.
        if (heli_rotate.transform.localEulerAngles.y < 1 || heli_rotate.transform.localEulerAngles.y > 179)
        {
            heli_side.SetActive(true);
            heli3d.SetActive(false);
            // Damage 1000 marks the crashed state, in which the fuel line stays hidden.
            if (GlobalStore.damage != 1000)
            {
                fuelrender.enabled = true;
            }
        }
        if (heli_rotate.transform.localEulerAngles.y > 2 && heli_rotate.transform.localEulerAngles.y < 178)
        {
            heli_side.SetActive(false);
            heli3d.SetActive(true);
            fuelrender.enabled = false;
        }

        if (getted_box != null)
        {
            float angle = 0;
            // The angle is measured only while the box still hangs on its hinge and the extra
            // collider is off. Otherwise it stays 0 and the collider is enabled at once.
            if (getted_box.hingeJoint != null && !kruk_col.collider.enabled)
            {
                angle = Quaternion.Angle(getted_box.transform.rotation, kruk.transform.rotation);
            }
            if (angle < 15)
            {
                kruk_col.collider.enabled = true;
            }
        }

        // Setting damage to 1000 makes this block run once, and also stops the damage drain below
        // and the tilt penalty in FixedUpdate.
        if (GlobalStore.damage >= GlobalStore.curhelimaxdamage && GlobalStore.damage != 1000)
        {
            GlobalStore.damage = 1000;
            fuelrender.enabled = false;

            GameObject obj_part1 = GameObject.Find("heli_destroy_1");
            GameObject obj_part2 = GameObject.Find("heli_destroy_2");
            GameObject obj_part3 = GameObject.Find("heli_destroy_3");
            GameObject obj_part4 = GameObject.Find("heli_destroy_4");
            GameObject obj_part5 = GameObject.Find("heli_destroy_5");

            dest_heli = GameObject.Find("heli_destroy");
            Vector3 dest_heli_pos = transform.position;
            dest_heli.transform.position = dest_heli_pos;

            // The helicopter and hook are frozen kinematic while the five debris pieces are shown,
            // made dynamic and thrown outward (force 10000, radius 10) from the helicopter's
            // position.
            transform.rigidbody.isKinematic= true;
            kruk.rigidbody.isKinematic= true;

            obj_part1.renderer.enabled= true;
            obj_part2.renderer.enabled= true;
            obj_part3.renderer.enabled= true;
            obj_part4.renderer.enabled= true;
            obj_part5.renderer.enabled= true;

            obj_part1.rigidbody.isKinematic= false;
            obj_part2.rigidbody.isKinematic= false;
            obj_part3.rigidbody.isKinematic= false;
            obj_part4.rigidbody.isKinematic= false;
            obj_part5.rigidbody.isKinematic= false;

            obj_part1.rigidbody.AddExplosionForce(10000, dest_heli_pos, 10);
            obj_part2.rigidbody.AddExplosionForce(10000, dest_heli_pos, 10);
            obj_part3.rigidbody.AddExplosionForce(10000, dest_heli_pos, 10);
            obj_part4.rigidbody.AddExplosionForce(10000, dest_heli_pos, 10);
            obj_part5.rigidbody.AddExplosionForce(10000, dest_heli_pos, 10);

            // After 0.1 s moveHeliOut lifts the frozen helicopter to y 100. After 3 s
            // playDestroyAnim shows the menu.
            Invoke("moveHeliOut", 0.1f);

            GameObject.Find("explosion").renderer.enabled = true;

            dest_heli.animation.Play("explosion_anim");
            GameObject.Find("crash_sound").audio.Play();
            StartCoroutine_Auto(FadeAudio(1, Fade.Out));
            Invoke("playDestroyAnim", 3);
        }

        // Damage drains by 1 per frame while the spark renderer is hidden, so the rate follows the
        // frame rate. For example, a value of 50 takes 50 frames to clear.
        if (GlobalStore.damage != 1000 && !iskry.renderer.enabled && GlobalStore.damage > 0)
        {
            GlobalStore.damage = GlobalStore.damage - 1;
        }
    }

    public  void Pause ()
    {
        // Freezes physics and timed calls. Start sets the scale back to 1.
        Time.timeScale = 0.0f;
    }

    public void LateUpdate()
    {
        // Runs after physics and animation, so the line follows where the box and hook ended up
        // this frame. The second point takes point3's x and y at the box's own z depth.
        if (getted_box != null)
        {
            kruk_3b.enabled = true;
            kruk_3b.SetPosition(0, getted_box.transform.position);
            kruk_3b.SetPosition(1, new Vector3(point3.transform.position.x, point3.transform.position.y, getted_box.transform.position.z));
        }
        else
        {
            kruk_3b.enabled = false;
        }
    }
    
    public void  FixedUpdate (){

        // Every offset is scaled by physic_koef, so the markers keep their place at any level
        // scale. point2 is measured backward from tros_2, and point3 and point4 are measured from
        // the hook.
        inputVector = transform.TransformDirection(new Vector3(0.7f*GlobalStore.physic_koef, -5*GlobalStore.physic_koef , 5*GlobalStore.physic_koef)) + transform.position;
        point0.transform.position = inputVector;

        inputVector = transform.TransformDirection(new Vector3(0.7f*GlobalStore.physic_koef, -3.8f*GlobalStore.physic_koef, 5*GlobalStore.physic_koef)) + transform.position;
        point1.transform.position = inputVector;

        inputVector = tros_2.transform.position - tros_2.transform.TransformDirection(new Vector3(0, 0.5f*GlobalStore.physic_koef, 3*GlobalStore.physic_koef));
        point2.transform.position = inputVector;

        inputVector = kruk.transform.TransformDirection(new Vector3(0, 1f*GlobalStore.physic_koef, 0.5f*GlobalStore.physic_koef)) + kruk.transform.position;
        point3.transform.position = inputVector;
        inputVector = kruk.transform.TransformDirection(new Vector3(0, -5*GlobalStore.physic_koef, 0.5f*GlobalStore.physic_koef)) + kruk.transform.position;
        point4.transform.position = inputVector;

        if (finish != null && !endgame)
        {
            // Steering applies beyond 9 times physic_koef from the finish and the win check below
            // 10 times, so in between both run.
            if (Vector3.Distance(finish.transform.position, transform.position) > 9*GlobalStore.physic_koef)
            {
         	    float accelerometr = 0;
         	    if (GlobalStore.control_type == "accel")
         	    {
            	    accelerometr = Input.acceleration.x*GlobalStore.control_sensitivity;
         	    }

                // rotation.z is the raw quaternion component, about 0.2 at a pure roll of 23
                // degrees. Below that, the push is applied 3 units above the centre in local
                // space, which also turns the body. Beyond it, the push goes through the centre
                // with no lever arm.
                if (Mathf.Abs(transform.rotation.z) < 0.2f)
                {
                    inputVector = transform.TransformDirection(new Vector3(0, 3, 0)*GlobalStore.physic_koef);
                }
                else
                {
                    inputVector = transform.TransformDirection(new Vector3(0, 0, 0));
                }
                // For example, with no tilt input, speed 1 and physic_koef 1, this is a 700-unit
                // sideways force.
                transform.rigidbody.AddForceAtPosition(new Vector3(accelerometr*2500*GlobalStore.physic_koef+speed*700*GlobalStore.physic_koef, 0, 0), transform.position + inputVector);
            }

            if (Vector3.Distance(finish.transform.position, transform.position) < 10*GlobalStore.physic_koef)
            {
                // Placed slots are destroyed in placeBox, so the level counts as complete once no
                // Box_in object is left.
                boxinar = GameObject.FindGameObjectsWithTag("Box_in");
                if (boxinar.Length == 0 && !is_finished)
                {
                    is_finished = true;
                    CheckBonus();
                    win_sound.Play();
                    // state 1 also makes a later playDestroyAnim skip the loss menu.
                    GlobalStore.state = 1;

                    GameObject.Find("renew").renderer.enabled = true;
                    GameObject.Find("tomenu").renderer.enabled = true;
                    GameObject.Find("next").renderer.enabled = true;
                    GameObject.Find("complete").renderer.enabled = true;
                    GameObject.Find("star_1").renderer.enabled = true;
                    GameObject.Find("star_2").renderer.enabled = true;
                    GameObject.Find("star_3").renderer.enabled = true;
                    GameObject.Find("corner").renderer.enabled = false;

                    overlay.renderer.enabled = true;
                    Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0.7f), GoMaterialColorType.Color, false));

                    // The "moved" panel is snapped to x -120 and then slid to x 0 over half a
                    // second.
                    Vector3 moved_pos = GameObject.Find("moved").transform.localPosition;
                    moved_pos.x = -120;
                    GameObject.Find("moved").transform.localPosition = moved_pos;
                    Transform moved = GameObject.Find("moved").transform;
                    Go.to(moved, 0.5f, new GoTweenConfig().localPosition(new Vector3(0, moved.localPosition.y, moved.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
                    Transform complete = GameObject.Find("complete").transform;
                    Go.to(complete, 0.5f, new GoTweenConfig().localPosition(new Vector3(complete.localPosition.x, 15, complete.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
                    Transform star_1 = GameObject.Find("star_1").transform;
                    Go.to(star_1, 0.5f, new GoTweenConfig().localPosition(new Vector3(star_1.localPosition.x, -15.18f, star_1.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
                    Transform star_2 = GameObject.Find("star_2").transform;
                    Go.to(star_2, 0.5f, new GoTweenConfig().localPosition(new Vector3(star_2.localPosition.x, -16.79f, star_2.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));
                    Transform star_3 = GameObject.Find("star_3").transform;
                    Go.to(star_3, 0.5f, new GoTweenConfig().localPosition(new Vector3(star_3.localPosition.x, -15.18f, star_3.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));

                    StartCoroutine_Auto(FadeAudio(1, Fade.Out));

                    endgame = true;
                }
            }
        }
        
        if (!endgame)
        {
            // Lift is split in two. The thrust part (speedup × 500) acts at the centre. A constant
            // 400, minus 50 × |z| of the rotation, acts at a local offset above the centre and so
            // also turns the body. For example, level with thrust held, 900 acts upward.
            inputVector = transform.TransformDirection(new Vector3(0.19f, 2.5f, 0));
            transform.rigidbody.AddForce(new Vector3(0, speedup*500, 0));
            transform.rigidbody.AddForceAtPosition(new Vector3(0, 400 - Mathf.Abs(transform.rotation.z)*50, 0), transform.position + inputVector);
        }
        else
        {
            // After the win, a 200-unit downward pull acts at a point 10 units below in local
            // space.
            inputVector = transform.TransformDirection(new Vector3(0, -10, 0));
            transform.rigidbody.AddForceAtPosition(new Vector3(0, -200, 0), transform.position + inputVector);
        }

        // The soft ceiling grows with height above 22 times physic_koef. For example, 1 unit over
        // the ceiling at physic_koef 1 gives a 200-unit downward force.
        if (transform.position.y > 22*GlobalStore.physic_koef)
        {
            transform.rigidbody.AddForce(new Vector3(0, -200*(transform.position.y - 22*GlobalStore.physic_koef), 0));
        }

        // A quaternion z above 0.5 is a roll of about 60 degrees. While the helicopter is tilted
        // that far, damage is held at 50 every step.
        if (Mathf.Abs(transform.rotation.z) > 0.5f && GlobalStore.damage != 1000)
        {
            GlobalStore.damage = 50;
        }

        if (target != null && getted_box == null)
        {
            // The rope is only slackened to its full length while a box is within 22 times
            // physic_koef. Otherwise both limits are 0.
            if (Vector3.Distance(transform.position, target.transform.position) < 22*GlobalStore.physic_koef)
            {
                tros.maxDistance = 9.5f*GlobalStore.physic_koef;
            }
            else
            {
                tros.maxDistance = 0;
                tros.minDistance = 0;
            }
            // A box is hooked once the hook is within 3.5 times physic_koef of it, and only if it
            // is tagged Box and has no hinge yet. The hinge turns about z and breaks under a
            // torque of 3.
            if (Vector3.Distance(kruk.transform.position, target.transform.position) < 3.5f*GlobalStore.physic_koef && target.hingeJoint == null && target.tag == "Box")
            {
                target.AddComponent( typeof(HingeJoint) );
                Vector3 axis = target.hingeJoint.axis;
                axis.x = 0;
                axis.z = 1;
                target.hingeJoint.axis = axis;
                target.hingeJoint.breakTorque = 3;

                kruk.renderer.enabled = false;
                kruk.collider.enabled = false;

                // The hidden hook is moved onto the box's x and y before the hinge is connected,
                // so the box hangs from the hook's position.
                Vector3 kruk_pos = kruk.transform.position;
                kruk_pos.x = target.transform.position.x;
                kruk_pos.y = target.transform.position.y;
                kruk.transform.position = kruk_pos;

                target.hingeJoint.connectedBody = kruk.rigidbody;
                getted_box = target;

                get_sound.Play();
            }
        }

        // Runs while a box is carried and not yet placed. Placing a box clears its tag, which ends
        // this block for it.
        if (target_in != null && getted_box != null && getted_box.tag != "Untagged")
        {
            // A box swung up above the helicopter (higher than 1 unit below it) loses its hinge,
            // which sends it to the release branch below.
            if (getted_box.transform.position.y > transform.position.y-1)
            {
                Destroy(getted_box.GetComponent(typeof(HingeJoint)));
            }

            // A box fits a slot only within 3.5 times physic_koef of it and within 30 degrees of
            // its rotation.
            if (Vector3.Distance(getted_box.transform.position, target_in.transform.position) < 3.5f*GlobalStore.physic_koef && Quaternion.Angle(getted_box.transform.rotation, target_in.transform.rotation) < 30f)
            {
                // The nearest slot to a point 7 units below the box is found first. Placement goes
                // ahead only if that slot is the target itself, or lies more than 10 units from
                // the box, so a different slot directly underneath blocks it.
                GameObject slotBelow = GetNearestTaggedObject ("Box_in", getted_box.transform.position + new Vector3(0, -7*GlobalStore.physic_koef, 0));
                // Mesh heights must match exactly, so each box fits only slots of its own height.
                if (((MeshFilter)getted_box.GetComponent( typeof(MeshFilter) )).mesh.bounds.size.y == ((MeshFilter)target_in.GetComponent( typeof(MeshFilter) )).mesh.bounds.size.y)
                {
                    if (Vector3.Distance(slotBelow.transform.position, getted_box.transform.position) > 10*GlobalStore.physic_koef || slotBelow == target_in)
                    {
                        Destroy(getted_box.GetComponent(typeof(HingeJoint)));
                        get_sound.Play();
                        // The box tweens onto the slot over 0.1 s while kinematic. placeBox then
                        // snaps it exactly and joins it in place.
                        Go.to(getted_box.transform, 0.1f, new GoTweenConfig().position(new Vector3(target_in.transform.position.x, target_in.transform.position.y, getted_box.transform.position.z), false).setEaseType(GoEaseType.QuadInOut));
                        Invoke("placeBox", 0.1f);
                        float rotz = target_in.transform.rotation.z;
                        Quaternion quat = getted_box.transform.rotation;
                        quat.z = rotz;
                        getted_box.transform.rotation = quat;
                        getted_box.tag = "Untagged";
                        getted_box.rigidbody.isKinematic = true;
                        tros.maxDistance = 0;
                        tros.minDistance = 0;
                        kruk.collider.enabled = true;
                        kruk.renderer.enabled = true;
                        // Destroy in placeBox has not happened yet, so a count of 1 means the slot
                        // being filled is the last one.
                        boxinar = GameObject.FindGameObjectsWithTag("Box_in");

                        if (boxinar.Length == 1)
                        {
                            GameObject arrow = GameObject.Find("arrow_back");
                            if (arrow != null)
                            {
                                arrow.renderer.enabled = true;
                                arrow.animation.Play("arrow_show");
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached when the box is away from the slot. If the hinge is gone, either broken
                // by torque or removed by the height check, everything is released.
                if (getted_box.GetComponent( "HingeJoint") == null && getted_box != null)
                {
                    getted_box = null;
                    target = null;
                    tros.maxDistance = 0;
                    tros.minDistance = 0;
                    kruk.collider.enabled = true;
                    kruk_col.collider.enabled = false;
                    kruk.renderer.enabled = true;
                    electro_sound.Play();
                }
            }
        }

        // The pitch moves 0.005 per physics step toward the target. Going from 0.8 to 1 takes 40
        // steps.
        if (rotor_sound.audio.pitch < rotor_pitch)
        {
            rotor_sound.audio.pitch = rotor_sound.audio.pitch + 0.005f;
        }
        if (rotor_sound.audio.pitch > rotor_pitch)
        {
            rotor_sound.audio.pitch = rotor_sound.audio.pitch - 0.005f;
        }

    }

    public  void ScanForTarget()
    {
        // Only one of target and target_in is refreshed, depending on whether a box is carried.
        if (getted_box == null)
        {
            target = GetNearestTaggedObject("Box", kruk.transform.position);
        }
        if (getted_box != null)
        {
            target_in = GetNearestTaggedObject("Box_in", kruk.transform.position);
        }

        // Bonus distance is measured from the helicopter, not the hook. An alpha of exactly 1
        // marks an untouched bonus, and the fade started here lowers it so the same bonus is not
        // taken twice.
        bonus = GetNearestTaggedObject("Bonus");
        if (bonus != null && Vector3.Distance(transform.position, bonus.transform.position) < 10*GlobalStore.physic_koef)
        {
            if (bonus.renderer.material.color.a == 1)
            {
                star_sound.Play();
                bonus.animation.Stop();
                Go.to(bonus.transform, 1, new GoTweenConfig().materialColor(new Color(1, 1, 1, 0), GoMaterialColorType.Color, false));
                Go.to(bonus.transform, 1, new GoTweenConfig().scale(new Vector3(50, 50, 1), false).setEaseType(GoEaseType.QuadInOut));
                Invoke("BonusOff", 1);
            }
        }
    }

    public  void BonusOff()
    {
        // bonus is re-read every second and may be another star by now, so this hides every star
        // taken so far: each has begun its fade from alpha 1.
        foreach (GameObject star in GameObject.FindGameObjectsWithTag("Bonus"))
        {
            if (star.renderer.material.color.a < 1)
            {
                star.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Same search, measured from the helicopter's position.
    /// </summary>
    public  GameObject GetNearestTaggedObject( string searchTag )
    {
        return GetNearestTaggedObject(searchTag, transform.position);
    }

    /// <summary>
    /// Compares squared distances, which keeps the same order without a square root. Returns null
    /// when nothing has the tag, and keeps the first object found on a tie.
    /// </summary>
    public  GameObject GetNearestTaggedObject( string searchTag, Vector3 pos )
    {
    	float nDist = Mathf.Infinity;
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);

        GameObject nObj = null;
        foreach (GameObject obj in taggedObjects)
        {
            Vector3 objectPos = obj.transform.position;
            float dist = (objectPos - pos).sqrMagnitude;
            if (dist < nDist)
            {
                nObj = obj;
                nDist = dist;
            }
        }
        return nObj;
    }

    /// <summary>
    /// Score is the share of Bonus objects already hidden by BonusOff. For example, 3 of 4 gives
    /// 0.75, which lights two glows, 1 of 4 lights one, and 0 lights none.
    /// </summary>
    public  void CheckBonus()
    {
        float bonusval = 0;
        if (is_finished)
        {
            GameObject[] bounusarr = GameObject.FindGameObjectsWithTag("Bonus");
            int count = 0;
            foreach (GameObject star in bounusarr)
            {
                if (!star.renderer.enabled)
                {
                    count += 1;
                }
            }

            // With no bonus objects this division is 0/0, a float NaN. It is replaced by 1 on the
            // next line, which gives full marks.
            bonusval = (float) count / (float) bounusarr.Length;
            if (bounusarr.Length == 0)
            {
                bonusval = 1;
            }

            GameObject star_glow_1 = GameObject.Find("star_glow_1");
            GameObject star_glow_2 = GameObject.Find("star_glow_2");
            GameObject star_glow_3 = GameObject.Find("star_glow_3");

            if (bonusval < 0.5f && bonusval > 0f)
            {
                star_glow_1.renderer.enabled = true;
            }

            if (bonusval < 1 && bonusval >= 0.5f)
            {
                star_glow_1.renderer.enabled = true;
                star_glow_2.renderer.enabled = true;
            }

            if (bonusval == 1)
            {
                star_glow_1.renderer.enabled = true;
                star_glow_2.renderer.enabled = true;
                star_glow_3.renderer.enabled = true;
            }
        }

        // Progress is only raised, never lowered. The score is saved under level_score_ plus the
        // level number, and stays 0 if is_finished is not set.
        if (GlobalStore.played_levels <= GlobalStore.current_level)
        {
            GlobalStore.played_levels = GlobalStore.current_level;
        }
        PlayerPrefs.SetInt("played_levels", GlobalStore.played_levels);

        PlayerPrefs.SetFloat("level_score_" + GlobalStore.current_level, bonusval);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Lerps the rotor volume between 0 and 0.3 over timer seconds, one step per frame. i can pass
    /// 1 on the last frame, but Lerp clamps the value. For example, timer 4 advances i by 0.25 per
    /// second.
    /// </summary>
    public  IEnumerator FadeAudio ( float timer ,   Fade fadeType  )
    {

    	float start = fadeType != Fade.In ? 0.3f : 0;
    	float end = fadeType != Fade.In ? 0 : 0.3f;
        float i = 0.0f;
        float step = 1.0f/timer;
        while (i <= 1.0f) {
            i += step * Time.deltaTime;
           	rotor_sound.audio.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }

    public  void moveHeliOut()
    {
        // Moves the object named Helicopter to y 100, keeping its x and z.
        Vector3 heli_pos = GameObject.Find("Helicopter").transform.position;
        heli_pos.y = 100;
        GameObject.Find("Helicopter").transform.position = heli_pos;
    }

    public  void placeBox()
    {
        // x and y are snapped to the slot while the box keeps its z depth. Then only the z
        // quaternion component is copied from the slot.
        Vector3 box_pos = getted_box.transform.position;
        box_pos.x = target_in.transform.position.x;
        getted_box.transform.position = box_pos;
        box_pos = getted_box.transform.position;
        box_pos.y = target_in.transform.position.y;
        getted_box.transform.position = box_pos;
        float rotz = target_in.transform.rotation.z;
        Quaternion quat = getted_box.transform.rotation;
        quat.z = rotz;
        getted_box.transform.rotation = quat;

        // Destroy takes effect at the end of the frame, so the slot's FixedJoint can still be read
        // on the next lines. The box is joined to the same body the slot was joined to.
        Destroy(target_in); // Destroy Placer
        FixedJoint fixed_joint = (FixedJoint) getted_box.AddComponent( typeof(FixedJoint) );
        fixed_joint.connectedBody = ((FixedJoint)target_in.GetComponent( typeof(FixedJoint) )).connectedBody;

        // The box's own renderer is hidden and its box_g and glow3 children are shown, while glow2
        // is hidden.
        getted_box.renderer.enabled = false;
        foreach (Renderer child_object_renderer in getted_box.GetComponentsInChildren( typeof(Renderer) ))
        {
            if (child_object_renderer.gameObject.name == "box_g")
            {
                child_object_renderer.enabled = true;
            }
            if (child_object_renderer.gameObject.name == "glow3")
            {
                child_object_renderer.enabled = true;
            }
            if (child_object_renderer.gameObject.name == "glow2")
            {
                child_object_renderer.enabled = false;
            }
        }

        // The box is made dynamic again so the new fixed joint holds it. Clearing the fields lets
        // ScanForTarget look for the next box.
        getted_box.rigidbody.isKinematic = false;

        getted_box = null;
        target = null;
        target_in = null;
        kruk_col.collider.enabled= false;
    }

    public  void playDestroyAnim()
    {
        // The helicopter is deactivated either way. The menu is skipped when state is already 1
        // from a win.
        dest_heli.animation.Play();
        GameObject.Find("Helicopter").SetActive(false);
        if (GlobalStore.state == 1)
        {
            return;
        }
        GlobalStore.state = 1;
        GameObject.Find("renew").renderer.enabled = true;
        GameObject.Find("tomenu").renderer.enabled = true;
        GameObject.Find("next").renderer.enabled = true;

        // In the loss menu the next button is shown dimmed to alpha 0.2, and the completion banner
        // stays hidden.
        Color someColor = GameObject.Find("next").renderer.material.color;
        someColor.a = 0.2f;
        GameObject.Find("next").renderer.material.color = someColor;


        GameObject.Find("corner").renderer.enabled = true;

        GameObject.Find("complete").renderer.enabled = false;

        Vector3 moved_pos = GameObject.Find("moved").transform.localPosition;
        moved_pos.x = -120;
        GameObject.Find("moved").transform.localPosition = moved_pos;
        Transform moved = GameObject.Find("moved").transform;
        Go.to(moved, 0.5f, new GoTweenConfig().localPosition(new Vector3(0, moved.localPosition.y, moved.localPosition.z), false).setEaseType(GoEaseType.QuadInOut));

        overlay.renderer.enabled = true;
        Go.to(overlay.transform, 0.5f, new GoTweenConfig().materialColor(new Color(0, 0, 0, 0.7f), GoMaterialColorType.Color, false));
    }
	public void Main (){}
}
