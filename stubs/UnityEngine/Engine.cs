// A stand-in for the Unity engine, not the engine: time, input, screen, GUI and the engine's own loop that
// calls the scripts, with the few members the host drives it by. What would be drawn or heard is written
// down in Drawn and Sounds for the host to print.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { A, D, W }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.Held.Contains(key);
		public static bool GetButtonUp(string button) => button == "Jump" && Engine.JumpReleased;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum EventType { MouseDown, Repaint }

	public class Event
	{
		public EventType type;
		/// <summary>Pixels from the top left.</summary>
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
	}

	public static class GUI
	{
		public static void Label(Rect position, Texture image) => Label(position, image.name);

		public static void Label(Rect position, string text)
		{
			if (Event.current.type == EventType.Repaint)
				Engine.Drawn.Add(text);
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) => Engine.loadAsked = true;
	}

	/// <summary>The engine's loop, and what the host drives it by.</summary>
	public static class Engine
	{
		/// <summary>The host's builder of scene 0.</summary>
		public static Action BuildScene;
		public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
		/// <summary>Space released this frame.</summary>
		public static bool JumpReleased;
		public static readonly List<Vector2> Clicks = new List<Vector2>();
		/// <summary>The labels of the last draw pass.</summary>
		public static readonly List<string> Drawn = new List<string>();
		/// <summary>Every sound played, by its clip's name, until the host clears it.</summary>
		public static readonly List<string> Sounds = new List<string>();
		/// <summary>The objects in play.</summary>
		public static readonly List<GameObject> Objects = new List<GameObject>();

		internal static readonly List<(Object, float)> timed = new List<(Object, float)>();
		internal static float now;
		internal static bool loadAsked;
		static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static readonly HashSet<(int, int)> apart = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Destroys every object in play and builds scene 0 again.</summary>
		public static void Load()
		{
			Objects.ToList().ForEach(Object.Destroy);
			timed.Clear();
			starting.Clear();
			touching.Clear();
			BuildScene();
		}

		/// <summary>Takes a new object out of play, to be copied by Instantiate.</summary>
		public static void Prefab(GameObject o)
		{
			o.inPlay = false;
			Objects.Remove(o);
		}

		/// <summary>Colliders on these two layers never touch.</summary>
		public static void SetApart(int layer, int other)
		{
			apart.Add((layer, other));
			apart.Add((other, layer));
		}

		public static void Frame()
		{
			Drawn.Clear();
			var fresh = starting.ToList();
			starting.Clear();
			fresh.ForEach(b => Send(b, "Start"));
			Move();
			Contacts();
			Started().ForEach(b => Send(b, "Update"));
			Clicks.ForEach(click => Gui(EventType.MouseDown, click));
			Clicks.Clear();
			Gui(EventType.Repaint, default);
			foreach (var due in timed.Where(t => t.Item2 <= now).ToList())
			{
				timed.Remove(due);
				Object.Destroy(due.Item1);
			}
			if (loadAsked)
			{
				loadAsked = false;
				Load();
			}
			now += Time.deltaTime;
		}

		internal static void Awaken(MonoBehaviour b)
		{
			Send(b, "Awake");
			starting.Add(b);
		}

		internal static void Play(AudioClip clip)
		{
			if (clip)
				Sounds.Add(clip.name);
		}

		static List<MonoBehaviour> Started() =>
			Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !starting.Contains(b)).ToList();

		static void Gui(EventType type, Vector2 mouse)
		{
			Event.current = new Event { type = type, mousePosition = mouse };
			Started().ForEach(b => Send(b, "OnGUI"));
		}

		static void Move()
		{
			foreach (var body in Objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r).ToList())
			{
				body.transform.position += body.velocity * Time.deltaTime;
				body.transform.Rotate(0, 0, body.spin * Time.deltaTime * 180 / (float)Math.PI);
			}
		}

		static void Contacts()
		{
			var colliders = Objects.Select(o => o.GetComponent<Collider>()).Where(c => c).ToList();
			var touchingNow = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; ++i)
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					var (a, b) = (colliders[i], colliders[j]);
					var d = a.transform.position - b.transform.position;
					if (!a || !b || apart.Contains((a.gameObject.layer, b.gameObject.layer))
						|| d.x * d.x + d.y * d.y > (a.radius + b.radius) * (a.radius + b.radius))
						continue;
					touchingNow.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
						SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
					}
				}
			touching = touchingNow;
		}

		static void SendAll(GameObject o, string message, object argument) =>
			o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, argument));

		static void Send(MonoBehaviour b, string message, params object[] arguments)
		{
			if (b)
				b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, arguments);
		}
	}
}
