/*
 * Shows the instructions object until it is dismissed once, and remembers the dismissal in
 * PlayerPrefs. The attribute class takes a type argument but stores nothing.
 */
using UnityEngine;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}


/// <summary>
/// Controla las instrucciones
/// </summary>
public class InstructionsScript : MonoBehaviour {
    public static InstructionsScript current;
    
    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        current = this;
    }
    /// <summary>
    /// Start.
    /// </summary>
    void Start () {
        // An unset key reads as 0, so the instructions keep appearing until DisableInstrucciones
        // stores 3.
        if (PlayerPrefs.GetInt("InstructionsShowed") != 3)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Disables the instrucciones.
    /// </summary>
    public void DisableInstrucciones()
    {
        this.gameObject.SetActive(false);
        PlayerPrefs.SetInt("InstructionsShowed", 3);
    }
}
