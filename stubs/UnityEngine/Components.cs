// Stand-in for the Unity engine's built-in components (UnityEngine): renderers, text, meshes,
// animation, sound, the orthographic camera, box colliders, rigidbodies and joints. No drawing,
// no clip data and no solid collisions: plain state and the plain physics of Engine.cs.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Mesh
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	/// <summary>No clip data: a played clip runs until Stop(), or for length seconds when the scene
	/// gives one.</summary>
	public class Animation : Behaviour
	{
		public float length;
		string clip;
		float started;

		public bool Play() { return Play("default"); }
		public bool Play(string animation)
		{
			clip = animation;
			started = Time.time;
			return true;
		}
		public void Stop() { clip = null; }
		public bool isPlaying { get { return clip != null && (length <= 0 || Time.time - started < length); } }
		public string playing { get { return isPlaying ? clip : null; } }
	}

	/// <summary>Play() is told to the host through Engine.played; it plays for length seconds
	/// when the scene gives one.</summary>
	public class AudioSource : Behaviour
	{
		public float pitch = 1, volume = 1, length;
		float started = float.NegativeInfinity;

		public void Play()
		{
			started = Time.time;
			if (Engine.played != null) Engine.played(this);
		}
		public bool isPlaying { get { return Time.time - started < length; } }
	}

	/// <summary>Orthographic, looking along +z, unrotated.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.camera).FirstOrDefault(c => c); }
		}

		Vector3 View { get { return new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize, 1); } }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - 0.5f) * View.x, c.y + (p.y - 0.5f) * View.y, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / View.x + 0.5f, (p.y - c.y) / View.y + 0.5f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	/// <summary>A box centred on its object, size times the object's scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale)); } }

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Bounds b = bounds;
			return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;
		internal Vector3 force;

		public void AddForce(Vector3 f) { force += f; }

		/// <summary>A plain force: no torque.</summary>
		public void AddForceAtPosition(Vector3 f, Vector3 position) { force += f; }

		/// <summary>Away from the centre, weaker with distance, none past the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				force += (away.magnitude > 0 ? away.normalized : new Vector3(0, 1, 0)) * explosionForce * (1 - away.magnitude / explosionRadius);
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (force / mass + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt;
				velocity *= Math.Max(0, 1 - drag * dt);
				transform.position += velocity * dt;
			}
			force = Vector3.zero;
		}
	}

	/// <summary>Moves only its own body: keeps the offset it had to the connected body when
	/// connected.</summary>
	public class Joint : Component
	{
		Rigidbody connected;
		Vector3 offset;

		public Rigidbody connectedBody
		{
			get { return connected; }
			set { connected = value; if (value) offset = transform.position - value.transform.position; }
		}

		internal void Apply()
		{
			Rigidbody own = rigidbody;
			if (!own || own.isKinematic || !connected) return;
			Vector3 now = transform.position - connected.transform.position, to = Hold(now);
			if ((to - now).sqrMagnitude == 0) return;
			transform.position = connected.transform.position + to;
			own.velocity = connected.velocity;
		}

		/// <summary>The offset kept from the connected body, given the present one.</summary>
		protected virtual Vector3 Hold(Vector3 now) { return offset; }
	}

	public class HingeJoint : Joint
	{
		public Vector3 axis = new Vector3(1, 0, 0);
		public float breakTorque = Mathf.Infinity;
	}

	public class FixedJoint : Joint { }

	/// <summary>Keeps its body within maxDistance of the connected body.</summary>
	public class SpringJoint : Joint
	{
		public float maxDistance, minDistance;

		protected override Vector3 Hold(Vector3 now)
		{
			return now.magnitude > maxDistance ? now.normalized * maxDistance : now;
		}
	}
}
