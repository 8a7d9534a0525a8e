// Stand-in for the Unity engine's player loop, the host's side of the engine stand-in: it keeps
// the loaded scene and the assets, builds the scenes that the host registers by name, and steps
// frames of game time, sending the scripts their messages (Awake, Start, FixedUpdate, Update,
// triggers, visibility, coroutines, animation events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public static class Engine
	{
		/// One frame is one physics step of game time.
		public const float step = 0.02f;
		/// Scene builders by name, for Application.LoadLevel.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// The PlayerPrefs file.
		public static string prefs = "playerprefs.txt";

		internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static string pending;
		static List<Routine> routines = new List<Routine>();
		static HashSet<Renderer> seen = new HashSet<Renderer>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float at;
			public int frame;
		}

		/// A prefab: an object that is not in the scene, gets no messages and is not found.
		public static GameObject Asset(string name)
		{
			GameObject asset = new GameObject(name);
			asset.asset = true;
			return asset;
		}

		/// Empties the scene and the PlayerPrefs read, and sets the clock back to 0.
		public static void Reset()
		{
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			seen.Clear();
			touching.Clear();
			pending = null;
			Time.time = 0;
			PlayerPrefs.data = null;
			Input.keys.Clear();
			Input.touches.Clear();
		}

		/// The engine saves PlayerPrefs when the player quits.
		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = step;
			Time.time += step;
			Input.NextFrame();
			List<Component> fresh;
			while ((fresh = Live().Where(c => !c.started).ToList()).Count > 0)
			{
				foreach (Component c in fresh)
				{
					c.started = true;
					Call(c, "Start", null);
				}
			}
			Run("FixedUpdate");
			Triggers();
			Run("Update");
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.gameObject.destroyed) routines.Remove(r);
				else if (r.frame != frame && Time.time >= r.at - step / 4)
				{
					routines.Remove(r);
					Resume(r.owner, r.body);
				}
			}
			foreach (Animator a in Live().OfType<Animator>()) a.Tick();
			foreach (GameObject g in objects.ToList())
			{
				foreach (Renderer r in g.components.OfType<Renderer>())
				{
					bool visible = g.inScene && g.activeInHierarchy && r.enabled;
					if (visible && seen.Add(r)) Broadcast(g, "OnBecameVisible", null);
					else if (!visible && seen.Remove(r)) Broadcast(g, "OnBecameInvisible", null);
				}
			}
			foreach (GameObject g in doomed) Kill(g);
			doomed.Clear();
			if (pending != null)
			{
				string scene = pending;
				pending = null;
				foreach (GameObject g in objects.ToList()) Kill(g);
				routines.Clear();
				touching.Clear();
				scenes[scene]();
			}
			for (int i = 0; i < Input.touches.Count; i++) Input.touches[i] = new Touch { position = Input.touches[i].position, phase = TouchPhase.Stationary };
		}

		internal static List<GameObject> Scene()
		{
			return objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
		}

		static List<Component> Live()
		{
			return Scene().SelectMany(g => g.components).Where(c => c.awake && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToList();
		}

		static void Run(string message)
		{
			foreach (Component c in Live())
			{
				if (c.gameObject.activeInHierarchy) Call(c, message, null);
			}
		}

		/// Awake for the components of an active scene object and its children that had none yet.
		internal static void Wake(GameObject g)
		{
			if (!g.inScene || !g.activeInHierarchy) return;
			foreach (Component c in g.components.Where(c => !c.awake).ToList())
			{
				c.awake = true;
				Call(c, "Awake", null);
			}
			foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
		}

		internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, self = original.self };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component k = (Component)Activator.CreateInstance(c.GetType());
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, map).transform.Attach(g.transform);
			return g;
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (Renderer r in g.components.OfType<Renderer>())
			{
				if (seen.Remove(r)) Broadcast(g, "OnBecameInvisible", null);
			}
			g.destroyed = true;
			objects.Remove(g);
			g.transform.Attach(null);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator body)
		{
			if (!body.MoveNext()) return;
			WaitForSeconds wait = body.Current as WaitForSeconds;
			routines.Add(new Routine { owner = owner, body = body, at = Time.time + (wait == null ? 0 : wait.seconds), frame = frame });
		}

		/// The colliders of each CharacterController's object and children against every other
		/// collider, where one of the pair is a trigger.
		static void Triggers()
		{
			List<Collider> colliders = Live().OfType<Collider>().ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (CharacterController controller in colliders.OfType<CharacterController>())
			{
				Collider[] own = controller.GetComponentsInChildren<Collider>();
				foreach (Collider a in own)
				{
					foreach (Collider b in colliders)
					{
						if (!own.Contains(b) && (a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add(Tuple.Create(a, b));
					}
				}
			}
			foreach (var pair in now.Where(p => !touching.Contains(p))) Meet(pair, "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p))) Meet(pair, "OnTriggerExit");
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			Vector3 sa = a.transform.localScale, sb = b.transform.localScale;
			return Math.Abs(d.x) * 2 <= a.size.x * sa.x + b.size.x * sb.x && Math.Abs(d.y) * 2 <= a.size.y * sa.y + b.size.y * sb.y
				&& Math.Abs(d.z) * 2 <= a.size.z * sa.z + b.size.z * sb.z;
		}

		static void Meet(Tuple<Collider, Collider> pair, string message)
		{
			Broadcast(pair.Item1.gameObject, message, pair.Item2);
			Broadcast(pair.Item2.gameObject, message, pair.Item1);
		}

		/// Sends the message to every component of the object; false when none takes it.
		internal static bool Broadcast(GameObject g, string message, object value)
		{
			bool taken = false;
			foreach (Component c in g.components.ToList()) taken |= Call(c, message, value);
			return taken;
		}

		/// Message methods are found by name whatever their visibility.
		internal static bool Call(Component c, string message, object value)
		{
			string key = c.GetType().FullName + "." + message;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				methods[key] = method = c.GetType().GetMethods(members).FirstOrDefault(m => m.Name == message);
			}
			if (method == null) return false;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				args = new[] { parameters[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
			}
			try
			{
				method.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Error: " + e.InnerException);
			}
			return true;
		}
	}
}
