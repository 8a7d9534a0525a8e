/*
 * Builds a seeded, level-based 3D maze whose seed is the hash of textseed plus 1 plus the stored
 * level, so replaying a level reproduces its layout and colors. Level, maze size, trail time and
 * hole chance live in PlayerPrefs; Start writes them on first run and uplvl advances them. The
 * generate coroutine recolors the scene and carves an int grid with a depth-first backtracker that
 * can also punch extra holes and drop campfires. It then hands the grid to dibujarmaze, which
 * instantiates and merges walls, fires and the exit elevator under one root that deletemaze
 * destroys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
public class MazeGenerator : MonoBehaviour {
	
	public GameObject wall;
	public GameObject piso;
	public  Material[] pisomaterials;
	public  Material[] wallmaterials;
	public  Material temppisomaterial;
	public  Material MaderaMaterial;
	public GameObject fogata;
	public GameObject[] actualcontainer;
	/// <summary>
	/// Grid codes: 0 wall, -1 room cell not yet carved, 1 open path, 3 campfire (also counts as
	/// carved), 5 exit elevator.
	/// </summary>
	public int[,] maze;
	public GameObject mazecontainer;
	/// <summary>
	/// Seed used for the level: originalseed plus the stored level, e.g. originalseed 100 at level
	/// 7 gives 107.
	/// </summary>
	public int seed;
	public int originalseed;
	public Camera maincamera;
	public GameObject elevator;
	public ParticleAnimator starsanimator;
	public ParticleEmitter starsemiter;
	public ParticleSystem dust;
	public GameObject dustobject;
	public Light fogatalight;
	public AscensorScript finalascensor;
	
	private int ymaze; 
	private int xmaze;
	private int wallsindex;
	public List<GameObject> walls;
	/// <summary>
	/// Parallel x and y stacks of cells on the current carving path; punteroindexhistory is the
	/// stack top, and entries at or past it are stale.
	/// </summary>
	private ArrayList xindexhistory;
	private ArrayList yindexhistory;
	private int punteroindexhistory;
	private int xindexbeginning = 1;
	private int yindexbeginning = 1;
	private int xindex =0; 
	private int yindex=0;
	private int xnext =0;
	private int ynext =0;
	private bool generating = false;
	private float starsinitialemition;
	public ParticleAnimator firefogata;
	Color[] newcolorfogata;
	public PersonajeScript personaje;
	private float startstarsancho;
	private float startratioancho;
	
	public int actualsizex;
	public int actualsizey;
	public float trailtime;
	/// <summary>
	/// Percent chance, compared against Random.Range(0,100), that each direction test opens an
	/// extra wall; reloaded from PlayerPrefs in generate.
	/// </summary>
	public float agujeroprob;

	public AscensorScript startascensor = null;
	public Text leveltext;
	public GoogleAnalyticsV3 googleAnalytics;
	public string textseed; 
	// Use this for initialization
	void Start () {
		// First run is detected by the marker value 5; only then are the inspector values saved as
		// the level 1 settings, so later launches keep saved progress.
		if(PlayerPrefs.GetInt("firstplay") != 5)
		{
			PlayerPrefs.SetInt("firstplay",5);
			PlayerPrefs.SetInt("lvl",1);
			PlayerPrefs.SetInt("actualsizex",actualsizex);
			PlayerPrefs.SetInt("actualsizey",actualsizey);
			PlayerPrefs.SetFloat("trailtime",trailtime);
			PlayerPrefs.SetFloat("agujeroprob",agujeroprob);
			PlayerPrefs.Save();
		}
		seed = textseed.GetHashCode()+1;
		originalseed = seed;
		actualcontainer = new GameObject[4];
		seed = originalseed + PlayerPrefs.GetInt("lvl");
		leveltext.text = PlayerPrefs.GetInt("lvl").ToString();
		PlayerPrefs.SetFloat("lastimeteleported",0);
		// Baselines are captured once so generate scales from them rather than from already scaled
		// values, and repeated levels do not compound.
		starsinitialemition = starsemiter.worldVelocity.x;
		startstarsancho = starsemiter.transform.localScale.z;
		startratioancho = starsemiter.transform.localPosition.z/startstarsancho;
		StartCoroutine(generate());
	}
	
	/// <summary>
	/// The previous maze is not removed here; dibujarmaze overwrites actualcontainer, so deletemaze
	/// reaches only the newest root.
	/// </summary>
	public void GenerateNew()
	{
		uplvl();
		StartCoroutine(generate());
	}
	
	  /// <summary>
	  /// Shuffles numbers in place by swapping each slot t with a random slot from t to the end,
	  /// and returns the same array. Random.seed++ on each pass reseeds the shared generator,
	  /// shifting every later Random call in generate.
	  /// </summary>
	  private int[] randomarray(int[] numbers)
	  {
	    for (int t = 0; t < numbers.Length; t++)
	    { 
        	Random.seed++;
	      int tmp = numbers[t];
	      int r = Random.Range(t, numbers.Length);
	      numbers[t] = numbers[r];
	      numbers[r] = tmp;
	    }
	    return numbers;
	  }
	  
	  private void uplvl()
	  {
	  
		PlayerPrefs.SetInt("lvl",PlayerPrefs.GetInt("lvl")+1);
		leveltext.text = PlayerPrefs.GetInt("lvl").ToString();
		int lvl = PlayerPrefs.GetInt("lvl");
		//aument o disminuyo las dimensiones del laberinto
		if(lvl < 80 || lvl > 137)
		{
			// Outside levels 80 to 137, every fourth level grows actualsizex by 2 (clamped 11 to
			// 73) and other levels copy actualsizex into actualsizey, e.g. level 4 takes 11 to 13
			// and level 5 then sets actualsizey to 13.
			if(lvl%4 == 0)
			{
				PlayerPrefs.SetInt("actualsizex", Mathf.Clamp(PlayerPrefs.GetInt("actualsizex")+2,11,73));
			}
			else
			{
				PlayerPrefs.SetInt("actualsizey", Mathf.Clamp(PlayerPrefs.GetInt("actualsizex"),11,73));
			}
		}
		
		// Levels 80-101 and 127-136 lower the hole chance by 0.1 per level, floored at 0.
		if((lvl >= 80 && lvl<102) || (lvl >= 127 && lvl<137)) // caminitos facilf'asignc
		{
			PlayerPrefs.SetFloat("agujeroprob",Mathf.Clamp(PlayerPrefs.GetFloat("agujeroprob")-0.1f,0,35));
			Debug.Log(PlayerPrefs.GetFloat("agujeroprob"));
		}
		// Levels 102-126 shorten the trail by 20 per level, floored at 0, and ChengeTrailTime
		// disables the trail at 0.
		if(lvl >= 102 && lvl<127) // mayor trail
		{
			PlayerPrefs.SetFloat("trailtime",Mathf.Clamp(PlayerPrefs.GetFloat("trailtime")-20,0,500));
		}
		PlayerPrefs.Save();
		 // Recomputed after the level change so the next generate uses the new level's seed.
		 seed = originalseed + PlayerPrefs.GetInt("lvl");
		 ClockScript.current.ResetClock();
		 
	  }
	  
	  IEnumerator generate(){
	  	// Reseeding first makes colors, shuffles, holes and campfires repeat for the same seed.
	  	Random.seed = (seed);
	  	wallsindex = 0;
	  	walls = new List<GameObject>();
	  	// The keys are crossed: actualsizex sets the y size and actualsizey the x size.
	  	ymaze = PlayerPrefs.GetInt("actualsizex");
	  	xmaze = PlayerPrefs.GetInt("actualsizey");
	  	personaje.ChengeTrailTime(PlayerPrefs.GetFloat("trailtime"));
	  	agujeroprob = PlayerPrefs.GetFloat("agujeroprob");
		maze = new int[xmaze, ymaze];
		//randomiza luces y color del ambiente
		Color fogcolor = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
			Color firecolor = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
		Color starscolor = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
		Color[] newstarscolor = { starscolor,starscolor,starscolor,starscolor,starscolor};
		maincamera.backgroundColor = fogcolor;
		RenderSettings.fogColor = fogcolor;
		dust.startColor = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
		starsanimator.colorAnimation = newstarscolor;
		// The star effect scales with the maze: velocity by xmaze/21 and depth by ymaze/11 of the
		// baselines, with position kept at the same ratio to depth.
		starsemiter.worldVelocity = new Vector3(starsinitialemition/21*xmaze,0,0);
		
		starsemiter.transform.localScale = new Vector3(starsemiter.transform.localScale.x,starsemiter.transform.localScale.y,startstarsancho/11*ymaze);
		starsemiter.transform.localPosition = new Vector3(starsemiter.transform.localPosition.x,starsemiter.transform.localPosition.y,starsemiter.transform.localScale.z*startratioancho);
		
		fogatalight.color = firecolor;
		// Fire palette: slot 0 matches the fire light, slots 1 to 3 are random, slot 4 keeps its
		// default.
		newcolorfogata = new Color[5];
		newcolorfogata[0] = firecolor;
		for(int  x = 1; x<4; x++)
		{
			newcolorfogata[x] = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
		}
		firefogata.colorAnimation = newcolorfogata;
		
		//termina colores
		xindexhistory = new ArrayList();
		yindexhistory = new ArrayList();
		punteroindexhistory= 0;
		//prepara el generador
		xindex = 0;
		yindex = 0;
		xindexbeginning = 1;
		yindexbeginning = 1;
		xnext = 0;
		ynext = 0;
		generating = true;
		xindexhistory.Clear();
		yindexhistory.Clear();
		walls.Clear();
		wallsindex = 0;
		//prepara arreglo
		for(int  x = 0; x<maze.GetLength(0); x++)
		{
			// Cells where both coordinates are odd become uncarved rooms (-1) and all others start
			// as walls (0), so rooms sit two apart with one wall between.
			for(int  y = 0; y<maze.GetLength(1); y++)
			{
				//condicion para rellenar de paredes
			
				if((x & 1) != 0 && (y & 1) != 0)
				{
					maze[x,y] = -1;
				}
				else
				{
					maze[x,y] = 0;
				}
			}
		}
		// Opens the entrance beside room (1,1) and marks the exit on the last y row, a border the
		// carver never targets.
		maze[0,1] = 1;
		maze[xmaze-2,ymaze-1] = 5;
		xindex = xindexbeginning;
		yindex = yindexbeginning;
		xnext = 0; 
		ynext = 0;
		 int[] positionorder = new int[4];
		positionorder[0] = 0;
		positionorder[1] = 1;
		positionorder[2] = 2;
		positionorder[3] = 3;
			int targetx = 0;
			int targety = 0;
			int targetypared = 0;
			int targetxpared = 0;
		// Depth-first backtracker: take the first neighbour two cells away that is uncarved and
		// inside the border, open the wall between and push the current cell; with no such
		// neighbour, pop and retry from the previous cell.
		while(generating)
		{
			//randomizar
			if(maze[xindex,yindex] != 1)
			{
			 	// Only a cell not yet marked 1 gets a fresh order; a backtracked cell jumps to
			 	// retryexpansion and reuses the last order.
			 	positionorder = randomarray(positionorder);
			}
			bool canexpand = false;
			retryexpansion:
			foreach (int number in positionorder) {
    		  switch (number)
    		  {
      		  // Directions: 0 is x+2, 1 is x-2, 2 is y+2, 3 is y-2. Before each test, with
      		  // agujeroprob percent chance, the wall one step the opposite way becomes 1 unless it
      		  // is on the border, adding loops.
      		  case 0:
          		  	targetx = Mathf.Clamp((xindex+2),0,maze.GetLength(0)-1);
            		targety = yindex;
            		
            		if( Random.Range(0.0f,100.0f) < agujeroprob)
            		{
            			targetxpared = Mathf.Clamp(xindex-1,0,maze.GetLength(0)-1);
            			targetypared = yindex;
            			if(targetxpared >0 && targetxpared<maze.GetLength(0)-1 && targetypared >0 && targetypared<maze.GetLength(1)-1)
            			{
            			maze[targetxpared,targetypared] = 1;
            			}
            		}
            		targetypared = yindex;
            		
            		// A target is accepted only if not already carved (1 or 3) and strictly inside
            		// the border; clamping can pull an out-of-range target onto the border, where
            		// this check rejects it.
            		if(maze[targetx,targety]!=1 && maze[targetx,targety]!=3 && targetx >0 && targetx<maze.GetLength(0)-1 && targety >0 && targety<maze.GetLength(1)-1)
            		{
            			xnext = targetx;
            			ynext =targety;
            			canexpand = true;
            			goto caninsert;
            		}
            	
          		  break;
      		  case 1:
      			
      				if( Random.Range(0.0f,100.0f) < agujeroprob)
            		{
            			targetxpared = Mathf.Clamp(xindex+1,0,maze.GetLength(0)-1);
            			targetypared = yindex;
            				if(targetxpared >0 && targetxpared<maze.GetLength(0)-1 && targetypared >0 && targetypared<maze.GetLength(1)-1)
            			{
            			maze[targetxpared,targetypared] = 1;
            			}
            		}
          		  		targetx = Mathf.Clamp((xindex-2),0,maze.GetLength(0)-1);
            			targety = yindex;
            		if(maze[targetx,targety]!=1 && maze[targetx,targety]!=3 && targetx >0 && targetx<maze.GetLength(0)-1 && targety >0 && targety<maze.GetLength(1)-1)
            		{
            			xnext = targetx;
            			ynext =targety;
            			canexpand = true;
            			goto caninsert;
            		}
            	
          		  break;
      		  case 2:
      		  
      		  		if( Random.Range(0.0f,100.0f) < agujeroprob)
            		{
            			targetxpared = xindex;
            			targetypared = Mathf.Clamp(yindex-1,0,maze.GetLength(1)-1);
            			if(targetxpared >0 && targetxpared<maze.GetLength(0)-1 && targetypared >0 && targetypared<maze.GetLength(1)-1)
            			{
            			maze[targetxpared,targetypared] = 1;
            			}
            			
            		}
          		  		targetx = (xindex);
            			targety = Mathf.Clamp((yindex+2),0,maze.GetLength(1)-1);
            		if(maze[targetx,targety]!=1 && maze[targetx,targety]!=3 && targetx >0 && targetx<maze.GetLength(0)-1 && targety >0 && targety<maze.GetLength(1)-1)
            		{
            			xnext = targetx;
            			ynext =targety;
            			canexpand = true;
            			goto caninsert;
            		}
            	
          		  break;
          		  		  
      		  case 3:
      		  
      		  					if( Random.Range(0.0f,100.0f) < agujeroprob)
            		{
            			targetxpared = xindex;
            			targetypared = Mathf.Clamp(yindex+1,0,maze.GetLength(1)-1);
            		if(targetxpared >0 && targetxpared<maze.GetLength(0)-1 && targetypared >0 && targetypared<maze.GetLength(1)-1)
            		{
            			maze[targetxpared,targetypared] = 1;
            		}
            		}
          		  		targetx = xindex;
            			targety = Mathf.Clamp((yindex-2),0,maze.GetLength(1)-1);
          		      if(maze[targetx,targety]!=1 && maze[targetx,targety]!=3 && targetx >0 && targetx<maze.GetLength(0)-1 && targety >0 && targety<maze.GetLength(1)-1)
            		{
            			xnext = targetx;
            			ynext =targety;
            			canexpand = true;
            			goto caninsert;
            		}
          		  break;
          		  
      		  default:
      		  
          		  break;
    		  }
			}
			// Reached by goto on success or by falling out of the loop, so a dead end is also
			// marked carved before being abandoned.
			caninsert:
			maze[xindex,yindex] = 1;

			if(!canexpand)
			{
				//desciende y testea que el anerior pueda expandirse
				punteroindexhistory--;
				if(punteroindexhistory >= 0 )
				{
				xindex = (int)xindexhistory[punteroindexhistory];
				yindex = (int)yindexhistory[punteroindexhistory];
				goto retryexpansion;
				}
				else
				{
					generating = false;
					break;
				}
			}
			
			// The next cell differs by 2 on exactly one axis, so the wall is the midpoint, e.g.
			// (3,5) to (5,5) gives (4,5).
			int paredx = 0;
			int paredy = 0;
			
			if(xnext > xindex)
			{
				paredx = xindex+1;
			}
			else if(xnext < xindex)
			{
				paredx = xindex-1;
			}
			else if(xnext == xindex)
			{
				paredx = xindex;
			}
			if(ynext > yindex)
			{
				paredy = yindex+1;
			}
			else if(ynext<yindex)
			{
				paredy = yindex-1;
			}
			else if(yindex == ynext)
			{
				paredy = yindex;
			}
			// Range(0,10) excludes 10, so one value in ten turns both the wall and current cell
			// into a campfire (3).
			int randomobject = Random.Range(0,10);
			int nextobject;
			if(randomobject == 1)
			{
				nextobject = 3;
			}
			else
			{
				nextobject = 1;
			}
			maze[paredx,paredy] = nextobject;
			maze[xindex,yindex] = nextobject;
			//avanza
			xindexhistory.Add(xindex);
			yindexhistory.Add(yindex);
			xindexhistory[punteroindexhistory] = xindex;
			yindexhistory[punteroindexhistory] = yindex;
			punteroindexhistory++;
			xindex = xnext;
			yindex = ynext;
		}
		
		// Carving runs within one frame; the coroutine yields only after drawing, so analytics is
		// sent 0.01 s later.
		dibujarmaze(maze,xindex,yindex);
		yield return new WaitForSeconds(0.01f);
		reportanalytics();
		//termina
	  }
	  
	  //intenta determinar el posicionamiento de paredes
	  public void dibujarmaze(int[,] maze, int xindex , int yindex)
	  {
		// Container 0 is the root; 1 holds walls, 3 holds campfires and the elevator hangs on 0,
		// so destroying the root removes the whole maze.
		actualcontainer[0] =Instantiate(mazecontainer, new Vector3(0,0, 0), Quaternion.identity) as GameObject;
		actualcontainer[1] =Instantiate(mazecontainer, new Vector3(0,0, 0), Quaternion.identity) as GameObject;
		actualcontainer[2] =Instantiate(mazecontainer, new Vector3(0,0, 0), Quaternion.identity) as GameObject;
		actualcontainer[3] =Instantiate(mazecontainer, new Vector3(0,0, 0), Quaternion.identity) as GameObject;
		actualcontainer[1].transform.parent = actualcontainer[0].transform;
		actualcontainer[2].transform.parent = actualcontainer[0].transform;
		actualcontainer[3].transform.parent = actualcontainer[0].transform;
		
		for(int  x = 0; x<maze.GetLength(0); x++)
		{
			for(int  y = 0; y<maze.GetLength(1); y++)
			{
				if(maze[x,y] == 0)
				{
					// Cells map to world space by the wall prefab's scale, e.g. cell (4,6) with x
					// and z scale 2 lands at (8,0,12). Only codes 0, 3 and 5 spawn objects; 1 and
					// -1 stay empty floor.
					walls.Add(Instantiate(wall, new Vector3(wall.transform.localScale.x*x, 0, wall.transform.localScale.z*y), Quaternion.identity) as GameObject);
					walls[walls.Count-1].transform.parent = actualcontainer[1].transform;
				}
				else if(maze[x,y] == 3)
				{
					GameObject go = Instantiate(fogata, new Vector3(wall.transform.localScale.x*x, 0.6f, wall.transform.localScale.z*y), Quaternion.identity) as GameObject;
						go.transform.parent = actualcontainer[3].transform;
				}
				else if(maze[x,y] == 5)
				{
					GameObject go = Instantiate(elevator, new Vector3(wall.transform.localScale.x*x, 0.5f, wall.transform.localScale.z*y), Quaternion.identity) as GameObject;
					go.SendMessage("setending");
					go.transform.parent=actualcontainer[0].transform;
					go.transform.Rotate(new Vector3(0,90,0));
				}
			}
		}
		 // Walls are statically batched under the root, then any convine method on containers 1
		 // and 3, such as MeshCombiner.convine, merges their children into one mesh that then
		 // takes a single material.
		 StaticBatchingUtility.Combine(walls.ToArray(), actualcontainer[0].gameObject);
		 actualcontainer[1].SendMessage("convine");
		 actualcontainer[3].SendMessage("convine");
		 actualcontainer[1].GetComponent<Renderer>().material = wallmaterials[Random.Range(0,wallmaterials.Length)];
		 actualcontainer[3].GetComponent<Renderer>().material = MaderaMaterial;
		 // The floor uses one shared material overwritten with a random floor material's
		 // properties and tiled 1000 times.
		 temppisomaterial.CopyPropertiesFromMaterial(pisomaterials[Random.Range(0,pisomaterials.Length)]);
		 temppisomaterial.mainTextureScale = new Vector2(1000,1000);
		 piso.GetComponent<Renderer>().material = temppisomaterial;
		 // Only the list is cleared; the wall objects stay under container 1.
		 walls.Clear();
		 // The start elevator is looked up by the name MainAscensor on first draw, then reused.
		 if(startascensor != null)
		 {
		 startascensor.openthedoor();
		 }
		 else
		 {
		 GameObject go = GameObject.Find("MainAscensor");
		 startascensor = go.GetComponent<AscensorScript>();
		 startascensor.openthedoor();
		 }
	  }
	  
	  public void reportanalytics()
	  {
	  	// The screen name is Maze plus the level, e.g. Maze12.
	  	googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Maze" + PlayerPrefs.GetInt("lvl")));
	  }
	  
	  public void deletemaze()
	  {
	  		// Destroys the root and all its children; only the latest maze's root is held here.
	  		Destroy(actualcontainer[0]);
	  }
	
}
