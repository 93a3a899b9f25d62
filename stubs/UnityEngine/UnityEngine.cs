// A stand-in for the Unity engine, written for this project: not Unity. It holds only what src/ and example/ call,
// with a frame loop and a tiny sphere physics, and leaves out rendering, gravity and real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Truth here is only a null check; Unity's bool operator also gives false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object obj) => obj != null;

		public static T FindObjectOfType<T>() where T : Component => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public class GameObject : Object
	{
		public string name;
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Unlike Unity, adding a component calls no Awake or OnEnable; scripts get only Start,
		/// from the next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		internal List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		/// <summary>
		/// Unity runs a started coroutine at once up to its first yield; here it only joins the
		/// list, and each yield, whatever it yields, waits one frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.coroutines.Add(routine);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Vector3 up => rotation * Vector3.up;

		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized, angle * MathF.PI / 180));
	}

	/// <summary>
	/// Unlike Unity, a body here feels no gravity and no collisions: Engine.Step only moves it by
	/// its velocity each frame.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public record struct Color(float r, float g, float b, float a = 1)
	{
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	/// <summary>
	/// Record equality is exact, while Unity's Vector3 == allows a tiny tolerance.
	/// </summary>
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
		public static Vector3 operator -(Vector3 v) => -(N.Vector3)v;
		public static Vector3 operator *(Vector3 v, float d) => (N.Vector3)v * d;
		public static Vector3 operator /(Vector3 v, float d) => (N.Vector3)v / d;
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);

		public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
		{
			float angle = MathF.Acos(Math.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180 / MathF.PI;
			return Dot(axis, N.Vector3.Cross(from, to)) < 0 ? -angle : angle;
		}

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public record struct Quaternion(N.Quaternion q)
	{
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) => new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward, up)));
		public Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion rotation, Vector3 v) => N.Vector3.Transform(v, rotation.q);
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Mathf
	{
		public static float Abs(float f) => MathF.Abs(f);
	}

	public enum KeyCode { Mouse0 }

	public static class Input
	{
		public static Dictionary<string, float> axes = new();
		public static List<KeyCode> keysUp = new();
		/// <summary>
		/// An axis name that was not set gives 0 here; Unity throws for an axis not defined in its
		/// input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public class SerializeField : Attribute { }

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class LayerMask
	{
		static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "Platform", "Water", "UI", "Enemy", "Obstacle" };
		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << Array.IndexOf(layers, n));
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, 0, direction, maxDistance, ~4, false);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, 0, direction, maxDistance, layerMask, false).Length > 0;
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, radius, direction, maxDistance, layerMask, true);

		// What a sphere of the radius, swept from origin, enters within maxDistance, or overlaps at the start.
		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, bool overlapping)
		{
			Vector3 d = direction.normalized;
			return Engine.Colliders().Where(c =>
			{
				float r = c.radius + radius;
				Vector3 p = c.transform.position - origin;
				float along = Vector3.Dot(p, d);
				float square = Vector3.Dot(p, p);
				float lateral = square - along * along;
				if (square < r * r)
				{
					return overlapping;
				}
				return along > 0 && lateral < r * r && along - MathF.Sqrt(r * r - lateral) <= maxDistance;
			}).Where(c => (layerMask >> c.gameObject.layer & 1) != 0).Select(c => new RaycastHit { transform = c.transform }).ToArray();
		}
	}

	// The engine's part: the scene, and the frame loop that calls the scripts.
	public static class Engine
	{
		public static List<GameObject> objects = new();
		internal static List<IEnumerator> coroutines = new();
		static HashSet<(SphereCollider, SphereCollider)> touching = new();

		public static void Clear()
		{
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		}

		/// <summary>
		/// Unity may run several FixedUpdates or none per Update; here each frame runs exactly one,
		/// then the trigger pass, then Update.
		/// </summary>
		public static void Frame()
		{
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			behaviours.ForEach(b => Send(b, "FixedUpdate"));
			Step();
			behaviours.ForEach(b => Send(b, "Update"));
			coroutines.RemoveAll(c => !c.MoveNext());
			Input.axes.Clear();
			Input.keysUp.Clear();
		}

		internal static List<SphereCollider> Colliders() => objects.Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null && Live(c)).ToList();

		static bool Live(Collider c) => c.enabled && c.gameObject.activeInHierarchy;

		// Moves the bodies, then tells each pair with a trigger and a body that it began or stopped overlapping.
		static void Step()
		{
			foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
			{
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			List<SphereCollider> colliders = Colliders();
			HashSet<(SphereCollider, SphereCollider)> now = colliders.SelectMany(a => colliders.Select(b => (a, b))).Where(p => p.a != p.b
				&& (p.a.isTrigger || p.b.isTrigger) && (p.a.GetComponent<Rigidbody>() != null || p.b.GetComponent<Rigidbody>() != null)
				&& Vector3.Distance(p.a.transform.position, p.b.transform.position) < p.a.radius + p.b.radius).ToHashSet();
			foreach ((SphereCollider a, SphereCollider b) in now.Except(touching).ToList())
			{
				Tell(a, "OnTriggerEnter", b);
			}
			foreach ((SphereCollider a, SphereCollider b) in touching.Except(now).ToList())
			{
				Tell(a, "OnTriggerExit", b);
			}
			touching = now;
		}

		static void Tell(Collider a, string message, Collider other)
		{
			if (Live(a) && Live(other))
			{
				a.gameObject.Behaviours().ForEach(b => Send(b, message, other));
			}
		}

		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			if (behaviour.gameObject.activeInHierarchy)
			{
				behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
			}
		}
	}
}
