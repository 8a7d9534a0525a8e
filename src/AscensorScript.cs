/*
 * Drives an elevator's door animations and, once marked as the final elevator, teleports the
 * player back to a start position and rebuilds the maze. Start looks up the character, its body,
 * the start elevator, the maze controller and the main camera by name or tag, so those objects
 * must exist in the scene. setending arms the final behaviour. After that, entering the trigger
 * closes both elevators' doors, and teleportplayer does the reset. Both paths share a five-second
 * cooldown kept in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Ascensor script.
/// </summary>
public class AscensorScript : MonoBehaviour {
    public bool finalascensor=false;
    public Animator animator;
    public GameObject personaje;
    public GameObject personajebody;
    public GameObject mazegenerator;
    public GameObject startascensor;
    bool playerteleported=false;
    public Light lightascensor;
    GameObject cam;
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        animator = GetComponent<Animator>();
        personaje = GameObject.Find("CharacterController");
        personajebody = GameObject.Find("Personaje");
        startascensor = GameObject.Find("MainAscensor");
        mazegenerator = GameObject.Find("mazecontroller");
        cam = GameObject.FindWithTag("MainCamera");
        playerteleported = false;
        openthedoor();
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter( Collider other)
    {

        if (finalascensor)
        {
            if (other.tag != "detailcircle")
            {
                Debug.Log(PlayerPrefs.GetFloat("lastimeteleported") + " + 5 < " + Time.time);
                // Cooldown example: with a last teleport at 10.0, this check fails until Time.time
                // passes 15.0, so earlier entries are ignored.
                if (PlayerPrefs.GetFloat("lastimeteleported") + 5 < Time.time)
                {
                    startascensor.SendMessage("closedoor");
                    closedoor();
                }
               
            }
        }
    }
    /// <summary>
    /// Setendings this instance.
    /// </summary>
    public void setending()
    {
        finalascensor = true;
        lightascensor.color = Color.green;
    }
    /// <summary>
    /// Teleports the player.
    /// </summary>
    public void teleportplayer()
    {
        if (finalascensor)
        {
            Debug.Log(PlayerPrefs.GetFloat("lastimeteleported") + " + 5 < " + Time.time);
            if (PlayerPrefs.GetFloat("lastimeteleported") + 5 < Time.time)
            {
                
                openthedoor();
                // Stamping the time here blocks further door closing and teleports for the next
                // five seconds.
                PlayerPrefs.SetFloat("lastimeteleported", Time.time);
                // Only x and z are reset and the current height is kept. The body turns 90
                // degrees, and the camera is told to change its offset to match.
                personaje.transform.position = new Vector3(-2, personaje.transform.position.y, 3);
                personajebody.transform.Rotate(new Vector3(0, 90));
                cam.SendMessage("changeoffset", 90);
                mazegenerator.SendMessage("deletemaze");
                mazegenerator.SendMessage("GenerateNew");
                personaje.SendMessage("removetrail");
            }

        }
        
    }
    public void closedoor()
    {
        animator.Play("CloseDoor");
    }
    public void openthedoor()
    {
        animator.Play("DoorOpen");
    }
}
