// Stand-in for the Unity engine: only the members this project calls. What a player would see is
// written to standard output, one line each; coroutines and Invoke run on a game clock that only
// the host advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class GameClock
	{
		public static float time;
		static List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

		public static void Schedule(float delay, Action call)
		{
			pending.Add(new KeyValuePair<float, Action>(time + delay, call));
		}

		// Runs every call that falls due within the next seconds, in time order.
		public static void Advance(float seconds)
		{
			float end = time + seconds;
			KeyValuePair<float, Action> due;
			while ((due = pending.Where(p => p.Key <= end).OrderBy(p => p.Key).FirstOrDefault()).Value != null)
			{
				pending.Remove(due);
				time = due.Key;
				due.Value();
			}
			time = end;
		}

		// A new scene: the objects and pending calls of the one before are gone.
		public static void Reset()
		{
			pending.Clear();
			Object.scene.Clear();
		}
	}

	public class Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		public string name;

		/// <summary>
		/// Searches every object, inactive ones too, in creation order; Unity's FindObjectOfType
		/// skips inactive objects.
		/// </summary>
		public static T FindObjectOfType<T>() where T : class
		{
			return scene.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object
	{
		List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Prints a line only when the state actually changes, which Unity does not do.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active != value)
				Console.WriteLine(name + (value ? " shown" : " hidden"));
			active = value;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		// Calls the named method, private ones too, on each component of this object.
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component handles does nothing here, whereas Unity's default
			// SendMessage logs an error for it.
			foreach (Component component in components.ToArray())
				component.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				ParameterInfo[] parameters = method.GetParameters();
				method.Invoke(this, parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) });
			}
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine up to its first yield now, and each later step when the clock reaches it.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				GameClock.Schedule(wait == null ? 0f : wait.seconds, () => StartCoroutine(routine));
			}
		}

		public void Invoke(string methodName, float delay)
		{
			GameClock.Schedule(delay, () => Call(methodName, null));
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		Vector3 position, eulerAngles;
		Transform parentTransform;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; Console.WriteLine(gameObject.name + " moved to " + value); }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
			set { eulerAngles = value; Console.WriteLine(gameObject.name + " rotated to " + value); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			// Unlike in Unity, the old parent keeps this transform in its children, and a null
			// parent throws instead of detaching.
			set { parentTransform = value; value.children.Add(this); }
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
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

	public class TextMesh : Component
	{
		string value;

		public string text
		{
			get { return value; }
			set { this.value = value; Console.WriteLine(gameObject.name + " text: " + value); }
		}
	}

	public class Animator : Component
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public float GetFloat(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) ? (float)value : 0f;
		}
	}

	public class AudioSource : Component
	{
		public void Play()
		{
			Console.WriteLine(gameObject.name + " played");
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		// The bundle identifier of the player settings; here the APP_IDENTIFIER environment variable.
		public static string identifier = Environment.GetEnvironmentVariable("APP_IDENTIFIER");
		public static event Action quitting = delegate { };

		public static void LoadLevel(string name)
		{
			// Only prints the name; unlike Unity, it loads nothing and leaves the current objects
			// in place.
			Console.WriteLine("scene loaded: " + name);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("page opened: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			quitting();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Kept in a plain key=value file in the working directory, read back on first use.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.Parse(GetString(key, defaultValue.ToString()));
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
		}
	}
}
