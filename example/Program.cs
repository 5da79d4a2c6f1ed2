// The start: builds the game's scene in code, as the engine's scene would, and runs its frames on
// commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the whole host: Main turns typed commands into calls to Play, Build is handed to
/// Application.Start as the level builder, and Status reads the scene back by name and type after
/// each command.
/// </summary>
public static class Program
{
	// The bird's and the houses' distance from the planet's centre, and the saucers' hover height.
	const float ground = 12.124f;
	const float hover = 39.8f;
	
	public static void Main()
	{
		// Builds level 0 through Build before any command is read, so the first frame already has
		// the whole scene.
		Application.Start(Build);
		string line;
		// Reads until end of input, when ReadLine gives null.
		while((line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds = 0;
			// A timed command needs exactly two words and a non-negative number in invariant
			// culture, so "left 1.5" passes while "left 1,5", "left -1" or a bare "left" fall
			// through to the usage line.
			bool timed = word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
			if(timed && word[0] == "left")
			{
				Play(seconds, 100, 100);
			}
			else if(timed && word[0] == "right")
			{
				Play(seconds, 700, 100);
			}
			else if(timed && word[0] == "wait")
			{
				Play(seconds);
			}
			else if(word.Length == 1 && word[0] == "jump")
			{
				// A jump is a touch held for a single frame, since Play with 0 seconds still runs
				// one.
				Play(0, 400, 500);
			}
			else if(word.Length == 1 && word[0] == "key")
			{
				Input.anyKeyDown = true;
				Play(0);
			}
			else
			{
				Console.WriteLine("commands: left S, right S (hold a touch there for S seconds), jump, wait S, key");
				// Skips the status line, so only a valid command prints state.
				continue;
			}
			Console.WriteLine(Status());
		}
	}
	
	// Runs the frames of that many seconds, one at the least, with a touch held at (x, y) if given.
	public static void Play(float seconds, params float[] touch)
	{
		Input.touches = touch.Length == 0 ? new Touch[0] : new[] { new Touch { position = new Vector2(touch[0], touch[1]) } };
		// The frame count is seconds times 60, rounded to even on a tie, at the fixed step of 1/60
		// s: 0.5 gives 30 frames, 19.9 gives 1194, and 0 gives the minimum of one.
		for(int i = 0; i < Math.Max(1, Math.Round(seconds * 60)); i++)
		{
			Application.Frame();
			// Clearing the key after the first frame means a single key press is seen once.
			Input.anyKeyDown = false;
		}
		// Lifts the touch so the next call starts with no finger down.
		Input.touches = new Touch[0];
	}
	
	// An object's place around the planet, in degrees from the bird, to its right above 0.
	public static float Angle(Transform t) => MathF.Round(MathF.Atan2(t.position.x, t.position.y) / Mathf.Deg2Rad);
	
	// What the screen shows, in one line.
	static string Status()
	{
		// The manager is found anew each time, so after a reload the new one is read.
		var gms = GameObject.Find("_World").GetComponent<GameManagerScript>();
		// Destroyed lives drop out of the count because the stub's == makes them equal to null.
		string line = string.Format(CultureInfo.InvariantCulture, "{0:0.00}s score {1} lives {2} warning {3} | houses", Time.time, gms.points.text, gms.lives.Count(life => life != null), gms.warningSign.enabled ? "on" : "off");
		foreach(Building house in Object.FindObjectsOfType<Building>())
		{
			line += " " + Angle(house.transform);
		}
		line += " | saucers at angle/height, * attacking:";
		foreach(Enemy saucer in Object.FindObjectsOfType<Enemy>())
		{
			// Height is relative to the saucer's centre object: a UFO starts at 50, and a rounded
			// height of 39 or less counts as attacking, while 40 is only hovering.
			float height = MathF.Round(saucer.transform.localPosition.y);
			line += " " + (height < hover - 0.5f ? "*" : "") + Angle(saucer.transform) + "/" + height;
		}
		foreach(GameObject bird in GameObject.FindGameObjectsWithTag("Player"))
		{
			line += string.Format(CultureInfo.InvariantCulture, " | bird at {0:0.0}", bird.transform.position.y);
		}
		foreach(SoundManager music in Object.FindObjectsOfType<SoundManager>())
		{
			line += string.Format(CultureInfo.InvariantCulture, " | music at {0:0.00}", music.GetComponent<AudioSource>().volume);
		}
		if(Object.FindObjectsOfType<LandingEffect>().Length > 0)
		{
			line += " | landing effect";
		}
		// Life images are left out because lives are already counted, and the score label because
		// it opens the line.
		foreach(Image image in Object.FindObjectsOfType<Image>().Where(image => image.enabled && image.name != "Life"))
		{
			line += " | " + image.name;
		}
		foreach(Text text in Object.FindObjectsOfType<Text>().Where(text => text.enabled && text != gms.points))
		{
			line += " | " + text.text;
		}
		return line;
	}
	
	// Builds level 0, the only one.
	public static void Build(int level)
	{
		// The level number is ignored, so every load builds the same scene.
		GameObject world = Make("_World", Vector3.zero);
		world.AddComponent<AudioSource>();
		var gms = world.AddComponent<GameManagerScript>();
		gms.spawnTime = 20;
		
		// The centre and its UFO child both leave the scene once made a prefab, so no saucer
		// exists at start; a copy made by Instantiate has its center field remapped to the copy's
		// own centre.
		GameObject center = Make("Saucer", Vector3.zero);
		GameObject ufo = Make("UFO", new Vector3(0, 50, 0), center);
		Sphere(ufo, 2.5f);
		ufo.AddComponent<AudioSource>();
		var enemy = ufo.AddComponent<Enemy>();
		enemy.center = center;
		enemy.kaboom = Prefab("Kaboom");
		enemy.speed = 40;
		gms.enemyPrefab = center.AsPrefab();
		
		// The bird is a root object, not under _World, so it is not carried when the world's
		// transform changes.
		GameObject bird = Make("Bird", new Vector3(0, ground, 0), null, "Player");
		Sphere(bird, 1);
		var movement = bird.AddComponent<MovementScript>();
		movement.world = world;
		movement.maxSpeed = 500;
		movement.acceleration = 2;
		movement.deacceleration = 3;
		movement.jumpHeight = new Vector3(0, 26, 0);
		movement.airTime = 2;
		movement.landingEffect = Prefab("Landing");
		movement.landingEffect.AddComponent<LandingEffect>();
		movement.controls = UI<Image>("Controls", true);
		
		var endGame = new List<GameObject> { bird };
		GameObject poof = Prefab("Poof"), zap = Prefab("Zap");
		for(int i = 0; i < 3; i++)
		{
			// Houses stand at 60, 180 and 300 degrees round the centre; Angle reports the first as
			// 60 and the last as -60.
			float angle = (60 + 120 * i) * Mathf.Deg2Rad;
			var up = new Vector3(MathF.Sin(angle), MathF.Cos(angle), 0);
			// Each target sits at hover height above its house; targets are named 1 to 3 and
			// houses 01 to 03, all children of _World.
			GameObject target = Make("" + (i + 1), up * hover, world, "GameController");
			Sphere(target, 1);
			GameObject house = Make("0" + target.name, up * ground, world);
			Sphere(house, 1);
			house.AddComponent<Renderer>();
			var building = house.AddComponent<Building>();
			building.gms = gms;
			building.poofEffect = poof;
			building.zapEffect = zap;
			building.target = target;
			endGame.Add(house);
			endGame.Add(target);
		}
		// endGame holds seven objects: the bird, then each house followed by its target.
		gms.endGame = endGame.ToArray();
		
		gms.endGameAnimation = Prefab("GameEnded");
		gms.endGameAnimation.AddComponent<GameEnded>();
		var animation = gms.endGameAnimation.AddComponent<SimpleAnimateScript>();
		animation.startingPosition = new Vector3(0, -30, 0);
		animation.animationTime = 1;
		
		// Three separate Life objects, all shown from the start.
		gms.lives = new[] { UI<Image>("Life", true).gameObject, UI<Image>("Life", true).gameObject, UI<Image>("Life", true).gameObject };
		gms.points = Label("0", true);
		gms.warningSign = UI<Renderer>("Warning");
		gms.gameOver = Label("GAME OVER");
		gms.showScore = Label("");
		gms.showHighscore = Label("");
		gms.newRecord = Label("");
		gms.copyrightImage = UI<Image>("Copyright");
		gms.copyrightText = Label("MADE BY THE GAME'S AUTHORS");
		gms.pirateImages = new[] { UI<Image>("Pirate") };
		gms.pirateText = new[] { Label("THIS COPY IS NOT WHERE THE AUTHORS HOST IT") };
		
		// Music carries the MainCamera tag, which the restart test counts to see that only one
		// music object remains.
		GameObject music = Make("Music", Vector3.zero, null, "MainCamera");
		music.AddComponent<AudioSource>();
		music.AddComponent<SoundManager>();
		GameObject snow = Make("Snow", Vector3.zero);
		snow.AddComponent<SnowScript>().pSystem = snow.AddComponent<ParticleSystem>();
		Make("Sun", new Vector3(0, 60, 5)).AddComponent<SimpleRotate>().speed = 10;
		Make("Shadow", new Vector3(0, ground - 0.5f, 0.5f)).AddComponent<FollowScript>().objectToFollow = bird;
	}
	
	static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = position;
		// The position is set before the parent, and the stub's SetParent keeps world position, so
		// the given position is a world position whatever the parent.
		go.transform.parent = parent?.transform;
		return go;
	}
	
	/// <summary>
	/// Made in the scene and taken out at once, so it never gets Awake, Start or Update; only its
	/// copies do.
	/// </summary>
	static GameObject Prefab(string name) => new GameObject(name).AsPrefab();
	
	static void Sphere(GameObject go, float radius)
	{
		// Overlap is tested on the sum of two radii: the bird (1) meets a saucer's UFO (2.5) when
		// under 3.5 units apart.
		go.AddComponent<SphereCollider>().radius = radius;
	}
	
	/// <summary>
	/// Each UI element gets its own object named as given and starts hidden unless on is true.
	/// </summary>
	static T UI<T>(string name, bool on = false) where T : Behaviour, new()
	{
		T ui = new GameObject(name).AddComponent<T>();
		ui.enabled = on;
		return ui;
	}
	
	static Text Label(string text, bool on = false)
	{
		Text label = UI<Text>("Text", on);
		label.text = text;
		return label;
	}
}
