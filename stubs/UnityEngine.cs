// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): only the members this
// project calls. Coroutines run to their end at once, nested ones included; WWW makes its HTTP request
// when it is made; Resources.Load reads sprites from the Resources folder beside the program and builds
// the prefabs that the scene stand-in registers.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original)
		{
			GameObject go = original.build();
			go.build = original.build;
			return go;
		}

		public static void Destroy(Object obj)
		{
			(obj as GameObject)?.transform.SetParent(null);
		}
	}

	public class GameObject : Object
	{
		internal Func<GameObject> build;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>Awake runs as the component is added, as Unity does on an active object.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		private readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class Coroutine { }

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
				if (routine.Current is IEnumerator nested)
					StartCoroutine(nested);
			return new Coroutine();
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	/// <summary>One frame is a sixtieth of a second.</summary>
	public static class Time
	{
		public static float deltaTime => 1f / 60;
		public static float unscaledDeltaTime => 1f / 60;
	}

	public class Texture2D : Object
	{
		public readonly byte[] data;
		public Texture2D(byte[] png) { data = png; }
		// A PNG's width and height are big-endian at bytes 16 and 20.
		public int width => data.Length > 23 ? BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)) : 0;
		public int height => data.Length > 23 ? BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)) : 0;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		/// <summary>Prefab builders by path, filled by the scene stand-in.</summary>
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject))
			{
				// The prefab itself is only a handle: Instantiate builds each copy.
				return prefabs.TryGetValue(path, out Func<GameObject> build) ? new GameObject(path) { build = build } as T : null;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			return new Sprite { name = Path.GetFileName(path), texture = new Texture2D(File.ReadAllBytes(file)) } as T;
		}
	}

	/// <summary>The request is made in the constructor; a body makes it a POST, none a GET.</summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public Texture2D texture => new Texture2D(bytes);

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
					req.Content = new ByteArrayContent(postData);
				foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
						req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage res = client.Send(req);
				bytes = res.Content.ReadAsByteArrayAsync().Result;
				if (!res.IsSuccessStatusCode)
					error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
