using UnityEngine;

/// <summary>
/// Controls particles.
/// </summary>
public class ControllParticulas : MonoBehaviour {

    public GameObject particulas;
    public Light light;
    /// <summary>
    /// 0 Suelta 1 111 2 No suelta
    /// </summary>
    public int state;
    /// <summary>
    /// Raises the became visible event.
    /// </summary>
    void OnBecameVisible() {
        // Particles run only while some camera sees the renderer on this object.
        particulas.SetActive(true);
    }

    /// <summary>
    /// Raises the became invisible event.
    /// </summary>
    void OnBecameInvisible() {
        particulas.SetActive(false);
    }
    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (other.tag == "detailcircle")
        {
            // Inside a detailcircle trigger this light is always drawn per pixel.
            light.renderMode = LightRenderMode.ForcePixel;
        }
    }
    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerExit(Collider other)
    {
        Debug.Log(other.tag);
        if (other.tag == "detailcircle")
        {
            // On leaving, Unity again picks pixel or vertex lighting for it.
            light.renderMode = LightRenderMode.Auto;
        }
    }
}
