using UnityEngine;

public class PersonajeScript : MonoBehaviour {

	// esta clase es responsable de manejar colisiones a porte con el jugador y controlar el trail
	public  TrailRenderer trail;
	
	//encargado de borrar el trail
	public void removetrail()
	{
	// A negative time clears the trail points at once. After 0.05 s the time goes back to the
	// level's trail time.
	trail.time = -1f;	
	Invoke("ResetTrails",0.05f);
	}
	
	//reaviva el trail
	public void ResetTrails()
	{
	trail.time = PlayerPrefs.GetFloat("trailtime");
	}
	
	//encargado de setear el tiempo del trail
	public void ChengeTrailTime(float timetrail)
	{
	// A time of 0 turns the trail off; any other time turns it back on.
	if(timetrail == 0)
	{
	trail.enabled = false;
	}
	else
	{
	trail.enabled = true;
	trail.time = timetrail;
	}
	}
}
