// A stand-in for the Unity engine, not the engine: the objects and components that src/ calls, written
// from those calls. Nothing is rendered or played; what would be is written down in Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Copies only the original's own components, as shallow copies. Unlike Unity, children are
		/// not copied, references to the original's parts are not remapped to the copy, and a
		/// GameObject passed as original throws an invalid cast.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = ((Component)original).gameObject;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			foreach (var c in source.components.Skip(1))
				copy.Add((Component)c.MemberwiseClone());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>src/ destroys whole GameObjects only.</summary>
		public static void Destroy(Object obj)
		{
			// Unlike Unity, which destroys at the end of the frame and also accepts a component,
			// this takes the object out of play at once and throws for anything that is not a
			// GameObject.
			var go = (GameObject)obj;
			go.destroyed = true;
			go.inPlay = false;
			Engine.Objects.Remove(go);
			go.components.ForEach(c => c.destroyed = true);
			foreach (var child in go.transform.children.ToList())
				Destroy(child.gameObject);
		}

		public static void Destroy(Object obj, float t) => Engine.timed.Add((obj, Engine.now + t));

		public static void DestroyImmediate(Object obj) => Destroy(obj);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inPlay = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.Objects.Add(this);
			Add(new Transform());
		}

		public Transform transform => (Transform)components[0];

		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		public Component AddComponent(string className) => Add((Component)Activator.CreateInstance(
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)));

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inPlay && c is MonoBehaviour b)
				Engine.Awaken(b);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public class MonoBehaviour : Component { }

	public enum Space { World }

	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition;
			set => localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
		}

		public Quaternion rotation
		{
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var (p, r) = (position, rotation);
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				(position, rotation) = (p, r);
			}
		}

		public void Translate(Vector3 v, Space relativeTo) => position += v;
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
	}

	/// <summary>Moves in the plane z = 0 by what AddForce and AddTorque gave it; spin in radians a second.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		internal Vector3 velocity;
		internal float spin;
		public void AddForce(Vector3 f) => velocity += new Vector3(f.x, f.y, 0) / mass * Time.fixedDeltaTime;
		public void AddTorque(float x, float y, float z) => spin += z / mass * Time.fixedDeltaTime;
	}

	/// <summary>A sphere; its new contacts call OnTriggerEnter or OnCollisionEnter.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision
	{
		public readonly GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal Collision(GameObject other) => gameObject = other;
	}

	public class Renderer : Component { public Material material; }
	public class ParticleEmitter : Component { public bool emit; }
	public class TextMesh : Component { public string text; }
	public class Material : Object { }
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void PlayOneShot(AudioClip c) => Engine.Play(c);
		public void Stop() => Engine.Sounds.Add("(stop)");
		/// <summary>
		/// The delay is ignored here; Unity waits that many samples before playing.
		/// </summary>
		public void Play(ulong delay) => Engine.Play(clip);
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) => Engine.Play(c);
	}
}
