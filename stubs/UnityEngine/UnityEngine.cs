// A stand-in for the Unity engine: the types and members this project calls, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object FindObjectOfType(Type type) =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// This cast throws for a component, unlike Unity, which keeps that component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Collider collider => GetComponent<Collider>();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			// Awake is sent at once, even on an inactive object; Unity waits until the object is
			// first active.
			components.Add(component);
			(component as MonoBehaviour)?.Send("Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Only sets the flag and sends no OnEnable or OnDisable, which Unity does send.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public bool CompareTag(string value) => tag == value;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.CompareTag(tag) && o.activeInHierarchy).ToArray();

		// Sends a message by name to every behaviour of this object that has that method.
		internal void Send(string message, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Send(message, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.collider;
		public Camera camera => GetComponent<Camera>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine { public string name; public IEnumerator body; public float wake; }

		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		internal object Send(string message, object value = null)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(this, method.GetParameters().Length > 0 ? new[] { value } : null);
		}

		public void StartCoroutine(string methodName, object value = null)
		{
			Routine routine = new Routine { name = methodName, body = (IEnumerator)Send(methodName, value) };
			routines.Add(routine);
			Step(routine);
		}

		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }
		public void StopAllCoroutines() { routines.Clear(); }

		// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its game time.
		internal void Step(Routine routine)
		{
			if (!routine.body.MoveNext()) { routines.Remove(routine); return; }
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wake = Engine.Now + (wait != null ? wait.seconds : Time.fixedDeltaTime / 2);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// The parent is only a reference: moving it does not move the children, unlike Unity.
		/// </summary>
		public Transform parent;

		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// Orthographic: a world unit is rect.height * Screen.height / (2 * orthographicSize) pixels.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float Pixels => rect.height * Screen.height / (2 * orthographicSize);
		float CentreX => (rect.x + rect.width / 2) * Screen.width;
		float CentreY => (rect.y + rect.height / 2) * Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(CentreX + (p.x - transform.position.x) * Pixels,
			CentreY + (p.y - transform.position.y) * Pixels, p.z - transform.position.z);

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(transform.position.x + (p.x - CentreX) / Pixels,
			transform.position.y + (p.y - CentreY) / Pixels, transform.position.z + p.z);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Sprite : Object { }

	public class Animator : Behaviour
	{
		/// <summary>
		/// Logs the trigger instead of setting an animation parameter.
		/// </summary>
		public void SetTrigger(string trigger) { Debug.Log(name + " trigger " + trigger); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + new Vector3(b.x - a.x, b.y - a.y, b.z - a.z) * t;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.press;
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.nextLevel = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>
		/// Never returns max, unlike Unity's float Range, which includes it; there is no int
		/// overload, so integer arguments come here.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * random.NextSingle();
	}

	/// <summary>
	/// These attributes do nothing; Unity adds the required component when the behaviour is added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
