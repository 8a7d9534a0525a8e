/*
 * Drives the character from keyboard input or a call to moving. Update turns w and s presses into
 * a speed sign of 1, -1 or 0; FixedUpdate pitches cam and yaws body by 1.5 degrees per step while
 * arrow keys are held, then moves the CharacterController along transform.forward by movementspeed
 * times that sign.
 */
using UnityEngine;

//este script controla el movimiento del personaje//
public class MovementController : MonoBehaviour {

	public  CharacterController charactercontroller;
	public  GameObject cam;
	public GameObject body;

	Vector3 movement;
	public float movementspeed;
	public int movementactualspeed =0;
	float speedmovtemp;
//al iniciar el personaje se desabilitan las sincronias para permitir mayor fluides en la imagen
	void Start () {	QualitySettings.vSyncCount = 0;
		// Unity ignores targetFrameRate while vSync is on, which is why vSyncCount is set to 0
		// first.
		Application.targetFrameRate = 1000;
		
	}
	/// <summary>
	/// Releasing either w or s stops movement, even if the other key is still held.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown("w"))
		{
			movementactualspeed = 1;
			InstructionsScript.current.DisableInstrucciones();
		}
		
		if(Input.GetKeyDown("s"))
		{
			movementactualspeed = -1;
			InstructionsScript.current.DisableInstrucciones();
		}
		if(Input.GetKeyUp("w"))
		{
			movementactualspeed = 0;
		}
		if(Input.GetKeyUp("s"))
		{
			movementactualspeed = 0;
		}
		
	}
	/// <summary>
	/// Sets forward motion (true) or stop (false) without the keyboard; it never sets reverse.
	/// </summary>
	public void moving(bool state)
	{
		 Debug.Log("moving");
		 if(state == true)
		{
			movementactualspeed = 1;
		}
		else
		{
			movementactualspeed = 0;
		}
		
	}
	
	void FixedUpdate () {
	
	if(Input.GetKey(KeyCode.UpArrow))
	 {
	 cam.transform.Rotate(new Vector3(-1.5f,0,0));
	 }
	 if(Input.GetKey(KeyCode.DownArrow))
	 {
	 cam.transform.Rotate(new Vector3(1.5f,0,0));
	 }
	 if(Input.GetKey(KeyCode.RightArrow))
	 {
	 body.transform.Rotate(new Vector3(0,1.5f,0));
	 }
	 if(Input.GetKey(KeyCode.LeftArrow))
	 {
	 body.transform.Rotate(new Vector3(0,-1.5f,0));
	 }
	 // Not scaled by time, so the distance is per physics step, e.g. speed 0.1 with sign -1 moves
	 // 0.1 units backward each step.
	 speedmovtemp = movementspeed * movementactualspeed;
	 movement = transform.forward  * speedmovtemp;
	 charactercontroller.Move(movement);
	}
}
