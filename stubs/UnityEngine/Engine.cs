// A stand-in for the Unity engine: its frames, trigger and mouse messages and scene loads, driven by the start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		// Scenes are not files here: the start registers a builder under each scene's name.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string nextLevel;
		internal static bool press;
		static int frame;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static GameObject mouseTarget;

		internal static float Now => frame * Time.fixedDeltaTime;

		public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy).ToList();

		static List<MonoBehaviour> Behaviours(bool running) => Active.SelectMany(o => o.components).OfType<MonoBehaviour>()
			.Where(b => !running || b.enabled && b.started).ToList();

		// One step of Time.fixedDeltaTime of game time; the left button may be pressed and released in it.
		public static void Frame(bool pressed = false, bool released = false)
		{
			press = pressed;
			foreach (MonoBehaviour behaviour in Behaviours(false).Where(b => b.enabled && !b.started))
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity may run it zero or
			// several times between two Updates.
			foreach (MonoBehaviour behaviour in Behaviours(true)) behaviour.Send("FixedUpdate");
			Triggers();
			Mouse(pressed, released);
			foreach (MonoBehaviour behaviour in Behaviours(true)) behaviour.Send("Update");
			foreach (MonoBehaviour behaviour in Behaviours(false))
				foreach (MonoBehaviour.Routine routine in behaviour.routines.ToList())
					if (behaviour.routines.Contains(routine) && Now >= routine.wake - 0.001f) behaviour.Step(routine);
			foreach (MonoBehaviour behaviour in Behaviours(true)) behaviour.Send("LateUpdate");
			press = false;
			frame++;
			if (nextLevel != null) Load();
		}

		static void Load()
		{
			// Sends no OnDestroy and keeps only objects marked kept themselves, not their
			// children; Unity sends OnDestroy and keeps a kept root's whole hierarchy.
			foreach (GameObject obj in objects) obj.destroyed = !obj.kept;
			objects.RemoveAll(o => o.destroyed);
			contacts.Clear();
			mouseTarget = null;
			string name = nextLevel;
			nextLevel = null;
			scenes[name]();
		}

		static List<Collider> Colliders() => Active.Select(o => o.collider).Where(c => c != null && c.enabled).ToList();

		static bool Overlap(Transform a, Vector3 position, Vector3 size) =>
			Math.Abs(a.position.x - position.x) * 2 < a.localScale.x + size.x && Math.Abs(a.position.y - position.y) * 2 < a.localScale.y + size.y;

		// All pairs are worked out before any message is sent.
		static void Triggers()
		{
			// Any two enabled overlapping colliders get trigger messages; Unity needs isTrigger
			// and a Rigidbody.
			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Overlap(colliders[i].transform, colliders[j].transform.position, colliders[j].transform.localScale))
						touching.Add((colliders[i], colliders[j]));
			var messages = touching.Select(p => (p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter"))
				.Concat(contacts.Except(touching).Select(p => (p, "OnTriggerExit"))).ToList();
			contacts = touching;
			foreach (var ((a, b), message) in messages)
			{
				a.gameObject.Send(message, b);
				b.gameObject.Send(message, a);
			}
		}

		// The nearest enabled collider under the mouse, seen through Camera.main.
		static GameObject UnderMouse()
		{
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			return Colliders().Where(c => Overlap(c.transform, point, new Vector3()))
				.OrderBy(c => c.transform.position.z).FirstOrDefault()?.gameObject;
		}

		static void Mouse(bool pressed, bool released)
		{
			if (pressed)
			{
				mouseTarget = UnderMouse();
				mouseTarget?.Send("OnMouseDown");
			}
			if (released && mouseTarget != null)
			{
				mouseTarget.Send("OnMouseUp");
				if (UnderMouse() == mouseTarget) mouseTarget.Send("OnMouseUpAsButton");
				mouseTarget = null;
			}
		}
	}
}
