/*
 * Shows the total play time that ClockScript.ResetClock adds up in PlayerPrefs, split into
 * zero-padded hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu time text.
/// </summary>
public class MainMenuTimeText : MonoBehaviour {
    public Text text;
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        float totalsec = PlayerPrefs.GetFloat("TotalTime");
        string textominutes= string.Empty;
        string textoseconds = string.Empty;
        string textohours = string.Empty;
        int horas = (int)Mathf.Floor(totalsec / 3600);
        int minutes = (int)Mathf.Floor(totalsec/60)-(horas*60);
        // Example: 3725.4 seconds gives 1 hour, 62 - 60 = 2 minutes and 3725 - 3720 = 5 seconds,
        // shown as 01 hs 02 min 05 secs.
        int segundos = (int)Mathf.Floor(totalsec) - ((minutes * 60)+(horas*60*60));
        if (minutes < 10) { textominutes = "0"; }
        if (segundos < 10) { textoseconds = "0"; }
        if (horas < 10) { textohours = "0"; }
        text.text = "Total time... \n"+ textohours + horas+" hs "  +textominutes + minutes + " min " + textoseconds + segundos+ " secs";
    }
}
