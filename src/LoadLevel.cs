using UnityEngine;

/// <summary>
/// Loads the level.
/// </summary>
public class LoadLevel : MonoBehaviour {

    /// <summary>
    /// Loads the level now.
    /// </summary>
    /// <param name="level">Level.</param>
	public void LoadLevelNow(string level)
    {
        // The level name must be in the build settings.
        Application.LoadLevel(level);
    }
}
