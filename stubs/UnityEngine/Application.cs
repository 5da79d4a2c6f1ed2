// A plain stand-in for the Unity engine's player: frames, time, input, screen, levels and stored
// preferences. The host starts the game, hands in the touches and keys, and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		static Action<int> builder;
		static bool loading;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		public static int loadedLevel { get; private set; }
		
		// It plays the web player that loaded the game: the game's file is the program it runs.
		public static bool isWebPlayer => true;
		public static string srcValue => Path.GetFileName(Assembly.GetEntryAssembly().Location);
		public static string absoluteURL => new Uri(Assembly.GetEntryAssembly().Location).AbsoluteUri;
		
		// Takes effect at the end of the frame.
		public static void LoadLevel(int level)
		{
			loadedLevel = level;
			loading = true;
		}
		
		// The host's: starts the game afresh and builds level 0 with the given builder.
		public static void Start(Action<int> build)
		{
			builder = build;
			GameObject.scene.Clear();
			Object.doomed.Clear();
			touching.Clear();
			Time.frames = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Random.source = new System.Random(0);
			Input.touches = new Touch[0];
			Input.anyKeyDown = false;
			builder(loadedLevel = 0);
			Wake();
		}
		
		// The host's: runs one frame.
		public static void Frame()
		{
			Time.frames++;
			Time.deltaTime = Time.step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour script in scripts.Where(script => !script.started))
			{
				script.started = true;
				script.Send("Start");
			}
			Collide(Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled).ToList());
			scripts.ForEach(script => script.Send("Update"));
			if(loading)
			{
				loading = false;
				GameObject.scene.Where(go => go.transform.parent == null && !go.kept).ToList().ForEach(go => go.Kill());
				builder(loadedLevel);
			}
			Wake();
			foreach(var doom in Object.doomed.Where(doom => doom.at <= Time.time).ToList())
			{
				Object.doomed.Remove(doom);
				doom.go.Kill();
			}
		}
		
		// Awake goes once to each new script, after its object is made.
		static void Wake()
		{
			foreach(MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(script => !script.awoken))
			{
				script.awoken = true;
				script.Send("Awake");
			}
		}
		
		// Two colliders that start to overlap send OnCollisionEnter to the scripts on both.
		static void Collide(List<SphereCollider> colliders)
		{
			var now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < colliders.Count; i++)
			{
				for(int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					if(d.x * d.x + d.y * d.y + d.z * d.z < (a.radius + b.radius) * (a.radius + b.radius) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						Hit(a, b);
						Hit(b, a);
					}
				}
			}
			touching = now;
		}
		
		static void Hit(Collider c, Collider other)
		{
			foreach(MonoBehaviour script in c.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				script.Send("OnCollisionEnter", new Collision { gameObject = other.gameObject });
			}
		}
	}
	
	// A fixed step a frame, so that runs repeat exactly.
	public static class Time
	{
		internal const float step = 1 / 60f;
		internal static int frames;
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup => frames * step;
	}
	
	public struct Touch
	{
		public Vector2 position;
	}
	
	// The host hands in the touches and keys of each frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static bool anyKeyDown;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}
	
	public static class Screen
	{
		public const int width = 800, height = 600;
	}
	
	// Kept in playerprefs.txt in the working folder, one "key=value" a line.
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		
		static Dictionary<string, float> Read() => File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture)) : new Dictionary<string, float>();
		
		public static float GetFloat(string key, float defaultValue) => Read().TryGetValue(key, out float value) ? value : defaultValue;
		
		public static void SetFloat(string key, float value)
		{
			Dictionary<string, float> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
		}
	}
}
