/*
 * Marks a bike unlocked by storing 1 under "unlocked_" plus its id; a null bike throws.
 */
using UnityEngine;

public class UnlockController : Singletone<UnlockController>
{
	public void ProcessUnlockBike (BikeTemplate bike)
	{
		Debug.Log ("+++ Unlock bike: " + bike.id);
		PlayerPrefs.SetInt ("unlocked_" + bike.id, 1);
	}
}
