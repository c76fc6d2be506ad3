/*
 * Keeps one pending action for a video ad and runs it when handleResult receives "1". Awake makes
 * the component that Unity attached the shared instance. When Adunion4Unity.debug is set,
 * SetCallback runs the action at once.
 */
using UnityEngine;
using System;

public class AdVedioCallBack : MonoBehaviour
{
	private Action callback;
	private static AdVedioCallBack mInstance;

	public static AdVedioCallBack Instance {
		get {
			if (mInstance == null) {
				mInstance = new AdVedioCallBack ();
			}
			return mInstance;
		}
	}

	void Awake ()
	{
		Debug.Log ("+++AdVedioCallBack Awake: " );
		mInstance = this;
		DontDestroyOnLoad (gameObject);
	}

	//视频结果: "1" 看完
	public void handleResult (string result)
	{
		Debug.Log ("+++AdVedioCallBack handleResult: " + result);
		if ("1".Equals (result) && callback != null) {
			// The action is cleared before it runs, so a second "1" does not repeat it, and an
			// action set from inside act stays pending.
			Action act = callback;
			callback = null;
			act ();
		}
	}

	public void SetCallback (Action action)
	{
		callback = action;
		if (Adunion4Unity.debug) {
			callback ();
		}
	}
}
