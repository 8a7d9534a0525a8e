/*
 * Runs the game without a window. It registers two scene builders, loads the menu and steps two
 * frames, then prints a status line. Each typed line becomes either input in the static Input
 * sets, which Engine.Frame reads on the next frame, or a direct call on a scene object found by
 * name. Every command except wait, map and unknown ones is followed by one frame. Menu and Maze
 * create the objects and set the script fields as an inspector would. PlayerPrefs are saved when
 * input ends or the user types quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the game's two scenes in code, fills the inspector fields,
/// steps the frames, takes input from typed commands and shows as text what the player would see.
/// </summary>
public static class Example
{
	static int Main()
	{
		// Register must come before LoadLevel, which only queues a scene whose name is registered.
		Register();
		Application.LoadLevel("Menu");
		// The queued scene is built at the end of the first frame. The second frame runs Start and
		// Update on it, so the status line has text to show.
		Frames(2);
		Console.WriteLine(Status());
		string line;
		// Input stops at end of stream or at quit; spaces around quit are ignored.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// RemoveEmptyEntries means repeated spaces give no empty words, and a blank line gives
			// none, so it is skipped.
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length > 0) Command(word);
		}
		Engine.Quit();
		return 0;
	}

	static void Command(string[] word)
	{
		// A missing argument becomes the empty string. touch and drag still read word[2] directly,
		// so they need both coordinates.
		string arg = word.Length > 1 ? word[1] : "";
		switch (word[0])
		{
		// Keys are plain names. Input.NextFrame compares this set with the previous frame's set,
		// so a key added here reads as GetKeyDown only during the next frame.
		case "hold": Input.keys.Add(arg); break;
		case "release": Input.keys.Remove(arg); break;
		case "touch":
		case "drag":
			// Only one touch is kept at a time. Engine.Frame turns every touch Stationary at the
			// end of the frame, so Began or Moved lasts a single frame.
			Input.touches.Clear();
			Input.touches.Add(new Touch { position = new Vector2(Number(arg), Number(word[2])), phase = word[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved });
			break;
		case "untouch": Input.touches.Clear(); break;
		case "wait":
			// Seconds become whole frames of Engine.step (0.02 s): wait 1 runs 50 frames and wait
			// 0.5 runs 25.
			Frames((int)Math.Round(Number(arg) / Engine.step));
			Console.WriteLine(Status());
			return;
		case "map": Console.Write(Map()); return;
		case "load":
			// The LoadAplication object exists only in the Menu scene. In the Maze scene, the
			// LoadLevel object handles the load instead.
			if (GameObject.Find("LoadAplication") != null) GameObject.Find("LoadAplication").GetComponent<LoadAplication>().load(arg);
			else GameObject.Find("LoadLevel").GetComponent<LoadLevel>().LoadLevelNow(arg);
			break;
		// Only the word on starts moving; any other argument, or none, stops it.
		case "forward": GameObject.Find("Personaje").GetComponent<MovementController>().moving(arg == "on"); break;
		case "toggle":
			GameObject toggle = GameObject.Find(arg);
			// The flag is flipped first, then OnValueChanged goes to every component of the
			// object. SendMessage prints an error when none of them has that method.
			toggle.GetComponent<Toggle>().isOn = !toggle.GetComponent<Toggle>().isOn;
			toggle.SendMessage("OnValueChanged");
			break;
		default: Console.WriteLine("commands: hold/release KEY, touch/drag X Y, untouch, wait SECONDS, map, load NAME, forward on|off, toggle options|music, quit"); return;
		}
		// Every other command takes one frame.
		Frames(1);
	}

	/// <summary>
	/// Invariant culture makes 1.5 parse the same on every system locale. Text that is not a number
	/// throws, and nothing here catches it.
	/// </summary>
	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	/// <summary>
	/// The texts on the screen, the panels shown and where the player stands.
	/// </summary>
	static string Status()
	{
		// MainMenuTimeText exists only in the menu scene, so finding it chooses the menu format.
		// Newlines are removed to keep the status on one line.
		GameObject menu = GameObject.Find("MainMenuTimeText");
		if (menu != null) return "[Menu] " + menu.GetComponent<Text>().text.Replace("\n", "");
		GameObject player = GameObject.Find("CharacterController");
		Vector3 facing = GameObject.Find("Personaje").transform.forward;
		// Degrees clockwise from +z toward +x, kept in 0 to 360. Forward (1,0,0) gives 90,
		// (0,0,-1) gives 180, and (-1,0,0) gives -90 + 360 = 270.
		double heading = (Math.Atan2(facing.x, facing.z) * 180 / Math.PI + 360) % 360;
		return "[Maze] level " + GameObject.Find("level").GetComponent<Text>().text + " | clock " + GameObject.Find("clock").GetComponent<Text>().text
			+ " | instructions " + Shown(InstructionsScript.current.gameObject) + " | options menu " + Shown(GameObject.Find("options").GetComponent<ToogleMenu>().menu)
			+ " | player at " + player.transform.position + " heading " + heading.ToString("F0", CultureInfo.InvariantCulture);
	}

	static string Shown(GameObject panel)
	{
		return panel.activeSelf ? "shown" : "hidden";
	}

	/// <summary>
	/// The maze from above, north up: # wall, . floor, f campfire, E exit lift, @ the player.
	/// </summary>
	static string Map()
	{
		MazeGenerator generator = GameObject.Find("mazecontroller").GetComponent<MazeGenerator>();
		Vector3 p = GameObject.Find("CharacterController").transform.position;
		// Cells are 3 world units apart, x along x and y along z. The start position (-2, 1, 3)
		// gives px = round(-0.67) = -1 and py = 1.
		int px = (int)Math.Round(p.x / 3), py = (int)Math.Round(p.z / 3);
		StringBuilder map = new StringBuilder();
		// Rows run from the highest y down, so +z is printed at the top.
		for (int y = generator.maze.GetLength(1) - 1; y >= 0; y--)
		{
			// x runs from -1 to the width, which adds a blank column on each side. The player's
			// start cell, x = -1, falls in the left one.
			for (int x = -1; x <= generator.maze.GetLength(0); x++)
			{
				// A cell value indexes the string: 0 is #, 1 is ., 3 is f and 5 is E, while 2 and
				// 4 print as ?. A value above 5 would throw.
				map.Append(x == px && y == py ? '@' : x < 0 || x == generator.maze.GetLength(0) ? ' ' : "#.?f?E"[generator.maze[x, y]]);
			}
			map.AppendLine();
		}
		return map.ToString();
	}

	/// <summary>
	/// Registers the scenes by name, as the build settings do.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Maze"] = Maze;
	}

	/// <summary>
	/// The parent is attached before localPosition is set, so x, y and z are offsets from the
	/// parent.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static void Menu()
	{
		GameObject time = Make("MainMenuTimeText");
		// The script's text field points at a Text on the same object, the way an inspector
		// reference would.
		time.AddComponent<MainMenuTimeText>().text = time.AddComponent<Text>();
		GameObject analytics = Make("MenuAnalytics");
		analytics.AddComponent<MenuAnalytics>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
		// The load command finds this object by name.
		Make("LoadAplication").AddComponent<LoadAplication>();
	}

	static Mesh Placeholder()
	{
		// Missing art: a blank mesh of one vertex at the object's origin.
		return new Mesh { vertices = new Vector3[1] };
	}

	static Collider Box(GameObject g, bool trigger, float x, float y, float z)
	{
		// Engine's trigger pass counts a pair only when at least one collider has isTrigger set.
		Collider box = g.AddComponent<Collider>();
		box.isTrigger = trigger;
		box.size = new Vector3(x, y, z);
		return box;
	}

	static GameObject Lift(GameObject lift)
	{
		AscensorScript script = lift.AddComponent<AscensorScript>();
		// The CloseDoor clip ends by calling teleportplayer.
		lift.AddComponent<Animator>().events["CloseDoor"] = new KeyValuePair<string, float>("teleportplayer", 1);
		// A 3 by 3 by 3 trigger box around the lift's origin.
		Box(lift, true, 3, 3, 3);
		script.lightascensor = Make("light", lift).AddComponent<Light>();
		return lift;
	}

	static Material[] Materials(int count)
	{
		// With a count of 2, the colours are (0, 0.5, 1) and (1, 0.5, 0).
		return Enumerable.Range(0, count).Select(i => new Material { name = "material" + i, color = new Color(i, 0.5f, 1 - i) }).ToArray();
	}

	static void Maze()
	{
		// Prefabs.
		GameObject wall = Engine.Asset("wall");
		// A scale of 3 matches the 3-unit cell spacing that Map assumes.
		wall.transform.localScale = new Vector3(3, 3, 3);
		wall.AddComponent<MeshFilter>().sharedMesh = Placeholder();
		wall.AddComponent<MeshRenderer>();
		GameObject container = Engine.Asset("mazecontainer");
		container.AddComponent<MeshFilter>();
		container.AddComponent<MeshRenderer>();
		container.AddComponent<MeshCombiner>();
		GameObject fogata = Engine.Asset("fogata");
		ControllParticulas fire = fogata.AddComponent<ControllParticulas>();
		fogata.AddComponent<MeshRenderer>();
		Box(fogata, true, 1, 1, 1);
		fire.particulas = Make("particulas", fogata);
		fire.particulas.AddComponent<ParticleRenderLayer>();
		fire.particulas.AddComponent<Renderer>();
		ParticleAnimator fireanimator = fire.particulas.AddComponent<ParticleAnimator>();
		fire.light = Make("light", fogata, 0, 1, 0).AddComponent<Light>();
		GameObject elevator = Lift(Engine.Asset("elevator"));

		// The scene.
		GameObject personaje = Make("CharacterController", null, -2, 1, 3);
		personaje.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
		PersonajeScript trail = personaje.AddComponent<PersonajeScript>();
		trail.trail = personaje.AddComponent<TrailRenderer>();
		GameObject circle = Make("detailcircle", personaje);
		// The circle is a child of the object that holds the CharacterController. Engine's trigger
		// pass tests the colliders of that object and its children against every other collider.
		circle.tag = "detailcircle";
		Box(circle, true, 9, 2, 9);
		GameObject body = Make("Personaje", personaje);
		// The camera sits under the body. Status reads the body's forward vector for the heading.
		GameObject camera = Make("Main Camera", body, 0, 0.5f, 0);
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>().body = body;
		MovementController movement = body.AddComponent<MovementController>();
		movement.charactercontroller = personaje.GetComponent<CharacterController>();
		movement.cam = camera;
		movement.body = body;
		movement.movementspeed = 0.1f;
		// This lift's trigger overlaps the player from the start. Both are at x -2, z 3, and the y
		// gap 0.5, doubled, is 1, which is within the sum of the heights, 2 + 3.
		Lift(Make("MainAscensor", null, -2, 0.5f, 3));

		ClockScript clock = Make("clock").AddComponent<ClockScript>();
		clock.text = clock.gameObject.AddComponent<Text>();
		Make("instructions").AddComponent<InstructionsScript>();
		LightPooler lights = Make("LightPooler").AddComponent<LightPooler>();
		lights.fogatas = new List<int>();
		lights.controllfogatas = new List<ControllParticulas>();
		lights.cam = cam;
		GameObject options = Make("options");
		options.AddComponent<Toggle>().isOn = true;
		ToogleMenu menu = options.AddComponent<ToogleMenu>();
		menu.toggle = options.GetComponent<Toggle>();
		menu.menu = Make("optionsmenu");
		// The options menu starts hidden, so Status shows it as hidden until the options toggle
		// changes it.
		menu.menu.SetActive(false);
		GameObject music = Make("music");
		music.AddComponent<Toggle>().isOn = true;
		music.AddComponent<ToogleMusic>().toggle = music.GetComponent<Toggle>();
		Make("LoadLevel").AddComponent<LoadLevel>();

		GameObject stars = Make("stars", null, 0, 10, 5.5f);
		stars.transform.localScale = new Vector3(1, 1, 11);
		GameObject dust = Make("dust");
		GameObject piso = Make("piso");
		piso.AddComponent<MeshRenderer>();
		GameObject analytics = Make("analytics");

		MazeGenerator generator = Make("mazecontroller").AddComponent<MazeGenerator>();
		generator.wall = wall;
		generator.piso = piso;
		generator.pisomaterials = Materials(2);
		generator.wallmaterials = Materials(2);
		generator.temppisomaterial = new Material { name = "temppiso" };
		generator.MaderaMaterial = new Material { name = "madera" };
		generator.fogata = fogata;
		generator.mazecontainer = container;
		generator.maincamera = cam;
		generator.elevator = elevator;
		generator.starsanimator = stars.AddComponent<ParticleAnimator>();
		generator.starsemiter = stars.AddComponent<ParticleEmitter>();
		generator.starsemiter.worldVelocity = new Vector3(1, 0, 0);
		generator.dust = dust.AddComponent<ParticleSystem>();
		generator.dustobject = dust;
		generator.fogatalight = fire.light;
		generator.firefogata = fireanimator;
		generator.personaje = trail;
		generator.actualsizex = 11;
		generator.actualsizey = 11;
		generator.trailtime = 250;
		generator.agujeroprob = 5;
		generator.leveltext = Make("level").AddComponent<Text>();
		generator.googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
		generator.textseed = "maze";
	}
}
