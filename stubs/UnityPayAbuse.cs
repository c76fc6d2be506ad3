// Stand-in for the Android pay SDK, which can't run here: it charges nothing and answers at once,
// "<code>,<payId>,<payStr>", with code 0, unpaid. Only a test's own call sets paid.
using UnityEngine;
using com.unity3d.player;

namespace pay.unity
{
	public class UnityPayAbuse
	{
		public static bool paid = false;
		public static AndroidJavaObject activity;
		public static string handleName;

		public static void onCreate (AndroidJavaObject activity)
		{
			UnityPayAbuse.activity = activity;
		}

		public static void setHandleName (string name)
		{
			handleName = name;
		}

		public static void doCharge (int payId)
		{
			doCharge (payId, "");
		}

		public static void doCharge (int payId, string payStr)
		{
			UnityPlayer.UnitySendMessage (handleName, "handleResult", (paid ? "1," : "0,") + payId + "," + payStr);
		}
	}
}
