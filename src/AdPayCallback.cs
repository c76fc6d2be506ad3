/*
 * Receives purchase results from the native payment side and passes them to the one-shot callbacks
 * the game registered. Adunion4Unity.Init creates a GameObject named "PayCallback" with this
 * component and registers that name with the native pay class, so results arrive through
 * handleResult. A successful result sets the ad-free flag in PlayerPrefs, fires the callbacks and
 * then clears them.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour
{
	private Action<string> callback_Str;
	private Action<int> callback_Int;
	private static AdPayCallback mInstance;
	public static int _id;
	public static string _pay = "";
	/// <summary>
	/// The index in this array is the pay id that Adunion4Unity.Pay(string) sends, so "item_coin3"
	/// goes out as id 2.
	/// </summary>
	public static string[] product = {
			"item_coin1", 
			"item_coin2",
			"item_coin3",
			"item_coin4",
			"item_coin5",
			"maddaddy_special",
			"fastmax_special",
			"ragerover_special",
			"burrito_inapp",
			"nitroking_inapp",
			"fastmax_inapp",
			"torpedo_inapp",
			"flashblade_inapp",
			"carbonhawk_inapp",
			"ragerover_inapp",
			"nuker_inapp",
			"desert_inapp",
			"hell_inapp",
			"winter_inapp"
	};

	public static AdPayCallback Instance {
		get {
			if (mInstance == null) {
				mInstance = new AdPayCallback ();
			}
			return mInstance;
		}
	}

	void Awake ()
	{
		Debug.Log ("+++AdPayCallback Awake: " );
		mInstance = this;
		DontDestroyOnLoad (gameObject);
	}

	//支付结果
	public void handleResult (string result)
	{
		Debug.Log ("+++AdPayCallback handleResult: " + result);
		if (!string.IsNullOrEmpty (result)) {
			// A result is read as "status,id,name". When the status is "1" it needs at least three
			// parts, so "1,2,item_coin3" passes "item_coin3" to the string callback and 2 to the
			// int callback. Both callbacks are cleared afterwards, so each registration fires at
			// most once.
			string[] code = result.Split (',');
			if (code [0].Equals ("1")) {
				Debug.Log ("+++AdPayCallback payId : " + code [1]);
				Debug.Log ("+++AdPayCallback payStr : " + code [2]);
				if (callback_Int != null || callback_Str != null) {
					if (PlayerPrefs.GetInt (Adunion4Unity.VIDEO_STR, 0) == 0) { //没买free
						PlayerPrefs.SetInt (Adunion4Unity.VIDEO_STR, 1);
					}
					if (callback_Str != null)
						callback_Str (code [2]);
					if (callback_Int != null)
						callback_Int (int.Parse (code [1]));
					callback_Int = null;
					callback_Str = null;
				}
			}
		} 
	}

	public void SetCallback (Action<string> action)
	{
		// In debug mode the callback fires at once with the id or name stored by
		// Adunion4Unity.Pay, without waiting for a native result.
		callback_Str = action;
		if (Adunion4Unity.debug) {
			callback_Str (_pay);
		}
	}

	public void SetCallback (Action<int> action)
	{
		callback_Int = action;
		if (Adunion4Unity.debug) {
			callback_Int (_id);
		}
	}
}
