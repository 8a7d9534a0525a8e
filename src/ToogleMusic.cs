using UnityEngine;
using UnityEngine.UI;

public class ToogleMusic : MonoBehaviour {
//Al abrir o cerrar el menu de apciones, audio se pasuara //
	public  Toggle toggle;
	public void OnValueChanged()
	{
		// Toggle on plays audio. Toggle off pauses every AudioSource through the listener.
		if(toggle.isOn == true)
		{
		 AudioListener.pause = false;
		}
		else
		{
		AudioListener.pause = true;
		}
	}
}
