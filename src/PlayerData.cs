/*
 * Keeps the current bike id in PlayerPrefs, reading an empty string when none was set.
 */
using UnityEngine;

public class PlayerData : Singletone<PlayerData>
{
	public string CurrentBikeId {
		get {
			return PlayerPrefs.GetString ("CurrentBikeId", "");
		}
		set {
			PlayerPrefs.SetString ("CurrentBikeId", value);
		}
	}
}
