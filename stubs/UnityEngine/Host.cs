// Stand-in for what the Unity host does around the game's scripts: the frame loop (Time, Start,
// Update, coroutines, delayed destroys, level loads), the mouse and screen, the log, Resources,
// and scene trees built from lines. The engine itself is not rebuilt; example/ and the tests drive
// this in its place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public static class Input
	{
		internal static bool held;
		internal static bool heldBefore;

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButtonDown(int button)
		{
			return 0 == button && held && !heldBefore;
		}

		public static bool GetMouseButton(int button)
		{
			return 0 == button && held;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return 0 == button && !held && heldBefore;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
			Host.log.Add(Convert.ToString(message));
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");
		public static string loadedLevelName { get; set; } = string.Empty;

		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object found;
			Host.resources.TryGetValue(path, out found);
			return found;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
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

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		internal bool Ready()
		{
			WWW www = wait as WWW;
			// Never again in the frame that yielded.
			return Host.frame > frame && (null != www ? www.isDone : Time.time >= resumeAt);
		}

		// Runs to the next yield.
		internal void Advance()
		{
			done = false == routine.MoveNext();
			wait = done ? null : routine.Current;
			WaitForSeconds seconds = wait as WaitForSeconds;
			resumeAt = null != seconds ? Time.time + seconds.seconds : Time.time;
			frame = Host.frame;
		}
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
		internal static string pendingLevel;
		internal static int frame;
		public static List<string> log = new List<string>();
		public static bool quit;
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		/// <summary>Drops every object, coroutine and registration: a new, empty engine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in SceneObjects())
			{
				go.DestroyTree();
			}
			coroutines.Clear();
			later.Clear();
			AssetBundle.open.Clear();
			log.Clear();
			resources.Clear();
			shaders.Clear();
			levels.Clear();
			pendingLevel = null;
			quit = false;
			Time.time = 0;
			Input.held = false;
			Input.heldBefore = false;
			Application.loadedLevelName = string.Empty;
		}

		public static GameObject[] SceneObjects()
		{
			return objects.Where(go => false == go.destroyed).ToArray();
		}

		/// <summary>Sets the mouse for the next frame.</summary>
		public static void SetMouse(bool held, float x, float y)
		{
			Input.held = held;
			Input.mousePosition = new Vector3(x, y, 0);
		}

		/// <summary>One frame: time, Start and Update, coroutines, due delayed calls, a level load.</summary>
		public static void Step(float deltaTime = 1.0f / 60)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (GameObject go in SceneObjects())
			{
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (behaviour.isActiveAndEnabled && false == behaviour.destroyed)
					{
						if (false == behaviour.started)
						{
							behaviour.started = true;
							behaviour.SendMessage("Start");
						}
						behaviour.SendMessage("Update");
					}
				}
			}
			foreach (Coroutine routine in coroutines.ToArray())
			{
				if (null == routine.owner)
				{
					routine.done = true;
				}
				else if (routine.Ready())
				{
					routine.Advance();
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<float, Action> call in later.Where(c => c.Key <= Time.time).ToArray())
			{
				later.Remove(call);
				call.Value();
			}
			if (null != pendingLevel)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in SceneObjects().Where(go => null == go.transform.parent && false == go.keepOnLoad))
				{
					go.DestroyTree();
				}
				Application.loadedLevelName = level;
				levels[level]();
			}
			Input.heldBefore = Input.held;
		}

		/// <summary>Steps frames, a millisecond apart so that fetches can finish, until done or maxFrames.</summary>
		public static bool StepUntil(Func<bool> done, int maxFrames = 3000)
		{
			for (int frame = 0; frame < maxFrames && false == done(); frame++)
			{
				Step();
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutine.Advance();
			if (false == coroutine.done)
			{
				coroutines.Add(coroutine);
			}
			return coroutine;
		}

		internal static void Later(float time, Action call)
		{
			later.Add(new KeyValuePair<float, Action>(time, call));
		}

		/// <summary>
		/// Builds a tree from lines "child/path@x,y,z:Component=arg,Component" (an empty path is the
		/// root; position and components may be left out). An asset is a prefab outside the scene.
		/// </summary>
		public static GameObject Build(string name, string lines, bool asset = false)
		{
			GameObject root = new GameObject(name, asset);
			List<KeyValuePair<GameObject, string>> parts = new List<KeyValuePair<GameObject, string>>();
			foreach (string line in lines.Split('\n').Select(l => l.Trim()).Where(l => 0 < l.Length))
			{
				int colon = line.IndexOf(':');
				string path = colon < 0 ? line : line.Substring(0, colon);
				string[] place = path.Split('@');
				GameObject node = root;
				foreach (string part in place[0].Split('/').Where(p => 0 < p.Length))
				{
					Transform child = node.transform.FindChild(part);
					if (null == child)
					{
						child = new GameObject(part, asset).transform;
						child.SetParent(node.transform);
					}
					node = child.gameObject;
				}
				if (1 < place.Length)
				{
					float[] xyz = place[1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
					node.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
				}
				if (0 <= colon)
				{
					parts.Add(new KeyValuePair<GameObject, string>(node, line.Substring(colon + 1)));
				}
			}
			// Components come once every node stands, so that Awake finds the whole tree.
			foreach (KeyValuePair<GameObject, string> part in parts)
			{
				foreach (string spec in part.Value.Split(',').Select(s => s.Trim()).Where(s => 0 < s.Length))
				{
					string[] typeAndArg = spec.Split(new[] { '=' }, 2);
					Component added = part.Key.AddComponent(ComponentType(typeAndArg[0]));
					if (1 < typeAndArg.Length)
					{
						added.Configure(typeAndArg[1]);
					}
				}
			}
			return root;
		}

		static Type ComponentType(string name)
		{
			// The game's assembly may not be loaded yet when its first scene is built.
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies().ToArray())
			{
				foreach (AssemblyName reference in loaded.GetReferencedAssemblies())
				{
					Assembly.Load(reference);
				}
			}
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => false == a.IsDynamic)
				.SelectMany(a => a.GetExportedTypes())
				.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
			if (null == type)
			{
				throw new ArgumentException("No component type " + name);
			}
			return type;
		}
	}
}
