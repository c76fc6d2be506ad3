// Stand-in for the Android ad SDK, which can't run here: it shows nothing and keeps what would be
// on screen in its fields; a video plays to its end at once.
using UnityEngine;
using com.unity3d.player;

namespace com.sdkUnity
{
	public class UnityApiAbuse
	{
		public static AndroidJavaObject activity;
		public static string handleName;
		public static string banner;
		public static string fullAd;
		public static string dialog;
		public static int shares;
		public static string largeIcon;
		public static string videoIcon;
		public static int[] videoIconRect;

		public static void init (AndroidJavaObject activity)
		{
			UnityApiAbuse.activity = activity;
		}

		public static void setHandleName (AndroidJavaObject activity, string name)
		{
			handleName = name;
		}

		public static void showBanner (AndroidJavaObject activity, string position)
		{
			banner = position;
		}

		public static void closeBannerAd (AndroidJavaObject activity)
		{
			banner = null;
		}

		public static void showFullAd (AndroidJavaObject activity, string type)
		{
			fullAd = type;
		}

		//"1": watched to the end
		public static void showVideo (AndroidJavaObject activity, string type)
		{
			UnityPlayer.UnitySendMessage (handleName, "handleResult", "1");
		}

		public static void showExitDialog (AndroidJavaObject activity, string message)
		{
			dialog = message;
		}

		public static void showAlertDialog (string message)
		{
			dialog = message;
		}

		public static void shareFb (AndroidJavaObject activity)
		{
			shares++;
		}

		public static void showLargeIcon (string img, string position, int x, int y, int w, int h)
		{
			largeIcon = img;
		}

		public static void hiddenLargeIcon ()
		{
			largeIcon = null;
		}

		public static void showVideoIcon (string img, string position, int x, int y, int w, int h, bool animation)
		{
			videoIcon = img;
			videoIconRect = new[] { x, y, w, h };
		}

		public static void hiddenVideoIcon ()
		{
			videoIcon = null;
		}

		public static bool checkVideoIconClick (float x, float y)
		{
			return videoIcon != null && x >= videoIconRect [0] && x <= videoIconRect [0] + videoIconRect [2]
				&& y >= videoIconRect [1] && y <= videoIconRect [1] + videoIconRect [3];
		}
	}
}
