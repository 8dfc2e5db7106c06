// The scenes, not written as engine files: each builder makes blank placeholder objects with the
// names, tags, parents, components and inspector values that the scripts look up. Every level
// uses one plain layout.
using System;
using UnityEngine;

public static class Scenes
{
	public const int levels = 30;

	public static void Register(Action<string> loaded)
	{
		Add("Boot", Boot, loaded);
		Add("Menu", Menu, loaded);
		Add("Game", Game, loaded);
		for (int i = 1; i <= levels; i++) Add("Level_" + i, Level, loaded);
	}

	static void Add(string name, Action build, Action<string> loaded)
	{
		Engine.scenes[name] = () => { loaded(name); build(); };
	}

	static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
	{
		var o = new GameObject(name);
		o.tag = tag;
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	/// <summary>An object with a renderer, shown or hidden.</summary>
	static GameObject Shape(string name, Transform parent, float x, float y, bool shown, string tag = "Untagged")
	{
		GameObject o = Make(name, parent, x, y, tag);
		o.AddComponent<Renderer>().enabled = shown;
		return o;
	}

	static GameObject Sized(GameObject o, float x, float y)
	{
		o.transform.localScale = new Vector3(x, y, 1);
		return o;
	}

	static GameObject Camera(float size)
	{
		GameObject o = Make("camera", null, 0, 0, "MainCamera");
		o.AddComponent<Camera>().orthographicSize = size;
		Shape("overlay", o.transform, 0, 0, true).renderer.material.color = new Color(0, 0, 0, 1);
		return o;
	}

	static AudioSource Sound(string name)
	{
		return Make(name, null, 0, 0).AddComponent<AudioSource>();
	}

	static Rigidbody Body(GameObject o, float mass, float drag, bool kinematic, bool gravity = true)
	{
		var body = o.AddComponent<Rigidbody>();
		body.mass = mass;
		body.drag = drag;
		body.isKinematic = kinematic;
		body.useGravity = gravity;
		return body;
	}

	static Collider Box(GameObject o, bool trigger)
	{
		var c = o.AddComponent<Collider>();
		c.isTrigger = trigger;
		return c;
	}

	static void Boot()
	{
		Make("GlobalStore", null, 0, 0).AddComponent<DontDestroy>();
	}

	/// <summary>Title at x 0, levels pages at -132 and -264, settings panel off screen at 100.</summary>
	static void Menu()
	{
		GameObject camera = Camera(36);
		camera.AddComponent<menu>().click_sound = Sound("click_sound");
		Shape("corner", null, 60, 30, true, "Selector");
		Shape("rate_app", null, -60, -30, true);
		Shape("props_s", null, 60, -30, true, "Selector");
		Shape("back1", null, 0, 0, true);
		Shape("exitpromt", camera.transform, 0, -15, false);
		Shape("logo", null, 0, 50, true);
		Shape("touch", null, 0, -50, true);
		Shape("copyright", null, 0, -50, true);
		for (int page = 1; page <= 2; page++)
		{
			GameObject panel = Make("levels_" + page, null, -132 * page, 0);
			for (int i = 0; i < levels / 2; i++)
			{
				int n = (page - 1) * levels / 2 + i + 1;
				GameObject button = Shape("but_lev_" + n, panel.transform, -40 + 20 * (i % 5), 15 - 15 * (i / 5), true, "Selector");
				Shape("number", button.transform, 0, 0, true).AddComponent<TextMesh>().text = n.ToString();
				Shape("glow_red", button.transform, 0, 0, true);
				for (int s = 1; s <= 3; s++) Shape("star_glow_" + s, button.transform, 3 * s - 6, -4, false);
			}
		}
		GameObject pages = Make("pages", camera.transform, 0, -8);
		Shape("point1g", pages.transform, -2, -25, true);
		Shape("point2g", pages.transform, 2, -25, false);
		GameObject properties = Make("Properties", null, 100, 0);
		string[] controls = { "control_gyro", "glow_accel", "control_keys", "glow_keys", "control_joystik", "glow_joy" };
		for (int i = 0; i < 3; i++)
			Shape(controls[2 * i + 1], Shape(controls[2 * i], properties.transform, 20 * i - 18, 10, true, "Selector").transform, 0, 0, false);
		GameObject line = Sized(Shape("line", properties.transform, 0, -10, true), 40, 1);
		Shape("line_point", line.transform, 0, 0, true);
	}

	/// <summary>The level's frame: the camera with its screen items, the helicopter and its
	/// wreck.</summary>
	static void Game()
	{
		GameObject camera = Camera(25);
		Transform ui = camera.transform;
		camera.AddComponent<start_level>();
		camera.AddComponent<menu_over>().click_sound = Sound("click_sound");
		var follow = camera.AddComponent<camera2d>();
		Shape("menu_s", ui, -40, 20, true, "Menu");
		Shape("renew_s", ui, 40, 20, true, "Menu");
		Shape("corner", ui, 30, 20, false, "Menu");
		foreach (string button in new[] { "button_up", "button_right", "button_left" })
			Sized(Shape(button, ui, 0, -20, false, "Menu"), 13, 13);
		Sized(Shape("joy_left", ui, -40, -18, false, "Menu"), 13, 13);
		Sized(Shape("joy_right", ui, 40, -18, false), 13, 13);
		Shape("txt", ui, 0, 0, false);
		Shape("exitpromt", ui, 0, -15, false);
		GameObject moved = Make("moved", ui, 120, 0);
		Shape("renew", moved.transform, -15, -5, false, "Menu");
		Shape("tomenu", moved.transform, 0, -5, false, "Menu");
		Shape("next", moved.transform, 15, -5, false, "Menu");
		Shape("complete", ui, 0, 35, false);
		for (int s = 1; s <= 3; s++) Shape("star_glow_" + s, Shape("star_" + s, ui, 10 * s - 20, -37, false).transform, 0, 0, false);
		var layer = Shape("back", null, 0, 0, true).AddComponent<parallax>();
		layer.target = ui;
		layer.ParalaxFactor = 0.5f;

		GameObject group = Make("Helicopter", null, 0, 0);
		GameObject heli = Make("heli", group.transform, 0, 0);
		Rigidbody body = Body(heli, 45, 2, true);
		heli.AddComponent<LineRenderer>();
		var h = heli.AddComponent<helicopter>();
		heli.AddComponent<energy>().curtrans = heli.transform;
		GameObject rotate = Make("rotatepoint", heli.transform, 0, 0);
		Shape("heli_side", rotate.transform, 0, 0, true);
		Shape("heli3D1", rotate.transform, 0, 0, true);
		GameObject rotor = Sized(Make("rotor", heli.transform, 0, 0.5f), 2, 0.3f);
		Box(rotor, true);
		rotor.AddComponent<rotor_collision>().electro_sound = h.electro_sound = Sound("electro_sound");
		h.electro_sound.length = 1;
		GameObject kruk = Sized(Shape("kruk", group.transform, 0, 0, true), 0.5f, 0.5f);
		Body(kruk, 1, 1, true);
		Box(kruk, false);
		h.tros = kruk.AddComponent<SpringJoint>();
		h.tros.connectedBody = body;
		Box(Make("kruk_col", kruk.transform, 0, 0), false).enabled = false;
		Shape("tros_1", group.transform, 0, 0, true);
		Shape("tros_2", group.transform, 0, 0, true);
		var cable = Make("kruk3_b", group.transform, 0, 0).AddComponent<LineRenderer>();
		cable.enabled = false;
		cable.SetVertexCount(2);
		for (int i = 0; i <= 4; i++) Make(i.ToString(), group.transform, 0, 0);
		h.rotor_sound = Sound("rotor_sound");
		h.get_sound = Sound("get_sound");
		h.star_sound = Sound("star_sound");
		h.win_sound = Sound("win_sound");
		follow.target = heli.transform;

		Shape("iskry", null, 0, 0, false);
		GameObject wreck = Make("heli_destroy", null, 0, -100);
		wreck.AddComponent<Animation>();
		for (int i = 1; i <= 5; i++) Body(Shape("heli_destroy_" + i, wreck.transform, i - 3, i % 2, false), 1, 1, true);
		Shape("explosion", wreck.transform, 0, 0, false);
		Sound("crash_sound");
	}

	/// <summary>The finish at x 0, a box at 4, its slot at 8.5 with the slot's anchor under it,
	/// three stars, an obstacle on the left, the markers at -50 and 100.</summary>
	static void Level()
	{
		Make("left", null, -50, 0);
		Make("right", null, 100, 0);
		GameObject finish = Sized(Shape("finish", null, 0, -20.5f, true), 3, 1);
		var pulse = finish.AddComponent<Tween>();
		pulse.scale = new Vector3(3.6f, 1.2f, 1);
		pulse.time = 0.5f;
		Box(Sized(Shape("solid", null, -8, -17, true), 4, 6), false);

		GameObject box = Shape("box", null, 4, -20.5f, true, "Box");
		Body(box, 1, 1, false, false);
		Box(box, false);
		box.AddComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
		Shape("glow2", box.transform, 0, 0, true);
		Shape("glow3", box.transform, 0, 0, false);
		Shape("box_g", box.transform, 0, 0, false);

		Rigidbody anchor = Body(Make("anchor", null, 8.5f, -21.5f), 1, 0, true);
		GameObject slot = Shape("box_in", null, 8.5f, -20.5f, true, "Box_in");
		slot.AddComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
		Body(slot, 1, 0, true);
		slot.AddComponent<FixedJoint>().connectedBody = anchor;

		foreach (string name in new[] { "arrow", "arrow_back" })
		{
			GameObject arrow = Sized(Shape(name, null, name == "arrow" ? 8.5f : 3, -19.2f, name == "arrow"), 2, 2);
			Box(arrow, true);
			arrow.AddComponent<Animation>().length = 1;
			arrow.AddComponent<arrow_fade>();
		}
		foreach (float x in new[] { 2f, 6f, 9f })
			Shape("bonus", null, x, -16, true, "Bonus").AddComponent<Animation>().Play("bonus_idle");

		GameObject hint = Shape("hint", null, 0, -12, true);
		hint.AddComponent<Animation>();
		hint.AddComponent<animTimer>().Delay = 2;
		foreach (string finger in new[] { "finger_2", "finger_3" })
			Shape("tip", Shape(finger, null, 6, -16, false).transform, 0, -1, false);
	}
}
