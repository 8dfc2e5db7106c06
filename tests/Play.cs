// Test helper: one run of the game from the start (the example's host and scenes) on its own
// PlayerPrefs file, driven by the host's commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class Play : IDisposable
{
	/// <summary>From the title to level 1, a few frames after it loads.</summary>
	public const string Level1 = "wait 60;tap 700,400;wait 60;tap but_lev_1;wait 40";

	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly int width, height;
	Host host;

	/// <summary>Saved PlayerPrefs as "key type value;..." (type int, float or string).</summary>
	public Play(string saved = "", int width = 1280, int height = 720)
	{
		File.WriteAllText(prefs, saved.Replace(' ', '\t').Replace(';', '\n'));
		this.width = width;
		this.height = height;
		Restart();
	}

	/// <summary>The next start of the game, on the same PlayerPrefs file.</summary>
	public Play Restart()
	{
		host = new Host(width, height, prefs, output);
		return this;
	}

	public Play Run(string commands)
	{
		foreach (string command in commands.Split(';')) host.Run(command);
		return this;
	}

	/// <summary>Runs frames until the condition holds; false if it never does.</summary>
	public bool Until(Func<bool> condition, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition()) return true;
			host.Frames(1);
		}
		return condition();
	}

	/// <summary>Flies toward (x, y) for the frames as a player would: tilt to steer, the up key
	/// when too low.</summary>
	public Play Hover(float x, float y, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Rigidbody heli = Find("heli").rigidbody;
			float tilt = Mathf.Clamp((x - heli.transform.position.x - heli.velocity.x) * 0.2f, -0.3f, 0.3f);
			Run("tilt " + tilt.ToString(CultureInfo.InvariantCulture) + ";" + (heli.transform.position.y < y ? "key UpArrow" : "wait"));
		}
		return Run("tilt 0");
	}

	// The legs of level 1's one plain layout, flown from the start of the level.
	public Play ToBox() { return Hover(4, -17.6f, 250); }
	public Play ToSlot() { return Hover(8.5f, -17.6f, 150); }
	public Play ToFinish() { return Hover(1, -18.3f, 200); }
	public Play IntoObstacle() { return Hover(-9, -17, 200); }

	public string Output { get { return output.ToString(); } }
	public int Count(string line) { return Output.Split('\n').Count(l => l == line); }

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static GameObject Child(string parent, string name) { return menu.FindChild(Find(parent), name); }
	public static DontDestroy Store { get { return Find("GlobalStore").GetComponent<DontDestroy>(); } }
	public static bool Shown(string name) { return Find(name).renderer.enabled; }
	public static Vector3 At(string name) { return Find(name).transform.position; }
	public static float Alpha(string name) { return Find(name).renderer.material.color.a; }
	public static float CameraX { get { return Camera.main.transform.position.x; } }

	public void Dispose() { File.Delete(prefs); }
}
