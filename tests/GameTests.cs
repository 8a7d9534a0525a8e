/*
 * Tests drive the game's scenes through the Engine and Example harness, checking maze generation,
 * level rules, lifts, the clock, the menu, input, campfires and toggles. Load resets the engine,
 * points prefs at a new temporary file holding the given text, registers the example, loads the
 * scene and runs two frames. LoadMaze also stores the scene's MazeGenerator in a static field that
 * later helpers such as Up read, so LoadMaze must run before them. The other helpers find objects
 * by name, read UI text, compare vectors within a tolerance and feed one touch per frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's jobs, through the scenes as the example builds and the engine loads them.
public class GameTests
{
	/// <summary>
	/// Shared by all tests and replaced on each LoadMaze, so it always refers to the most recently
	/// loaded maze.
	/// </summary>
	static MazeGenerator generator;

	static void Load(string scene, string prefs = "")
	{
		Engine.Reset();
		// Each load gets its own prefs file, so values written by one test do not carry into the
		// next. The text uses tab-separated key, type and value lines, as in the menu test.
		Engine.prefs = Path.GetTempFileName();
		File.WriteAllText(Engine.prefs, prefs);
		Example.Register();
		Application.LoadLevel(scene);
		Example.Frames(2);
	}

	static MazeGenerator LoadMaze()
	{
		Load("Maze");
		generator = GameObject.Find("mazecontroller").GetComponent<MazeGenerator>();
		return generator;
	}

	static Transform Find(string name)
	{
		return GameObject.Find(name).transform;
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Sums the absolute differences on the three axes and requires under 0.01; for example
		// (0,0,-1) against (0.004,0,-0.996) sums to 0.008 and passes.
		Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.01f, expected + " != " + actual);
	}

	static Vector3 Facing(float pitch, float yaw)
	{
		// Rotates the unit z vector by pitch about x and by yaw about y; for example Facing(0, 90)
		// is (1, 0, 0).
		return Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, 1);
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		// Replaces the whole touch list with this one touch and runs exactly one frame, so each
		// call is one frame of input.
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
		Engine.Frame();
	}

	[Fact]
	public void LoadingMazeGeneratesTheSameMazeForTheSameSeedAndLevel()
	{
		int[,] maze = LoadMaze().maze;
		int width = maze.GetLength(0), height = maze.GetLength(1);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				// On the border the only nonzero cells are 1 at (0, 1) and 5 at (width-2,
				// height-1); inside, each cell with both coordinates odd must hold 1 or 3.
				int expected = x == 0 && y == 1 ? 1 : x == width - 2 && y == height - 1 ? 5 : 0;
				if (x == 0 || y == 0 || x == width - 1 || y == height - 1) Assert.Equal(expected, maze[x, y]);
				else if (x % 2 == 1 && y % 2 == 1) Assert.Contains(maze[x, y], new[] { 1, 3 });
			}
		}
		Assert.Equal("1", Text("level"));
		// No screen is reported right after the load; the first frame then reports "Maze1".
		// Reloading must give an identical maze.
		Assert.Empty(generator.googleAnalytics.screens);
		Engine.Frame();
		Assert.Equal(new[] { "Maze1" }, generator.googleAnalytics.screens);
		Assert.Equal(maze, LoadMaze().maze);
	}

	[Fact]
	public void ExitLiftAfterFiveSecondsTakesThePlayerToLevelTwo()
	{
		LoadMaze();
		Transform player = Find("CharacterController");
		GameObject old = generator.actualcontainer[0];
		AscensorScript exit = old.GetComponentsInChildren<AscensorScript>().Single();
		Animator main = GameObject.Find("MainAscensor").GetComponent<Animator>();
		Assert.Equal(Color.green, exit.lightascensor.color);
		Assert.Same(exit.transform, exit.lightascensor.transform.parent);
		Assert.NotEqual(Color.green, generator.elevator.GetComponent<AscensorScript>().lightascensor.color);
		// Half a unit above the exit lift's origin, a point inside the lift.
		Vector3 inside = exit.transform.position + new Vector3(0, 0.5f, 0);

		player.position = inside;
		Example.Frames(5);
		Assert.Equal("DoorOpen", exit.animator.state);
		player.position = new Vector3(-2, 1, 3);
		// 250 frames is five seconds of play, as the clock test's "00 - 05" shows.
		Example.Frames(250);
		// Only the detailcircle reaches the lift.
		player.position = inside + new Vector3(4, 0, 0);
		Example.Frames(2);
		Assert.Equal("DoorOpen", exit.animator.state);
		Assert.Equal("DoorOpen", main.state);

		// The level time at the moment the doors close. After the change of level, TotalTime must
		// lie within 0.1 of one second past this value, and the level clock restarts near zero.
		float played = ClockScript.current.timesum;
		// Set before closing; on the new level the trail time reads -1 at first and becomes 230
		// three frames later.
		PlayerPrefs.SetFloat("trailtime", 230);
		player.position = inside;
		Engine.Frame();
		Assert.Equal("CloseDoor", exit.animator.state);
		Assert.Equal("CloseDoor", main.state);
		while (Text("level") != "2" && Time.time < 20) Engine.Frame();
		// The new level starts the player at (-2, 1, 3) with the body facing -z, and the old
		// container has been destroyed and replaced.
		Near(new Vector3(-2, 1, 3), player.position);
		Near(new Vector3(0, 0, -1), Find("Personaje").forward);
		Assert.True(old.destroyed);
		Assert.NotSame(old, generator.actualcontainer[0]);
		Assert.InRange(PlayerPrefs.GetFloat("TotalTime"), played + 0.9f, played + 1.1f);
		Assert.True(ClockScript.current.timesum < 0.1f);
		TrailRenderer trail = player.GetComponent<TrailRenderer>();
		Assert.Equal(-1, trail.time);
		Example.Frames(3);
		Assert.Equal(230, trail.time);
		// The camera offset is now 180: a drag of no length faces the body that way.
		Touch(600, 300, TouchPhase.Began);
		Touch(600, 300, TouchPhase.Moved);
		Near(new Vector3(0, 0, -1), Find("Personaje").forward);
	}

	static void Up(int from)
	{
		// The label then shows the next level, so Up(3) gives "4".
		PlayerPrefs.SetInt("lvl", from);
		generator.GenerateNew();
	}

	[Fact]
	public void LevelRulesChangeSizeHolesAndTrail()
	{
		LoadMaze();
		Up(3);
		// Going up from 3 gives a 13 by 11 size; going up from 4 raises y to 13, so the maze is 13
		// by 13. An x size of 73 set beforehand survives Up(7).
		Assert.Equal(new[] { 13, 11 }, new[] { PlayerPrefs.GetInt("actualsizex"), PlayerPrefs.GetInt("actualsizey") });
		Assert.Equal("4", Text("level"));
		Up(4);
		Assert.Equal(13, PlayerPrefs.GetInt("actualsizey"));
		Assert.Equal(new[] { 13, 13 }, new[] { generator.maze.GetLength(0), generator.maze.GetLength(1) });
		PlayerPrefs.SetInt("actualsizex", 73);
		Up(7);
		Assert.Equal(73, PlayerPrefs.GetInt("actualsizex"));

		PlayerPrefs.SetInt("actualsizex", 11);
		// Going up from 78 gives a hole probability of 5, and from 79 it is 4.9, while the x size
		// of 11 stays.
		Up(78);
		Assert.Equal(5, PlayerPrefs.GetFloat("agujeroprob"));
		Up(79);
		Assert.Equal(4.9f, PlayerPrefs.GetFloat("agujeroprob"), 4);
		Assert.Equal(11, PlayerPrefs.GetInt("actualsizex"));

		TrailRenderer trail = Find("CharacterController").GetComponent<TrailRenderer>();
		PlayerPrefs.SetFloat("trailtime", 40);
		// With trailtime 40, Up(100) keeps 40, Up(101) halves it to 20, and Up(102) turns the
		// trail off.
		Up(100);
		Assert.Equal(40, trail.time);
		Up(101);
		Assert.Equal(20, trail.time);
		Up(102);
		Assert.False(trail.enabled);
	}

	[Fact]
	public void ClockCountsTheLevelTime()
	{
		LoadMaze();
		Example.Frames(250);
		Assert.Equal("00 - 05", Text("clock"));
	}

	[Fact]
	public void MenuShowsTotalTimeAndLoadsOnlyKnownScenes()
	{
		// 3725.4 seconds is 3600 + 120 + 5, which shows as 01 hs 02 min 05 secs.
		Load("Menu", "TotalTime\tfloat\t3725.4\n");
		Assert.Equal("Total time... \n01 hs 02 min 05 secs", Text("MainMenuTimeText"));
		Assert.Equal(new[] { "MainMenu" }, GameObject.Find("MenuAnalytics").GetComponent<GoogleAnalyticsV3>().screens);

		LoadAplication menu = GameObject.Find("LoadAplication").GetComponent<LoadAplication>();
		// An unknown scene name leaves the menu in place; "Maze" replaces it with a maze 11 cells
		// wide.
		menu.load("Nowhere");
		Example.Frames(2);
		Assert.NotNull(GameObject.Find("MainMenuTimeText"));
		menu.load("Maze");
		Example.Frames(2);
		Assert.Null(GameObject.Find("MainMenuTimeText"));
		Assert.Equal(11, GameObject.Find("mazecontroller").GetComponent<MazeGenerator>().maze.GetLength(0));
	}

	[Fact]
	public void KeysMoveAndTurnThePlayerAndHideTheInstructions()
	{
		LoadMaze();
		Transform player = Find("CharacterController"), body = Find("Personaje"), camera = Find("Main Camera");
		Assert.True(InstructionsScript.current.gameObject.activeSelf);
		// Holding w for 11 frames moves the player from x = -2 to -1, hides the instructions and
		// stores 3 in InstructionsShowed. After the key is released it drifts 0.1 further over
		// five frames.
		Input.keys.Add("w");
		Example.Frames(11);
		Near(new Vector3(-1, 1, 3), player.position);
		Assert.False(InstructionsScript.current.gameObject.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("InstructionsShowed"));
		Input.keys.Remove("w");
		Example.Frames(5);
		Near(new Vector3(-0.9f, 1, 3), player.position);
		Input.keys.Add("s");
		Example.Frames(11);
		Near(new Vector3(-1.9f, 1, 3), player.position);
		Input.keys.Clear();
		Engine.Frame();
		Near(new Vector3(-2, 1, 3), player.position);
		// Ten frames of right and up turn the body to yaw 105 and pitch the camera to -15.
		Input.keys.Add("right");
		Input.keys.Add("up");
		Example.Frames(10);
		Near(Facing(0, 105), body.forward);
		Near(Facing(-15, 105), camera.forward);

		Input.keys.Clear();
		// moving(true) carries the player one unit along the body's facing in ten frames;
		// moving(false) holds it there.
		body.GetComponent<MovementController>().moving(true);
		Example.Frames(10);
		Near(new Vector3(-2, 1, 3) + Facing(0, 105), player.position);
		body.GetComponent<MovementController>().moving(false);
		Example.Frames(10);
		Near(new Vector3(-2, 1, 3) + Facing(0, 105), player.position);

		// Reloading without Load keeps the prefs, so the instructions stay hidden.
		Application.LoadLevel("Maze");
		Example.Frames(2);
		Assert.False(InstructionsScript.current.gameObject.activeSelf);
	}

	[Fact]
	public void DragOnTheRightHalfTurnsBodyAndCamera()
	{
		LoadMaze();
		Transform body = Find("Personaje"), camera = Find("Main Camera");
		// The first drag leaves the body at yaw 90. The second, 200 right and 100 down, adds 67.5
		// degrees of yaw and 22.5 of camera pitch.
		Touch(100, 300, TouchPhase.Began);
		Touch(300, 100, TouchPhase.Moved);
		Near(Facing(0, 90), body.forward);
		Touch(500, 300, TouchPhase.Began);
		Touch(700, 200, TouchPhase.Moved);
		Near(Facing(0, 157.5f), body.forward);
		Near(Facing(22.5f, 157.5f), camera.forward);
	}

	[Fact]
	public void CampfiresLightUpNearThePlayerAndWallsCombine()
	{
		LoadMaze();
		ControllParticulas fire = generator.actualcontainer[3].GetComponentsInChildren<ControllParticulas>().First();
		Assert.True(fire.particulas.activeSelf);
		Assert.Equal("Particulas", fire.particulas.GetComponent<Renderer>().sortingLayerName);
		Assert.Same(fire.transform, fire.light.transform.parent);
		Transform player = Find("CharacterController");
		// Three units from the campfire the light is forced to pixel mode; back at the start it
		// returns to Auto. Deactivating the fire also hides its particles.
		player.position = fire.transform.position + new Vector3(3, 0.4f, 0);
		Engine.Frame();
		Assert.Equal(LightRenderMode.ForcePixel, fire.light.renderMode);
		player.position = new Vector3(-2, 1, 3);
		Engine.Frame();
		Assert.Equal(LightRenderMode.Auto, fire.light.renderMode);
		fire.gameObject.SetActive(false);
		Engine.Frame();
		Assert.False(fire.particulas.activeSelf);

		Vector3[] walls = generator.actualcontainer[1].GetComponent<MeshFilter>().mesh.vertices;
		int[,] maze = generator.maze;
		// Each cell holding 0 gives one vertex at three times its grid position, in x-major order.
		// With height 11, index 13 maps to cell (1, 2) and the vertex (3, 0, 6).
		var expected = Enumerable.Range(0, maze.Length).Where(i => maze[i / maze.GetLength(1), i % maze.GetLength(1)] == 0)
			.Select(i => new Vector3(3 * (i / maze.GetLength(1)), 0, 3 * (i % maze.GetLength(1))));
		Assert.Equal(expected.Count(), walls.Length);
		foreach (Vector3[] pair in expected.Zip(walls, (e, w) => new[] { e, w })) Near(pair[0], pair[1]);
	}

	[Fact]
	public void TogglesShowTheOptionsMenuAndPauseTheMusic()
	{
		LoadMaze();
		GameObject options = GameObject.Find("options"), music = GameObject.Find("music");
		GameObject menu = options.GetComponent<ToogleMenu>().menu;
		// Sets isOn and then sends OnValueChanged to the toggle's object. Options off shows the
		// menu and on hides it; music off pauses the listener and on resumes it.
		Action<GameObject, bool> set = (toggle, on) => { toggle.GetComponent<Toggle>().isOn = on; toggle.SendMessage("OnValueChanged"); };
		set(options, false);
		Assert.True(menu.activeSelf);
		set(options, true);
		Assert.False(menu.activeSelf);
		set(music, false);
		Assert.True(AudioListener.pause);
		set(music, true);
		Assert.False(AudioListener.pause);
	}
}
