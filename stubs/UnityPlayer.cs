// Stand-in for Unity's Android player, which can't run here: the game's activity, and
// UnitySendMessage, through which the Android side answers the game.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static AndroidJavaObject currentActivity = new AndroidJavaObject (new UnityPlayerActivity ());

		public static void UnitySendMessage (string objectName, string methodName, string message)
		{
			GameObject.Find (objectName).SendMessage (methodName, message);
		}
	}

	public class UnityPlayerActivity
	{
		private readonly AndroidJavaObject window = new AndroidJavaObject (new object ());

		public AndroidJavaObject getWindow ()
		{
			return window;
		}
	}
}
