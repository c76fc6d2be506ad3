/*
 * Calls native Android ad and payment classes through AndroidJavaClass and keeps the game-side
 * state around them: banner, interstitial, video and icon display, purchases, reward unlock
 * counters, daily bonus and small helpers. The first access to the singleton runs Init, which
 * resolves the current activity, initialises both native classes and creates the two callback
 * GameObjects whose names the native side uses to send results back. Banners and full-screen ads
 * are skipped once the "AdFree" PlayerPrefs flag is set. The static iconName and largeIcon fields
 * record which image is on screen, and many methods branch on substrings of those names.
 */
using UnityEngine;
using System;

public class Adunion4Unity
{
	private static Adunion4Unity mInstance;
	private readonly string AndroidAdClassName = "com.sdkUnity.UnityApiAbuse";
	private readonly string AndroidPayClassName = "pay.unity.UnityPayAbuse";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	private AndroidJavaClass mAndroidAdClass;
	private AndroidJavaClass mAndroidPayClass;
	private AndroidJavaObject mAndroidGameObj;
	private AndroidJavaObject mActivity;
	private AndroidJavaObject mWindow;
	public static readonly bool debug = false;
	public static readonly string VIDEO_STR = "AdFree";

	/// <summary>
	/// Init runs only on the first access, so the other methods assume the native classes and
	/// activity are already resolved.
	/// </summary>
	public static Adunion4Unity Instance {
		get {
			if (mInstance == null) {
				mInstance = new Adunion4Unity ();
				mInstance.Init ();
			}
			return mInstance;
		}
	}

	private void Init ()
	{
		// Each native handle is created only while it is still null. The ad class then receives
		// the activity through "init" and the pay class through "onCreate".
		if (mAndroidAdClass == null) {
			mAndroidAdClass = new AndroidJavaClass (AndroidAdClassName);
		} 

		if (mAndroidPayClass == null) {
			mAndroidPayClass = new AndroidJavaClass (AndroidPayClassName);
		}

		if (mActivity == null) {
			using (AndroidJavaClass jc = new AndroidJavaClass (UnityPlayerName)) {
				mActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}

		if (mAndroidAdClass != null && mActivity != null)
			mAndroidAdClass.CallStatic ("init", mActivity);

		if (mAndroidPayClass != null && mActivity != null)
			mAndroidPayClass.CallStatic ("onCreate", mActivity);
		
		if (mWindow == null && mActivity != null)
			mWindow = mActivity.Call<AndroidJavaObject> ("getWindow");

		// The native classes send results back by GameObject name, so the name given to the
		// GameObject and the name registered natively must stay the same.
		GameObject obj = new GameObject ();
		obj.name = "AdVedioCallBack";
		SetHandleName (obj.name);
		obj.AddComponent<AdVedioCallBack> ();

		GameObject payObj = new GameObject ();
		payObj.name = "PayCallback";
		if (mAndroidPayClass != null)
			mAndroidPayClass.CallStatic ("setHandleName", payObj.name);
		payObj.AddComponent<AdPayCallback> ();
	}

	private void SetHandleName (string name)
	{
		mAndroidAdClass.CallStatic ("setHandleName", mActivity, name);
	}

	public void ShowBanner (string position)
	{
		// Once AdPayCallback sets this flag after any successful purchase, banners are no longer
		// shown.
		if (PlayerPrefs.GetInt (VIDEO_STR, 0) == 0) {
			Debug.Log ("+++ ShowBanner: " + position);
			mAndroidAdClass.CallStatic ("showBanner", mActivity, position);
		}
	}

	public void CloseBanner ()
	{
		Debug.Log ("+++ CloseBanner:");
		mAndroidAdClass.CallStatic ("closeBannerAd", mActivity);
	}

	public void ShowFullScreenAd (string type)
	{
		if (PlayerPrefs.GetInt (VIDEO_STR, 0) == 0) {
			Debug.Log ("+++ ShowFullScreenAd: " + type);
			if (!debug)
				mAndroidAdClass.CallStatic ("showFullAd", mActivity, type);
		}
	}

	public void ShowVideoAd (string type)
	{
		// Rewarded video ignores the ad-free flag, so it is still shown after a purchase.
		Debug.Log ("+++ ShowVideoAd: " + type);
		if (!debug)
			mAndroidAdClass.CallStatic ("showVideo", mActivity, type);
	}

	public void ExitGame ()
	{
		if (mAndroidAdClass != null) {
			Debug.Log ("+++ ExitGame: ");
			mAndroidAdClass.CallStatic ("showExitDialog", mActivity, "Are you sure to exit game?");
		}
	}

	public void ShareFB ()
	{
		Debug.Log ("+++ ShareFB");
		mAndroidAdClass.CallStatic ("shareFb", mActivity);
	}

	public void Pay (int payid)
	{
		Debug.Log ("+++ pay id: " + payid);

		if (debug)
			AdPayCallback._id = payid;
		if (mAndroidPayClass != null)
			mAndroidPayClass.CallStatic ("doCharge", payid);
	}

	public void Pay (string payStr)
	{
		// Linear search of AdPayCallback.product, where the matching index becomes the pay id:
		// "fastmax_special" is sent as Pay(6, "fastmax_special"). An unknown name sends nothing,
		// and payStr must not be null.
		for(int i=0; i<AdPayCallback.product.Length;++i) {
			if (payStr.Equals(AdPayCallback.product[i])) {
				Pay(i, AdPayCallback.product[i]);
			}
		}	
	}

	public void Pay (int payid, string payStr)
	{
		Debug.Log ("+++ pay id: " + payid);
		Debug.Log ("+++ pay str: " + payStr);

		// The id and name are stored so that AdPayCallback.SetCallback can answer at once in debug
		// mode.
		if (debug) {
			AdPayCallback._id = payid;
			AdPayCallback._pay = payStr;
		}
		if (mAndroidPayClass != null)
			mAndroidPayClass.CallStatic ("doCharge", payid, payStr);
	}

	public void Toast (string msg)
	{
		Debug.Log ("+++ Show Toast:" + msg);
		mAndroidAdClass.CallStatic ("showAlertDialog", msg);
	}

	public static string iconName = "";
	public static string largeIcon = "";
	public static bool hide = false;

	//-----------奖励广告----------
	private readonly string[] blurry = {
	};

	private string prefs_str1 = "prize1";
	private string prefs_str2 = "prize2";

	/// <summary>
	/// IfShowIcon allows at most one icon show per cd seconds, and lastIcon holds the
	/// Time.realtimeSinceStartup value of the last allowed show.
	/// </summary>
	public static readonly float cd = 60;
	public static float lastIcon = 0;

	public static int gameReward = 1;
	private bool isShowVideoIcon = false;

	#region Large Icon
	public void ShowLargeIcon (string imgName, string position, int x, int y, int w, int h)
	{
		Debug.Log ("+++ ShowLargeIcon: " + imgName);
		largeIcon = imgName;
		mAndroidAdClass.CallStatic ("showLargeIcon", imgName, position, x, y, w, h);
	}

	public void HiddenLargeIcon ()
	{
		Debug.Log ("+++ HiddenLargeIcon: ");
		mAndroidAdClass.CallStatic ("hiddenLargeIcon");
	}
	#endregion

	//铺面上的icon的状态保持
	#region Small Icon
	public void ShowVideoIcon (string imgName, string position, int x, int y, int w, int h, bool animation)
	{
		Debug.Log ("+++ ShowVideoIcon:" + imgName);
		// isShowVideoIcon turns on the touch test in CheckInVideoIconArea, and iconName records
		// the shown image for the substring checks used elsewhere.
		isShowVideoIcon = true;
		hide = false;
		iconName = imgName;
		mAndroidAdClass.CallStatic ("showVideoIcon", imgName, position, x, y, w, h, animation);
	}

	/// <summary>
	/// This method clears iconName but leaves isShowVideoIcon set. PartHideViideoIcon does the
	/// reverse: it keeps iconName, so ActionBike and LockCurrentIcon can still read it.
	/// </summary>
	public void HiddenVideoIcon ()
	{
		Debug.Log ("+++ Hide icon");
		iconName = "";
		mAndroidAdClass.CallStatic ("hiddenVideoIcon");
	}

	public void PartHideViideoIcon ()
	{
		Debug.Log ("+++ Part hide icon");
		isShowVideoIcon = false;
		mAndroidAdClass.CallStatic ("hiddenVideoIcon");
	}

	private bool notLogin = false;

	public bool CheckInVideoIconArea ()
	{
		// Only a touch in its Began phase is tested, and the native side does the hit test from
		// screen coordinates. A miss while the icon name matches CheckPushedIconName hides the
		// icon.
		if (!isShowVideoIcon) {
			return false;
		}
		 
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				float x = Input.GetTouch (0).position.x;
				float y = Input.GetTouch (0).position.y;
				bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
				 
				Debug.Log ("*** CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
				if (!flag && CheckPushedIconName ())
					HiddenVideoIcon ();
				return flag;
			}
		}

		return false;
	}

	public bool CheckPushedIconName ()
	{
		foreach (string str in blurry) {
			if (iconName.Contains (str)) {
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Login
	public void LoginFB ()
	{
		// notLogin is set by SetTime on a new day and cleared here, so the share runs at most once
		// per such day in a session.
		if (notLogin) {
			ShareFB ();
			notLogin = false;
		} else {
			Debug.Log ("+++ Had share today");
		}
	}

	public void SetTime ()
	{
		Debug.Log ("+++ current day:" + DateTime.Now.Day);
		// Only the day of the month is compared, so the 5th of one month and the 5th of the next
		// count as the same day.
		if (DateTime.Now.Day != PlayerPrefs.GetInt ("last_time", 0)) {
			notLogin = true;
		}

		PlayerPrefs.SetInt ("last_time", DateTime.Now.Day);
	}
	#endregion

	public bool IfShowIcon ()
	{
		// With cd 60 and lastIcon 0, a call at 70 s returns true and sets lastIcon to 70. A call
		// at 100 s then returns false, and calls return true again only after 130 s.
		if (Time.realtimeSinceStartup - lastIcon > cd) {
			lastIcon = Time.realtimeSinceStartup;
			return true;
		}
		return false;
	}

	#region Weapon
	public void ShowWeaponIcon ()
	{
		string bike4IconName = "bike4_icon";
		string bike10IconName = "bike10_icon";
		// The counters default to 3 and 5. The first counter is shown until it reaches 0, then the
		// second, so "prize1" = 2 shows "bike4_icon2".
		int i = PlayerPrefs.GetInt (prefs_str1, 3);
		int j = PlayerPrefs.GetInt (prefs_str2, 5);
		if (i > 0) {
			ShowLargeIcon (bike4IconName + i.ToString ());
			return;
		}
		if (j > 0) {
			ShowLargeIcon (bike10IconName + j.ToString ());
		}
	}

	public void VideoCallback_Weapon (Action act)
	{
		// Each finished video lowers the active counter by one and refreshes the icon. The view
		// that takes a counter from 1 to 0 runs act, hides the large icon and, if a coin icon was
		// showing, shows it again at y 20, which also retries the weapon offer. For example,
		// "prize1" goes 3 → 2 → 1 → 0, and act runs on the third view.
		int i = PlayerPrefs.GetInt (prefs_str1, 3);
		int j = PlayerPrefs.GetInt (prefs_str2, 5);
		if (i > 1) {
			PlayerPrefs.SetInt (prefs_str1, i - 1);
			ShowWeaponIcon ();
			return;
		}
		if (i == 1) {
			PlayerPrefs.SetInt (prefs_str1, i - 1);
			act ();
			HiddenLargeIcon ();
			if (iconName.Contains ("coin_icon")) {
				ShowCoinIcon (100, 20);
			}
			return;
		}
		if (j > 1) {
			PlayerPrefs.SetInt (prefs_str2, j - 1);
			ShowWeaponIcon ();
			return;
		}
		if (j == 1) {
			PlayerPrefs.SetInt (prefs_str2, j - 1);
			act ();
			HiddenLargeIcon ();
			if (iconName.Contains ("coin_icon")) 
				ShowCoinIcon (100, 20);
		}
	}
	 
	public void ActionWeapon ()
	{
		string bikeName;
		// Any largeIcon without "bike4_icon" unlocks ragerover.
		if (largeIcon.Contains ("bike4_icon")) {
			bikeName = "tenderlove";
		} else {
			bikeName = "ragerover";
		}
		Singletone<PopUpController>.Instance.ShowPopUp(PopUp.Collection);
		Singletone<PlayerData>.Instance.CurrentBikeId = bikeName;
		Singletone<UnlockController>.Instance.ProcessUnlockBike(NonMonoSingleton<BikesConfig>.Instance.GetBikeTemplate (bikeName));
	}
	#endregion
	 
	#region Bike
	public void ShowBikeIcon ()
	{
		string bike4IconName = "bike4_btn";
		string bike10IconName = "bike10_btn";		
		int i = PlayerPrefs.GetInt (prefs_str1, 3);
		int j = PlayerPrefs.GetInt (prefs_str2, 5);
		if (i > 0) {
			ShowVideoIcon (bike4IconName + i.ToString ());
			return;
		}
		if (j > 0) {
			ShowVideoIcon (bike10IconName + j.ToString ());
		}
	}

	public void VideoCallback_Bike (Action act)
	{
		// This uses the same counter scheme as VideoCallback_Weapon, with a toast that shows the
		// views left. Here only the final step of the second counter hides the video icon.
		int i = PlayerPrefs.GetInt (prefs_str1, 3);
		int j = PlayerPrefs.GetInt (prefs_str2, 5);
		if (i > 1) {
			PlayerPrefs.SetInt (prefs_str1, i - 1);
			Toast ("The bike " + PRIZE_NAME1 + " left:" + (i - 1) + " to unlock!");
			ShowBikeIcon ();
			return;
		}
		if (i == 1) {
			PlayerPrefs.SetInt (prefs_str1, i - 1);
			act ();
			return;
		}
		if (j > 1) {
			PlayerPrefs.SetInt (prefs_str2, j - 1);
			Toast ("The bike " + PRIZE_NAME2 + " left:" + (j - 1) + " to unlock!");
			ShowBikeIcon ();
			return;
		}
		if (j == 1) {
			PlayerPrefs.SetInt (prefs_str2, j - 1);
			act ();
			HiddenVideoIcon ();
		}
	}

	private readonly string PRIZE_NAME1 = "TENDER LOVE";
	private readonly string PRIZE_NAME2 = "RAGE ROVER";

	public void ActionBike ()
	{
		string bikeName;
		if (iconName.Contains ("bike4_btn")) {
			bikeName = "tenderlove";
		} else {
			bikeName = "ragerover";
		}
		PartHideViideoIcon ();
		Singletone<PopUpController>.Instance.ShowPopUp(PopUp.Collection);
		Singletone<PlayerData>.Instance.CurrentBikeId = bikeName;
		Singletone<UnlockController>.Instance.ProcessUnlockBike(NonMonoSingleton<BikesConfig>.Instance.GetBikeTemplate (bikeName));
	}
	#endregion
	 
	#region Loading
	private string loadingImg1 = "loading1_icon";
	private string loadingImg2 = "loading2_icon";

	public bool startShow;
	public bool stopShow;

	public void StartShowLoading ()
	{
		startShow = true;
		stopShow = false;
	}

	public void StopShowLoading ()
	{
		startShow = false;
		stopShow = true;
	}

	public void ShowLoadingImg ()
	{
		// The images alternate: any non-loading icon is replaced with loading1, and loading1 with
		// loading2. While loading2 is showing, nothing changes.
		if (!iconName.Contains ("loading")) {
			ShowVideoIcon (loadingImg1);
			return;
		}
		if (iconName.Equals (loadingImg1)) {
			ShowVideoIcon (loadingImg2);
		}
	}
	#endregion
	 
	#region Common
	public static long ConvertDataTimeLong ()
	{
		// Subtracts the 1970-01-01 instant, converted to local time, from the local current time
		// and truncates the result to whole seconds.
		DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));

		return (long)(DateTime.Now-startTime).TotalSeconds;
	}

	public static long GetFakeServerTime()
	{
		DateTime startTime = new DateTime(1970, 1, 1);
		// A tick is 100 ns, so dividing by 10,000,000 gives whole seconds. Because local time is
		// measured against an unzoned 1970 start, the count includes the local offset from UTC.
		return (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
	}
	#endregion

	#region Daily Bonus

	public bool IsCanShowDailyBonus()
	{
		// No bonus is offered after seven claims (BonusDay above 6). Otherwise one is offered if
		// no claim has been stored, or if the month or day differs from the stored claim. The year
		// is ignored, and the stored string is parsed with the same culture that wrote it.
		int dayCount = PlayerPrefs.GetInt("BonusDay", 0);
		if (dayCount > 6)
			return false;

		System.DateTime dt = DateTime.Now;
		string lastTimeStr = PlayerPrefs.GetString("DateTime", "");
		if (lastTimeStr == "")
		{
			return true;
		}
		else
		{
			DateTime lastTime = System.DateTime.Parse(lastTimeStr);

			if (dt.Month == lastTime.Month && dt.Day == lastTime.Day)
			{
				return false;
			}
			else
				return true;
		}	
	}

	public int GetDailyBonusDay()
	{
		return PlayerPrefs.GetInt("BonusDay", 0);
	}
	public void SetDailyBonusDayAndTime()
	{
		// Call this when a bonus is claimed. It stores the current time for IsCanShowDailyBonus
		// and adds one to the claim count.
		PlayerPrefs.SetString("DateTime", DateTime.Now.ToString());
		int day = PlayerPrefs.GetInt("BonusDay", 0);
		day++;
		PlayerPrefs.SetInt("BonusDay", day);
	}

	#endregion

	//奖励广告
	#region Video ICON
	public bool mainPageTemp = true;

	public bool OnBtnClick (GameObject button)
	{
		string btnName = button.name;
		Debug.Log ("+ _ + Click " + btnName);

		// Button names are compared exactly; these three return false and every other name returns
		// true.
		switch (btnName) {
		case "Button - Social":
			return false;

		case "Button - Syncronize":
			return false;

		case "сhatButton":
			return false;
		}

		return true;
	}

	//电码界面中exit按钮返回的奖励文字提示
	public void ShowVideoRewardDlg (string words, int coin)
	{
		// words becomes part of the format string, so any braces in it are read as format items.
		// For example, "You got " with 30 gives "You got 30".
		Toast (string.Format (words + "{0}", coin));
	}

	#region 奖励IOC
	public void ShowCoinIcon (int x, int y)
	{
		// A y of 20 also offers the weapon icon, at most once per cd, and registers a video
		// callback that chains VideoCallback_Weapon into ActionWeapon.
		if (y == 20) {
			if (IfShowIcon ()) {
				ShowWeaponIcon ();
				AdVedioCallBack.Instance.SetCallback (() => {
					Instance.VideoCallback_Weapon (() => {
						Instance.ActionWeapon ();
					});
				});
			}
		}

		// An AdPrize of 1500, the default, gives "15" and 2000 gives "20"; any other value gives
		// "30".
		int CoinCount = PlayerPrefs.GetInt ("AdPrize", 1500);
		string prizeText = "30";
		if (CoinCount == 1500) {
			prizeText = "15";
		} else if (CoinCount == 2000) {
			prizeText = "20";
		}

		ShowVideoIcon ("coin_icon" + prizeText, "27", x, y, 360, 135, false);
	}
	 
	public void ShowVideoIcon (string imgName)
	{
		// Exact names are checked first, then the substrings "coin_icon" and "_btn"; any other
		// name falls through to the last layout.
		if (imgName.Equals ("helmet_icon")) {
			ShowVideoIcon (imgName, "23", 100, 1, 360, 135, false);
			return;
		}

		if (imgName.Equals ("head_icon")) {
			ShowVideoIcon (imgName, "24", 95, 30, 380, 144, false);
			return;
		}
		if (
			imgName.Equals ("body_icon")
		) {
			ShowVideoIcon (imgName, "24", 95, 30, 382, 146, false);
			return;
		}
		if (imgName.Equals ("legs_icon")) {
			ShowVideoIcon (imgName, "24", 95, 30, 377, 145, false);
			return;
		}
		if (imgName.Contains ("coin_icon")) {
			ShowVideoIcon (imgName, "27", 100, 20, 360, 135, false);
			return;
		}
		if (imgName.Contains ("_btn")) {
			ShowVideoIcon (imgName, "28", 84, 97, 315, 192, false);
			return;
		}
		ShowVideoIcon (imgName, "14", 50, 100, 680, 110, false);
	}

	public void ShowLargeIcon (string imgName)
	{
		// Only bike4 and bike10 icon names are shown; any other name is ignored.
		if (
			imgName.Contains ("bike4_icon")
			|| imgName.Contains ("bike10_icon")
		) {
			ShowLargeIcon (imgName, "25", 50, 50, 763, 475);
		}
	}
	#endregion
	public bool ClickTheSDKImg (string img)
	{
		// This needs a touch that began on the video icon this frame; ClickTheSDKImg then requires
		// an exact name match, while ClickVagueImg accepts a substring.
		if (CheckInVideoIconArea ()) {
			return img == iconName;
		}
		return false;
	}

	public bool ClickVagueImg (string img)
	{
		if (CheckInVideoIconArea ()) {
			return iconName.Contains (img);
		}
		return false;
	}
	#endregion


	#region Child and component
	public void PrintChild (Transform trans)
	{
		string content = "";
		foreach (Transform child in trans) {
			content += child.name + "\n";
		}
		Debug.Log ("+++ GameObject " + trans.name + " children:" + content);
	}

	public void PrintObjectComponents (GameObject go)
	{
		Component[] components = go.GetComponentsInChildren<Component> ();
		string content = "";

		foreach (Component o in components) {
			content += o.GetType () + "\n";
		}

		Debug.Log ("+++ GameObject " + go.name + " Components:" + content);
	}

	public void HideGameObjectByName (GameObject go, string[] name)
	{
		// Only direct children are checked, and each child whose name is in the array is
		// deactivated.
		foreach (Transform child in go.transform) {
			foreach (string s in name) {
				if (s.Equals (child.name)) {
					Debug.Log ("+++ Hide child:" + s);
					child.gameObject.SetActive (false);
				}
			}
		}
	}
 
	public void RandomMulty ()
	{
		// Range with int arguments returns 1 to 10. Values 1 to 6 (60%) set a reward of 1, and
		// values 7 to 10 (40%) set 4.
		if (UnityEngine.Random.Range (1, 11) < 7) {
			gameReward = 1;
		} else {
			gameReward = 4;
		}
	}
	#endregion

	public string SetText (string text, string value, string returnText)
	{
		if (text.Equals (value)) {
			return returnText;
		}
		return text;
	}

	//----------商店广告---------------
	public string lockIcon = "";

	public void LockCurrentIcon ()
	{
		if (iconName == "") {
			Debug.Log ("+++ Warning has no icon !!!");
		}
		// Only coin icons are stored. lockIcon keeps its value until the next coin icon is locked,
		// and ShowLockIcon redisplays it through the name-based layout.
		if (iconName.Contains ("coin_icon")) {
			lockIcon = iconName;
		}
	}

	public bool ShowLockIcon ()
	{
		if (lockIcon == "") {
			Debug.Log ("+++ Waring: Lock no icon !!!");
			return false;
		}
		ShowVideoIcon (lockIcon);
		return true;
	}
	//----------商店广告---------------
	public bool StartEnterGame ()
	{
		// Returns true only on the first call for this instance and false on every call after
		// that.
		bool temp = enterGame;
		if (enterGame) {
			enterGame = false;
		}
		return temp;
	}

	private bool enterGame = true;
}
