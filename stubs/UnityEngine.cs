// Stand-in for the Unity engine, which can't run here: only the members that the project calls,
// in namespace UnityEngine. There are no scenes, frames or rendering; Android is reached through
// AndroidJavaClass, which finds a Java class as the C# class of that full name in stubs/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Does nothing, unlike Unity, which keeps the object alive across scene loads; this stub
		/// has no scenes.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> children = new List<Transform> ();
		private Transform mParent;

		public string name {
			get { return gameObject.name; }
		}

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null)
					mParent.children.Remove (this);
				mParent = value;
				if (value != null)
					value.children.Add (this);
			}
		}

		public IEnumerator GetEnumerator ()
		{
			return children.GetEnumerator ();
		}
	}

	public class GameObject : Object
	{
		private static readonly List<GameObject> all = new List<GameObject> ();
		private readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public string name = "";

		public bool activeSelf { get; private set; } = true;

		public GameObject ()
		{
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		//as Unity does: the component is attached, then its Awake runs
		public T AddComponent<T> () where T : Component
		{
			T component = Activator.CreateInstance<T> ();
			component.gameObject = this;
			components.Add (component);
			Call (component, "Awake");
			return component;
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		/// <summary>
		/// Includes components of inactive children, unlike Unity's default, which skips inactive
		/// objects.
		/// </summary>
		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = components.OfType<T> ().ToList ();
			foreach (Transform child in transform)
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return found.ToArray ();
		}

		/// <summary>
		/// Finds inactive objects too, while Unity's GameObject.Find returns only active ones; the
		/// first object with the name wins.
		/// </summary>
		public static GameObject Find (string name)
		{
			return all.Find (o => o.name == name);
		}

		/// <summary>
		/// A component without the method is skipped silently, while Unity by default logs an error
		/// when no component receives the message.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (Component component in components.ToArray ())
				Call (component, methodName, value);
		}

		private static void Call (Component component, string methodName, params object[] args)
		{
			MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (component, args);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	//kept in memory for the run
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue)
		{
			return prefs.TryGetValue (key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			prefs [key] = value;
		}

		public static string GetString (string key, string defaultValue)
		{
			return prefs.TryGetValue (key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			prefs [key] = value;
		}

		public static void DeleteAll ()
		{
			prefs.Clear ();
		}
	}

	public static class Time
	{
		public static float realtimeSinceStartup {
			get { return (float) (DateTime.Now - System.Diagnostics.Process.GetCurrentProcess ().StartTime).TotalSeconds; }
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	//the host sets the touches of this frame
	public static class Input
	{
		public static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected Type type;
		private readonly object target;

		internal AndroidJavaObject (object target)
		{
			this.target = target;
			type = target?.GetType ();
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return (T) Invoke (methodName, args);
		}

		protected object Invoke (string methodName, object[] args)
		{
			return type.GetMethod (methodName, Array.ConvertAll (args, a => a.GetType ())).Invoke (target, args);
		}

		/// <summary>
		/// Empty, unlike Unity's Dispose, which releases the Java reference.
		/// </summary>
		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (null)
		{
			type = Type.GetType (className, true);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Invoke (methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return (T) Invoke (methodName, args);
		}

		public T GetStatic<T> (string fieldName)
		{
			return (T) type.GetField (fieldName).GetValue (null);
		}
	}
}
