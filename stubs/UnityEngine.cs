// Stand-in for the Unity engine: a plain replacement with only the members that this project's
// code calls, doing that work in plain C# so that the game's scripts run outside the engine. It
// renders, plays and simulates nothing else. Host runs the frames in the engine's place.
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

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, and any other Object throws on the cast;
			// Unity's Instantiate also clones a Component together with its object.
			return ((GameObject)original).Clone(null, original.name + "(Clone)");
		}

		/// <summary>Takes effect at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			// A Component passed here is dropped at the end of the frame and stays attached,
			// unlike Unity, which removes that component.
			Host.doomed.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return GameObject.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		public Transform transform;

		/// <summary>
		/// Any string can be set as a tag here, unlike Unity, which throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			// The Transform is kept outside the component list, so GetComponent<Transform>() and
			// FindObjectOfType<Transform>() give null here, unlike Unity.
			this.transform = new Transform();
			this.transform.gameObject = this;
			GameObject.scene.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			this.Attach(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return this.components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return GameObject.scene.Find(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return GameObject.scene.FindAll(g => g.tag == tag).ToArray();
		}

		public void SendMessage(string methodName)
		{
			// A name that no component has a method for is skipped silently here, unlike Unity,
			// whose default logs an error when there is no receiver.
			foreach (MonoBehaviour behaviour in this.components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Call(methodName);
			}
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			this.components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.Call("Awake");
				if (behaviour.enabled)
				{
					behaviour.Call("OnEnable");
				}
				Host.starting.Add(behaviour);
			}
		}

		internal GameObject Clone(Transform parent, string name)
		{
			GameObject copy = new GameObject(name);
			copy.tag = this.tag;
			copy.layer = this.layer;
			copy.transform.Attach(parent);
			copy.transform.localPosition = this.transform.localPosition;
			copy.transform.localScale = this.transform.localScale;
			copy.transform.localEulerAngles = this.transform.localEulerAngles;
			foreach (Component component in this.components)
			{
				copy.Attach(component.Copy());
			}
			foreach (Transform child in this.transform.children)
			{
				child.gameObject.Clone(copy.transform, child.gameObject.name);
			}
			return copy;
		}

		/// <summary>The end-of-frame part of Destroy, for this object and its children.</summary>
		internal void Vanish()
		{
			if (this.destroyed)
			{
				return;
			}
			foreach (Transform child in this.transform.children.ToList())
			{
				child.gameObject.Vanish();
			}
			foreach (Component component in this.components)
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && behaviour.enabled)
				{
					behaviour.Call("OnDisable");
				}
				// Only OnDisable runs here; Unity also calls OnDestroy on each destroyed
				// behaviour.
				component.destroyed = true;
			}
			this.destroyed = true;
			this.transform.Attach(null);
			GameObject.scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return this.gameObject.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			// A shallow copy: fields that point at objects inside the cloned hierarchy still point
			// at the original's, and arrays and lists are shared, whereas Unity's Instantiate
			// points such references at the copies.
			return (Component)this.MemberwiseClone();
		}

		/// <summary>Calls the parameterless method of that name, if this component has one.</summary>
		internal object Call(string methodName)
		{
			MethodInfo method = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return (method == null) ? null : method.Invoke(this, null);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if (value != this.isEnabled)
				{
					this.isEnabled = value;
					this.Call(value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			new Coroutine(this, routine, null).Step();
		}

		public void StartCoroutine(string methodName)
		{
			new Coroutine(this, (IEnumerator)this.Call(methodName), methodName).Step();
		}

		public void StopCoroutine(string methodName)
		{
			Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			this.StartCoroutine(this.CallLater(methodName, time));
		}

		private IEnumerator CallLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			this.Call(methodName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	internal class Coroutine
	{
		internal MonoBehaviour owner;

		internal string name;

		internal double due;

		private IEnumerator body;

		internal Coroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			this.owner = owner;
			this.body = body;
			this.name = name;
			Host.routines.Add(this);
		}

		internal void Step()
		{
			if (!this.owner || !this.body.MoveNext())
			{
				Host.routines.Remove(this);
				return;
			}
			WaitForSeconds wait = this.body.Current as WaitForSeconds;
			this.due = Host.Now + ((wait == null) ? 0f : wait.seconds);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;

		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 localEulerAngles;

		internal List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		private Vector3 ParentScale
		{
			get { return (this.parentTransform == null) ? new Vector3(1f, 1f, 1f) : this.parentTransform.WorldScale; }
		}

		private Vector3 WorldScale
		{
			get { return Vector3.Scale(this.ParentScale, this.localScale); }
		}

		public Vector3 position
		{
			// Every rotation in the chain is ignored here; Unity also turns the scaled offset by
			// the parent's rotation.
			get { return (this.parentTransform == null) ? this.localPosition : this.parentTransform.position + Vector3.Scale(this.ParentScale, this.localPosition); }
			set { this.localPosition = (this.parentTransform == null) ? value : Divide(value - this.parentTransform.position, this.ParentScale); }
		}

		/// <summary>Setting it keeps the world position and scale.</summary>
		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				Vector3 worldPosition = this.position;
				Vector3 worldScale = this.WorldScale;
				this.Attach(value);
				this.position = worldPosition;
				this.localScale = Divide(worldScale, this.ParentScale);
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		internal void Attach(Transform parent)
		{
			if (this.parentTransform != null)
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
		}
	}

	public struct Color
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}
	}

	public class Material : Object
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		public int sortingOrder;

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material();
			copy.material.color = this.material.color;
			return copy;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class CircleCollider2D : Component
	{
		public float radius = 0.5f;

		public bool isTrigger;
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
	}

	public class Camera : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>The stand-in speaker: it writes the name of the clip it plays to the console.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool loop;

		public void Play()
		{
			Console.WriteLine("[sound] " + this.clip.name);
		}
	}

	public static class Random
	{
		private static System.Random source = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			// A fixed 1/60 second, unlike Unity, where it is the measured length of each frame.
			get { return 1f / Host.FramesPerSecond; }
		}
	}

	/// <summary>
	/// The host's part of the engine: it runs the frames and unloads the scene. Not engine API.
	/// </summary>
	public static class Host
	{
		internal const int FramesPerSecond = 60;

		internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();

		internal static List<Coroutine> routines = new List<Coroutine>();

		internal static List<Object> doomed = new List<Object>();

		private static long frame;

		internal static double Now
		{
			get { return (double)Host.frame / FramesPerSecond; }
		}

		/// <summary>
		/// Runs the frames for that span, 60 a second: pending Starts, Updates, the coroutines and
		/// Invokes that are due, then the frame's destroys.
		/// </summary>
		public static void RunFrames(float seconds)
		{
			long frames = (long)Math.Round(seconds * FramesPerSecond);
			for (long i = 0; i < frames; i++)
			{
				Host.frame++;
				while (Host.starting.Count > 0)
				{
					MonoBehaviour behaviour = Host.starting[0];
					Host.starting.RemoveAt(0);
					if (behaviour)
					{
						// Start runs even on a disabled behaviour here, unlike Unity, which holds
						// it back until the behaviour is first enabled.
						behaviour.Call("Start");
					}
				}
				foreach (MonoBehaviour behaviour in GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				{
					if (behaviour && behaviour.enabled)
					{
						behaviour.Call("Update");
					}
				}
				foreach (Coroutine routine in Host.routines.Where(r => r.due <= Host.Now + 1e-6).ToList())
				{
					if (Host.routines.Contains(routine))
					{
						routine.Step();
					}
				}
				while (Host.doomed.Count > 0)
				{
					GameObject gameObject = Host.doomed[0] as GameObject;
					Host.doomed.RemoveAt(0);
					if (gameObject != null)
					{
						gameObject.Vanish();
					}
				}
			}
		}

		/// <summary>Destroys every object at once, so that the next scene starts clean.</summary>
		public static void UnloadScene()
		{
			foreach (GameObject gameObject in GameObject.scene.ToList())
			{
				gameObject.Vanish();
			}
			Host.starting.Clear();
			Host.routines.Clear();
			Host.doomed.Clear();
		}
	}
}
