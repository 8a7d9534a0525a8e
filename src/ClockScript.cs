/*
 * Counts elapsed time into a text shown as minutes and seconds. On reset, it adds the count to a
 * running total stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clock.
/// </summary>
public class ClockScript : MonoBehaviour {
    public static ClockScript current;
    public Text text;
    public float timesum;
    int minutes;
    int segundos;
    string textominutes = string.Empty;
    string textoseconds = string.Empty;
    void Awake()
    {
        current = this;
    }
    /// <summary>
    /// Fixedupdate
    /// </summary>
    void FixedUpdate()
    {
        textominutes = string.Empty;
        textoseconds = string.Empty;
        this.timesum += Time.deltaTime;
        minutes = (int)Mathf.Floor(timesum) / 60;
        // Example: timesum 125.7 floors to 125, which gives 2 minutes and 5 seconds, shown as "02
        // - 05".
        segundos = (int)Mathf.Floor(timesum) - (minutes * 60);
        if (minutes < 10) { textominutes = "0";}
        
        if (segundos < 10) { textoseconds = "0";}
        text.text = textominutes + minutes + " - " + textoseconds + segundos;
    }
    /// <summary>
    /// Resets the clock.
    /// </summary>
    public void ResetClock()
    {
        PlayerPrefs.SetFloat("TotalTime", timesum+PlayerPrefs.GetFloat("TotalTime"));
        // The count is zeroed only after it has been added to the stored total, so no time is
        // lost.
        timesum = 0;
    }
}
