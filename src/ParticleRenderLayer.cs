/*
 * Moves this object's renderer onto the Particulas sorting layer on start.
 */
using UnityEngine;

public class ParticleRenderLayer : MonoBehaviour {


	void Start () {
	
			GetComponent<Renderer>().sortingLayerName = "Particulas";
	}
}
