// Stands in for the Unity engine: objects, components, frames, coroutines and popup scenes; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Object, whose == also treats a destroyed object as null, == here compares
	/// references only.
	/// </summary>
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		public string name;

		public int GetInstanceID()
		{
			return id;
		}

		/// <summary>
		/// Only a GameObject is copied here, while Unity also takes a component. Each component is
		/// a shallow copy whose references still point at the source's objects, where Unity
		/// redirects references inside the copied hierarchy to the copies. No Awake runs on the
		/// copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.components.Clear();
			foreach (Component component in source.components)
			{
				Object clone = (Object)component.MemberwiseClone();
				clone.id = ++lastId;
				copy.Attach((Component)clone);
			}
			copy.transform = copy.GetComponent<Transform>();
			return copy;
		}
	}

	public class GameObject : Object
	{
		static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// No Awake or Start is called here, whereas Unity's AddComponent runs Awake at once and
		/// Start before the first Update.
		/// </summary>
		public Component AddComponent(Type type)
		{
			return Attach((Component)Activator.CreateInstance(type));
		}

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour.Register(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method on every component that has it, as Unity does; an inactive object gets nothing.
		public void SendMessage(string methodName)
		{
			if (!activeSelf)
				return;
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (method != null)
				{
					method.Invoke(component, null);
					received = true;
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver");
		}

		public static GameObject Find(string name)
		{
			return all.LastOrDefault(go => go.activeSelf && go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
		}

		static List<Routine> routines = new List<Routine>();
		static List<MonoBehaviour> updated = new List<MonoBehaviour>();

		public void StartCoroutine(IEnumerator routine)
		{
			Resume(new Routine { owner = this, body = routine });
		}

		static void Resume(Routine routine)
		{
			if (!routine.body.MoveNext())
				return;
			// Any yielded value other than WaitForSeconds resumes on the next frame, so yielding a
			// nested coroutine does not wait for it as Unity does.
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wakeAt = Time.time + (wait != null ? wait.seconds : 0f);
			routines.Add(routine);
		}

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour && Method(component, "Update") != null)
				updated.Add((MonoBehaviour)component);
		}

		internal static MethodInfo Method(object target, string name)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		// One frame: Update on each active behaviour, then the coroutines that are due; an inactive object's coroutines stop.
		internal static void Frame()
		{
			foreach (MonoBehaviour behaviour in updated.ToArray())
				if (behaviour.enabled && behaviour.gameObject.activeSelf)
					Method(behaviour, "Update").Invoke(behaviour, null);
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.owner.gameObject.activeSelf)
					routines.Remove(routine);
				else if (routine.wakeAt <= Time.time + 0.0001f)
				{
					routines.Remove(routine);
					Resume(routine);
				}
			}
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

	public static class Time
	{
		public static float time;
		/// <summary>
		/// A fixed frame length here, whereas in Unity deltaTime is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime = 0.02f;

		// The stand-in's own call: plays frames for a span of game time, as the engine's loop would.
		public static void Play(float seconds)
		{
			for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
			{
				time += deltaTime;
				MonoBehaviour.Frame();
			}
		}
	}

	public static class Application
	{
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "popups");
		public static string openedURL;

		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("Application.OpenURL " + url);
		}

		// No scene files here: a popup's scene is its root object named as the popup with its handler, and each
		// serialized reference a blank placeholder of the field's type.
		public static void LoadLevelAdditive(string name)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name + "Handler")).First(t => t != null);
			GameObject root = new GameObject(name);
			Component handler = root.AddComponent(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!typeof(Object).IsAssignableFrom(field.FieldType) || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
					continue;
				GameObject placeholder = new GameObject(field.Name);
				// a particle prefab's placeholder carries its emitter
				if (field.Name.StartsWith("particle"))
					placeholder.AddComponent<ParticleEmitter>();
				if (field.FieldType == typeof(GameObject))
					field.SetValue(handler, placeholder);
				else if (field.FieldType == typeof(Transform))
					field.SetValue(handler, placeholder.transform);
				else
					field.SetValue(handler, placeholder.AddComponent(field.FieldType));
			}
			MethodInfo awake = MonoBehaviour.Method(handler, "Awake");
			if (awake != null)
				awake.Invoke(handler, null);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class WWW
	{
		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}

	public class Camera : Behaviour
	{
	}

	public class BoxCollider : Behaviour
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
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

		public override string ToString()
		{
			return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion(0f, 0f, 0f, 1f);

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}
	}
}
