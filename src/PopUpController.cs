/*
 * ShowPopUp only logs the popup and stores it; currentPopUp stays null until the first call.
 */
using UnityEngine;

public class PopUpController : Singletone<PopUpController>
{
	public PopUp? currentPopUp;

	public void ShowPopUp (PopUp popUp)
	{
		Debug.Log ("+++ ShowPopUp: " + popUp);
		currentPopUp = popUp;
	}
}
