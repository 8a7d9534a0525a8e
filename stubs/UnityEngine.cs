// Stand-in for the Unity engine's scripting API (UnityEngine, UnityEngine.UI), written from the
// game's calls: only the members that its scripts, the example and the tests use. It is not the
// engine: nothing is drawn, and the host (Engine.cs) loads the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// Clones the object with its children and the field values of every component; references
		/// that point inside the original point at the clone's counterparts.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = Engine.Copy((GameObject)original, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (var field in t.GetFields(Engine.members | System.Reflection.BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						Object inside = value as Object;
						if (inside != null && map.ContainsKey(inside)) value = map[inside];
						field.SetValue(pair.Value, value);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Wake(clone);
			return clone;
		}

		/// Removes the object and its children from the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only a GameObject may be passed here: a component or another Object throws
			// InvalidCastException, while Unity destroys whatever it is given.
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool self = true, asset, destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		internal bool activeInHierarchy { get { return self && (transform.up == null || transform.up.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !destroyed && (transform.up == null ? !asset : transform.up.gameObject.inScene); } }
		public bool active { get { return self; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			self = value;
			if (!was) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			if (activeInHierarchy) found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// Calls the method on every component; the value is converted to the parameter's type.
		public void SendMessage(string methodName, object value)
		{
			if (!Engine.Broadcast(this, methodName, value)) Console.WriteLine("Error: SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			// Matches the exact name among active scene objects. Unlike Unity, this stub does not
			// resolve a path such as a/b.
			return Engine.Scene().FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.Scene().FirstOrDefault(g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// Runs the routine at once up to its first yield; the host resumes it.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(Later(methodName, time));
		}

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName, null);
		}
	}

	/// Position and rotation compose through the parent; scale stays local.
	public class Transform : Component
	{
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform up;
		internal List<Transform> children = new List<Transform>();

		internal void Attach(Transform parent)
		{
			if (up != null) up.children.Remove(this);
			up = parent;
			if (up != null) up.children.Add(this);
		}

		public Transform parent
		{
			get { return up; }
			set { Vector3 p = position; Quaternion r = rotation; Attach(value); position = p; rotation = r; }
		}

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4 { position = position, rotation = rotation, scale = localScale }; } }

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	/// The engine's axes: Euler turns about z, then x, then y; Euler(0,90,0) turns (0,0,1) to (1,0,0).
	public struct Quaternion
	{
		internal float x, y, z, w;
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z) { return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1); }
		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	/// Kept as the transform's parts: enough to place a mesh's vertices.
	public struct Matrix4x4
	{
		internal Vector3 position, scale;
		internal Quaternion rotation;
		internal Vector3 MultiplyPoint(Vector3 p) { return position + rotation * new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z); }
	}

	public struct Color
	{
		internal float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}

	/// Setting seed restarts the sequence: the same seed gives the same values.
	public static class Random
	{
		static int current;
		static System.Random generator = new System.Random(0);
		public static int seed { get { return current; } set { current = value; generator = new System.Random(value); } }
		public static int Range(int min, int max) { return max > min ? min + generator.Next(max - min) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600 here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

	/// The host sets the keys held and the touches for the next frame.
	public static class Input
	{
		public static HashSet<string> keys = new HashSet<string>();
		public static List<Touch> touches = new List<Touch>();
		static HashSet<string> held = new HashSet<string>(), down = held, up = held;
		static readonly string[] names = { "up", "down", "left", "right" };

		internal static void NextFrame()
		{
			down = new HashSet<string>(keys.Except(held));
			up = new HashSet<string>(held.Except(keys));
			held = new HashSet<string>(keys);
		}

		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode key) { return held.Contains(names[(int)key]); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	/// Kept in the plain text file Engine.prefs, read at first use and written by Save.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> data;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(Engine.prefs))
				{
					foreach (string[] line in File.ReadAllLines(Engine.prefs).Select(l => l.Split('\t')).Where(l => l.Length == 3))
					{
						data[line[0]] = line[1] == "int" ? (object)int.Parse(line[2], CultureInfo.InvariantCulture) : float.Parse(line[2], CultureInfo.InvariantCulture);
					}
				}
				return data;
			}
		}

		public static int GetInt(string key) { object v; return Data.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return Data.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }

		public static void Save()
		{
			File.WriteAllLines(Engine.prefs, Data.Select(p => p.Key + "\t" + (p.Value is int ? "int\t" : "float\t")
				+ ((IFormattable)p.Value).ToString(p.Value is int ? null : "R", CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// A registered scene replaces the current one at the end of the frame.
		public static void LoadLevel(string name)
		{
			if (Engine.scenes.ContainsKey(name)) Engine.pending = name;
			else Console.WriteLine("Error: scene '" + name + "' is not registered; nothing loads");
		}
	}

	public static class QualitySettings { public static int vSyncCount; }
	public static class RenderSettings { public static Color fogColor; }
	public static class AudioListener { public static bool pause; }

	public class Camera : Behaviour { public Color backgroundColor; }

	public enum LightRenderMode { Auto, ForcePixel }

	public class Light : Behaviour
	{
		public Color color;
		public LightRenderMode renderMode;
	}

	/// Every active renderer counts as in view.
	public class Renderer : Behaviour
	{
		/// <summary>
		/// A plain field that returns the assigned instance. Unity's material getter instead gives
		/// the renderer its own copy of the shared material.
		/// </summary>
		public Material material;
		public string sortingLayerName;
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time; }

	public class Material : Object
	{
		public Color color;
		public Vector2 mainTextureScale;

		public void CopyPropertiesFromMaterial(Material mat)
		{
			color = mat.color;
			mainTextureScale = mat.mainTextureScale;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the same mesh as sharedMesh. In Unity, reading mesh first gives the filter its
		/// own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		/// Holds the vertices of the instances that have a mesh, placed by their matrices.
		public void CombineMeshes(CombineInstance[] combine)
		{
			vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint)).ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Empty, so nothing is batched. Unity combines the given objects' meshes under the root.
		/// </summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public class ParticleAnimator : Component { public Color[] colorAnimation; }
	public class ParticleEmitter : Component { public Vector3 worldVelocity; }
	public class ParticleSystem : Component { public Color startColor; }

	/// Box bounds of size (scaled by localScale) around its transform; nothing blocks movement.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves by the full motion, with no collision, slope or step handling and no return value.
		/// Unity's Move stops at colliders and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	/// Plays a state; a state may have an animation event (a function name and a time), sent to
	/// the animator's object once the state has played that long.
	public class Animator : Behaviour
	{
		public string state;
		public Dictionary<string, KeyValuePair<string, float>> events = new Dictionary<string, KeyValuePair<string, float>>();
		float since;
		bool sent;

		public void Play(string stateName)
		{
			state = stateName;
			since = Time.time;
			sent = false;
		}

		internal void Tick()
		{
			KeyValuePair<string, float> e;
			if (sent || state == null || !events.TryGetValue(state, out e) || Time.time - since < e.Value) return;
			sent = true;
			gameObject.SendMessage(e.Key);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// Sends an HTTP GET to the url in the background.
	public class WWW
	{
		public WWW(string url) { new HttpClient().GetAsync(url); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent never adds the required component, as Unity does.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
	/// <summary>
	/// Setting isOn fires nothing here, while Unity's Toggle invokes onValueChanged. This is why
	/// the example's toggle command sends OnValueChanged itself.
	/// </summary>
	public class Toggle : Behaviour { public bool isOn; }
}
