using UnityEngine;



/// <summary>
/// Carga la aplicación
/// </summary>
public class LoadAplication : MonoBehaviour {

    /// <summary>
    /// Carga
    /// </summary>
    /// <param name="scene">Scene.</param>
    public void load(string scene)
    {
        // The scene name must be in the build settings, or nothing loads.
        Application.LoadLevel(scene);
    }

}
