using UnityEngine;
using UnityEngine.UI;

public class ToogleMenu : MonoBehaviour {
//este script unicamente activa y desactiva el menu para encontrar configuraciones//
	public  Toggle toggle;
	public GameObject menu;
	public void OnValueChanged()
	{
		// The logic is inverted: toggle on hides the menu and toggle off shows it.
		if(toggle.isOn == true)
		{
		 menu.SetActive(false);
		}
		else
		{
		menu.SetActive(true);
		}
	}
}
