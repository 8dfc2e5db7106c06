// Stand-in for the GoKit tween library: Go.to tweens a Transform's position, localPosition,
// scale, localRotation (Euler degrees) or its renderer's material colour in scaled time, and lands
// exactly on the end value. The Go behaviour ticks the tweens once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, QuadInOut }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoMaterialColorType { Color }

public class GoTweenConfig
{
	internal readonly List<Property> properties = new List<Property>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal float delay;
	internal int iterations = 1;
	internal GoLoopType loopType;

	internal class Property
	{
		public string name;
		public Vector3 end;
		public Color endColor;
		public bool relative;
	}

	GoTweenConfig Add(string name, Vector3 end, Color endColor, bool relative)
	{
		properties.Add(new Property { name = name, end = end, endColor = endColor, relative = relative });
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Add("position", endValue, default(Color), isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add("localPosition", endValue, default(Color), isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add("scale", endValue, default(Color), isRelative); }
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return Add("localRotation", endValue, default(Color), isRelative); }
	public GoTweenConfig materialColor(Color endValue, GoMaterialColorType colorType = GoMaterialColorType.Color, bool isRelative = false) { return Add("materialColor", default(Vector3), endValue, isRelative); }
	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }

	/// <summary>-1 iterations: forever.</summary>
	public GoTweenConfig setIterations(int count, GoLoopType type) { iterations = count; loopType = type; return this; }
}

public class GoTween
{
	readonly Transform target;
	readonly float duration;
	readonly GoTweenConfig config;
	float elapsed;
	int iteration;
	Vector3[] start;
	Color[] startColor;

	internal GoTween(Transform target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		elapsed = -config.delay;
	}

	/// <summary>False once the tween is over or its target is gone.</summary>
	internal bool Tick(float dt)
	{
		if (!target) return false;
		elapsed += dt;
		if (elapsed < 0) return true;
		if (start == null) Begin();
		float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
		if (config.loopType == GoLoopType.PingPong && iteration % 2 == 1) t = 1 - t;
		if (config.easeType == GoEaseType.QuadInOut) t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
		for (int i = 0; i < config.properties.Count; i++) Set(config.properties[i], i, t);
		if (elapsed < duration) return true;
		iteration++;
		elapsed -= duration;
		return config.iterations < 0 || iteration < config.iterations;
	}

	void Begin()
	{
		int n = config.properties.Count;
		start = new Vector3[n];
		startColor = new Color[n];
		for (int i = 0; i < n; i++)
		{
			string name = config.properties[i].name;
			if (name == "materialColor") startColor[i] = target.renderer.material.color;
			else start[i] = name == "position" ? target.position : name == "localPosition" ? target.localPosition
				: name == "scale" ? target.localScale : target.localEulerAngles;
		}
	}

	void Set(GoTweenConfig.Property p, int i, float t)
	{
		if (p.name == "materialColor")
		{
			Color from = startColor[i], to = p.endColor;
			if (p.relative) to = new Color(from.r + to.r, from.g + to.g, from.b + to.b, from.a + to.a);
			target.renderer.material.color = t >= 1 ? to : t <= 0 ? from : Color.Lerp(from, to, t);
			return;
		}
		Vector3 a = start[i], b = p.relative ? start[i] + p.end : p.end;
		Vector3 v = t >= 1 ? b : t <= 0 ? a : Vector3.Lerp(a, b, t);
		if (p.name == "position") target.position = v;
		else if (p.name == "localPosition") target.localPosition = v;
		else if (p.name == "scale") target.localScale = v;
		else target.localRotation = Quaternion.Euler(v);
	}
}

public class Go : MonoBehaviour
{
	static Go instance;
	readonly List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		if (!instance)
		{
			var runner = new GameObject("GoKit");
			DontDestroyOnLoad(runner);
			instance = runner.AddComponent<Go>();
		}
		var tween = new GoTween(target, duration, config);
		instance.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (GoTween tween in tweens.ToArray())
			if (!tween.Tick(Time.deltaTime)) tweens.Remove(tween);
	}
}
