// The host: does the engine's part for the game's scripts. It registers the scenes, loads Boot,
// turns each command into frames and input, and prints the scenes loaded, the sounds, the quit
// and, on "show", the frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	readonly TextWriter output;

	public Host(int width, int height, string prefsPath, TextWriter output)
	{
		this.output = output;
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.Load(prefsPath);
		Scenes.Register(name => output.WriteLine("scene " + name));
		Engine.played = sound => output.WriteLine("sound " + sound.name);
		Application.LoadLevel("Boot");
		Frames(1);
	}

	/// <summary>One command, as README.md lists them.</summary>
	public void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Func<int, int, int> arg = (i, otherwise) => w.Length > i ? int.Parse(w[i]) : otherwise;
		switch (w.Length > 0 ? w[0] : "")
		{
			case "": break;
			case "wait": Frames(arg(1, 1)); break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(w[1]);
				Input.keys.Add(key);
				Frames(arg(2, 1));
				Input.keys.Remove(key);
				break;
			case "tap": Press(Aim(w[1]), 1, 0, 0); break;
			case "drag": Press(Aim(w[1]), arg(3, 10) + 1, arg(2, 0), 0); break;
			case "hold": Press(Aim(w[1]), arg(2, 1), arg(3, 0), arg(4, 0)); break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0); break;
			case "send": GameObject.Find(w[1]).SendMessage(w[2]); break;
			case "show": Show(); break;
			default: output.WriteLine("unknown command: " + line); break;
		}
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
		{
			Engine.Step();
			if (Engine.quit) output.WriteLine("quit");
		}
	}

	/// <summary>An object's centre on screen through the main camera, or "X,Y" in pixels.</summary>
	static Vector3 Aim(string target)
	{
		string[] xy = target.Split(',');
		if (xy.Length == 2) return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(target).transform.position);
		return new Vector3(p.x, p.y, 0);
	}

	/// <summary>Mouse button 0 and one touch held for the frames, moving by (dx, dy) pixels over
	/// them; released on the frame after.</summary>
	void Press(Vector3 at, int frames, float dx, float dy)
	{
		for (int i = 0; i < frames; i++)
		{
			Input.mouse = true;
			Input.mousePosition = at + new Vector3(dx, dy, 0) * (frames > 1 ? i / (float)(frames - 1) : 0);
			Input.touches = new[] { new Touch { position = Input.mousePosition, tapCount = 1 } };
			Frames(1);
		}
		Input.mouse = false;
		Input.touches = new Touch[0];
		Frames(1);
	}

	void Show()
	{
		output.WriteLine("time " + Number(Time.timeScale));
		output.WriteLine("screen " + Screen.width + "x" + Screen.height + " " + Screen.orientation + " sleep " + Screen.sleepTimeout);
		if (Camera.main) output.WriteLine("camera " + Camera.main.transform.position);
		GameObject store = GameObject.Find("GlobalStore");
		if (store)
		{
			DontDestroy fields = store.GetComponent<DontDestroy>();
			output.WriteLine("store " + string.Join(" ", typeof(DontDestroy).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => f.Name + "=" + PlayerPrefs.Format(f.GetValue(fields)))));
		}
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			Renderer r = o.renderer;
			if (r && r.enabled)
			{
				string line = o.name + " " + o.transform.position + " a=" + Number(r.material.color.a);
				if (Vector3.Distance(o.transform.localScale, Vector3.one) > 0) line += " scale=" + o.transform.localScale;
				if (o.animation && o.animation.isPlaying) line += " anim=" + o.animation.playing;
				if (r is LineRenderer) line += " points=" + ((LineRenderer)r).positions.Length;
				output.WriteLine(line);
			}
			if (o.audio) output.WriteLine("audio " + o.name + " volume=" + Number(o.audio.volume) + " pitch=" + Number(o.audio.pitch));
		}
		foreach (var pref in PlayerPrefs.All) output.WriteLine("pref " + pref.Key + "=" + PlayerPrefs.Format(pref.Value));
	}

	static string Number(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
}
