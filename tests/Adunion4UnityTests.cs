/*
 * Drives the shared Adunion4Unity instance and checks its effects in three places: the static
 * fields that UnityApiAbuse and UnityPayAbuse record, PlayerPrefs, and the PlayerData and
 * PopUpController singletons. xUnit builds a new class instance for each test, so the constructor
 * clears the state these shared objects carry over from earlier tests. The tests rely on results
 * arriving synchronously. UnityApiAbuse.showVideo and UnityPayAbuse.doCharge send their answer
 * through UnityPlayer.UnitySendMessage before returning, so a callback set beforehand is expected
 * to have run by the time ShowVideoAd or Pay returns.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using com.sdkUnity;
using com.unity3d.player;
using pay.unity;

//the singletons, PlayerPrefs and the stand-ins' fields are shared: one test at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Adunion4UnityTests
{
	private readonly Adunion4Unity ad = Adunion4Unity.Instance;

	public Adunion4UnityTests ()
	{
		// Clears the ad-free key, bonus day, dates and unlock marks, so each test starts with none
		// of them set.
		PlayerPrefs.DeleteAll ();
		// Makes UnityPayAbuse answer with code 0, unpaid, until a test sets paid.
		UnityPayAbuse.paid = false;
		// With no touch and no icons at the start, the click and icon checks depend only on what
		// the test itself shows.
		Input.touches = new Touch[0];
		ad.HiddenVideoIcon ();
		ad.HiddenLargeIcon ();
	}

	/// <summary>
	/// The action must be set before the video plays, because the "1" result arrives inside
	/// ShowVideoAd and finds whatever callback is pending then.
	/// </summary>
	private static void WatchVideo (Action callback)
	{
		AdVedioCallBack.Instance.SetCallback (callback);
		Adunion4Unity.Instance.ShowVideoAd ("reward");
	}

	[Fact]
	public void StartsBothSdksWithTheCallbackObjects ()
	{
		// Both SDKs are expected to hold UnityPlayer.currentActivity and the names of the
		// GameObjects that their answers are sent to.
		Assert.Same (UnityPlayer.currentActivity, UnityApiAbuse.activity);
		Assert.Same (UnityPlayer.currentActivity, UnityPayAbuse.activity);
		Assert.Equal ("AdVedioCallBack", UnityApiAbuse.handleName);
		Assert.Equal ("PayCallback", UnityPayAbuse.handleName);
		// Assert.Single also proves that each such GameObject carries exactly one callback
		// component, the same object its Instance returns.
		Assert.Same (AdVedioCallBack.Instance, Assert.Single (GameObject.Find ("AdVedioCallBack").GetComponentsInChildren<AdVedioCallBack> ()));
		Assert.Same (AdPayCallback.Instance, Assert.Single (GameObject.Find ("PayCallback").GetComponentsInChildren<AdPayCallback> ()));
	}

	[Fact]
	public void BannerShowsAndClosesButNotOnceAdFree ()
	{
		ad.ShowBanner ("top");
		Assert.Equal ("top", UnityApiAbuse.banner);
		ad.CloseBanner ();
		Assert.Null (UnityApiAbuse.banner);

		// Any stored 1 under VIDEO_STR turns ads off, so the banner stays null, as it was left by
		// the close above.
		PlayerPrefs.SetInt (Adunion4Unity.VIDEO_STR, 1);
		ad.ShowBanner ("bottom");
		Assert.Null (UnityApiAbuse.banner);
	}

	[Fact]
	public void FullScreenAdShowsButNotOnceAdFree ()
	{
		ad.ShowFullScreenAd ("menu");
		Assert.Equal ("menu", UnityApiAbuse.fullAd);

		// Reset by hand so that a null after the next call proves nothing was shown, not merely
		// that nothing changed.
		UnityApiAbuse.fullAd = null;
		PlayerPrefs.SetInt (Adunion4Unity.VIDEO_STR, 1);
		ad.ShowFullScreenAd ("menu");
		Assert.Null (UnityApiAbuse.fullAd);
	}

	[Fact]
	public void VideoCallbackRunsOnceWhenWatchedToTheEnd ()
	{
		int runs = 0;
		WatchVideo (() => runs++);
		// No callback is pending after the first video, so this second video must not run the
		// counter again, and runs stays 1.
		ad.ShowVideoAd ("again");
		Assert.Equal (1, runs);

		AdVedioCallBack.Instance.SetCallback (() => runs++);
		// A result other than "1" leaves the callback pending and unrun.
		AdVedioCallBack.Instance.handleResult ("0");
		Assert.Equal (1, runs);
	}

	[Fact]
	public void PaidResultCallsBackAndSetsAdFree ()
	{
		string product = null;
		int payId = -1;
		AdPayCallback.Instance.SetCallback ((string p) => product = p);
		ad.Pay ("ragerover_special");
		// Empty and malformed results must neither call back nor set the ad-free flag.
		AdPayCallback.Instance.handleResult ("");
		AdPayCallback.Instance.handleResult ("unknown");
		Assert.Null (product);
		Assert.Equal (0, PlayerPrefs.GetInt (Adunion4Unity.VIDEO_STR, 0));

		// From here on UnityPayAbuse answers "1,<payId>,<payStr>". An unknown product still gets
		// no callback, while a known one returns its name and stores 1 under VIDEO_STR.
		UnityPayAbuse.paid = true;
		ad.Pay ("no_such_product");
		Assert.Null (product);
		ad.Pay ("ragerover_special");
		Assert.Equal ("ragerover_special", product);
		Assert.Equal (1, PlayerPrefs.GetInt (Adunion4Unity.VIDEO_STR, 0));

		// The int form of the callback receives the numeric id given to Pay(int): 3 in, 3 out.
		AdPayCallback.Instance.SetCallback ((int id) => payId = id);
		ad.Pay (3);
		Assert.Equal (3, payId);
	}

	[Fact]
	public void ExitGameAsksTheQuestion ()
	{
		// The exit question lands in the dialog field that UnityApiAbuse shares between its exit
		// and alert dialogs.
		ad.ExitGame ();
		Assert.Equal ("Are you sure to exit game?", UnityApiAbuse.dialog);
	}

	[Fact]
	public void LoginSharesOnANewDayOnly ()
	{
		int shares = UnityApiAbuse.shares;
		// Storing today's day of the month under "last_time" makes this day count as already seen,
		// so no share is expected.
		PlayerPrefs.SetInt ("last_time", DateTime.Now.Day);
		ad.SetTime ();
		ad.LoginFB ();
		Assert.Equal (shares, UnityApiAbuse.shares);

		// With the key gone the day counts as new, and exactly one share is expected. SetTime runs
		// before each LoginFB.
		PlayerPrefs.DeleteAll ();
		ad.SetTime ();
		ad.LoginFB ();
		Assert.Equal (shares + 1, UnityApiAbuse.shares);
	}

	[Fact]
	public void MessagesShowTheTextWithTheCoins ()
	{
		// Toast and the reward dialog both write the single dialog field; the coins are appended
		// as they are, giving "You got 300".
		ad.Toast ("hello");
		Assert.Equal ("hello", UnityApiAbuse.dialog);
		ad.ShowVideoRewardDlg ("You got ", 300);
		Assert.Equal ("You got 300", UnityApiAbuse.dialog);
	}

	/// <summary>
	/// Each row gives the x, y, w and h that UnityApiAbuse records for that icon name; the coin
	/// icon differs from the helmet only in y.
	/// </summary>
	[Theory]
	[InlineData ("helmet_icon", 100, 1, 360, 135)]
	[InlineData ("coin_icon20", 100, 20, 360, 135)]
	[InlineData ("bike4_btn3", 84, 97, 315, 192)]
	[InlineData ("other_icon", 50, 100, 680, 110)]
	public void VideoIconShowsWhereItsNamePicks (string name, int x, int y, int w, int h)
	{
		ad.ShowVideoIcon (name);
		Assert.Equal (name, UnityApiAbuse.videoIcon);
		Assert.Equal (new[] { x, y, w, h }, UnityApiAbuse.videoIconRect);
	}

	[Fact]
	public void BeganTouchInsideTheVideoIconIsAClick ()
	{
		ad.ShowVideoIcon ("helmet_icon");
		// The icon is shown, but with no touch there is no click.
		Assert.False (ad.ClickTheSDKImg ("helmet_icon"));

		// The point (101, 2) lies inside the helmet rectangle, whose x runs 100 to 460 (100+360)
		// and whose y runs 1 to 136 (1+135), as checkVideoIconClick tests.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2 (101, 2) } };
		Assert.True (ad.ClickTheSDKImg ("helmet_icon"));
		// Part of the icon name is enough for ClickVagueImg.
		Assert.True (ad.ClickVagueImg ("helmet"));
		Assert.False (ad.CheckPushedIconName ());
		// A Moved touch at the same point is expected not to count; only Began does.
		Input.touches [0].phase = TouchPhase.Moved;
		Assert.False (ad.CheckInVideoIconArea ());
		// An x of 99 falls one pixel left of the rectangle's edge at 100.
		Input.touches [0] = new Touch { phase = TouchPhase.Began, position = new Vector2 (99, 2) };
		Assert.False (ad.ClickTheSDKImg ("helmet_icon"));

		Input.touches [0].position = new Vector2 (101, 2);
		// After PartHideViideoIcon, the area check fails even for the inside point.
		ad.PartHideViideoIcon ();
		Assert.False (ad.CheckInVideoIconArea ());
		ad.ShowVideoIcon ("helmet_icon");
		// Hiding clears both the recorded icon and Adunion4Unity.iconName, which becomes empty
		// rather than null.
		ad.HiddenVideoIcon ();
		Assert.Null (UnityApiAbuse.videoIcon);
		Assert.Equal ("", Adunion4Unity.iconName);
	}

	[Fact]
	public void LargeIconOnlyForTheBikeIcons ()
	{
		ad.ShowLargeIcon ("bike10_icon5");
		Assert.Equal ("bike10_icon5", UnityApiAbuse.largeIcon);
		ad.HiddenLargeIcon ();
		Assert.Null (UnityApiAbuse.largeIcon);
		// A non-bike name must not reach showLargeIcon, so the field stays null after the hide
		// above.
		ad.ShowLargeIcon ("helmet_icon");
		Assert.Null (UnityApiAbuse.largeIcon);
	}

	/// <summary>
	/// An unlock must set the bike's PlayerPrefs flag, make it the current bike and open the
	/// Collection popup.
	/// </summary>
	private void AssertUnlocked (string bike)
	{
		Assert.Equal (1, PlayerPrefs.GetInt ("unlocked_" + bike, 0));
		Assert.Equal (bike, Singletone<PlayerData>.Instance.CurrentBikeId);
		Assert.Equal (PopUp.Collection, Singletone<PopUpController>.Instance.currentPopUp);
	}

	[Fact]
	public void BikeUnlocksAfterItsVideos ()
	{
		// The first bike needs three videos, and the icon's last digit counts the videos left: 3,
		// then 2, then 1.
		ad.ShowBikeIcon ();
		Assert.Equal ("bike4_btn3", UnityApiAbuse.videoIcon);
		for (int left = 2; left > 0; left--) {
			WatchVideo (() => ad.VideoCallback_Bike (ad.ActionBike));
			Assert.Equal ("The bike TENDER LOVE left:" + left + " to unlock!", UnityApiAbuse.dialog);
			Assert.Equal ("bike4_btn" + left, UnityApiAbuse.videoIcon);
		}
		// Cleared so that the final check proves the popup came from this unlock.
		Singletone<PopUpController>.Instance.currentPopUp = null;
		WatchVideo (() => ad.VideoCallback_Bike (ad.ActionBike));
		AssertUnlocked ("tenderlove");
		Assert.Equal (0, PlayerPrefs.GetInt ("unlocked_ragerover", 0));

		// With tenderlove unlocked, the next name in BikesConfig's list, ragerover, needs five
		// videos, as bike10_btn5 shows.
		ad.ShowBikeIcon ();
		Assert.Equal ("bike10_btn5", UnityApiAbuse.videoIcon);
		for (int video = 0; video < 5; video++)
			WatchVideo (() => ad.VideoCallback_Bike (ad.ActionBike));
		AssertUnlocked ("ragerover");
		// The video icon is hidden once the bike is unlocked.
		Assert.Null (UnityApiAbuse.videoIcon);
	}

	[Fact]
	public void WeaponRewardUnlocksThroughTheLargeIcons ()
	{
		// The same counts, 3 videos and then 5, run here through large icons named bike4_icon3 and
		// bike10_icon5.
		ad.ShowWeaponIcon ();
		Assert.Equal ("bike4_icon3", UnityApiAbuse.largeIcon);
		for (int video = 0; video < 3; video++)
			WatchVideo (() => ad.VideoCallback_Weapon (ad.ActionWeapon));
		AssertUnlocked ("tenderlove");
		Assert.Null (UnityApiAbuse.largeIcon);

		ad.ShowWeaponIcon ();
		Assert.Equal ("bike10_icon5", UnityApiAbuse.largeIcon);
		for (int video = 0; video < 5; video++)
			WatchVideo (() => ad.VideoCallback_Weapon (ad.ActionWeapon));
		AssertUnlocked ("ragerover");
	}

	[Fact]
	public void CoinIconSetsTheWeaponRewardOncePerCooldown ()
	{
		// Puts the last icon time more than cd seconds ago, so the cooldown has already passed.
		Adunion4Unity.lastIcon = Time.realtimeSinceStartup - Adunion4Unity.cd - 1;
		ad.ShowCoinIcon (100, 20);
		Assert.Equal ("coin_icon15", UnityApiAbuse.videoIcon);
		Assert.Equal ("bike4_icon3", UnityApiAbuse.largeIcon);
		ad.ShowVideoAd ("coin");
		// Reading with a default of 3 would return 3 if nothing were stored, so 2 shows that the
		// coin video stored prize1.
		Assert.Equal (2, PlayerPrefs.GetInt ("prize1", 3));

		ad.HiddenLargeIcon ();
		// A second icon within the cooldown brings no large icon, and its video leaves prize1 at
		// 2.
		ad.ShowCoinIcon (100, 20);
		Assert.Null (UnityApiAbuse.largeIcon);
		ad.ShowVideoAd ("coin");
		Assert.Equal (2, PlayerPrefs.GetInt ("prize1", 3));

		// AdPrize picks the coin icon's number: 2000 gives coin_icon20 and 3000 gives coin_icon30,
		// while no stored value gave coin_icon15 above.
		PlayerPrefs.SetInt ("AdPrize", 2000);
		ad.ShowCoinIcon (100, 1);
		Assert.Equal ("coin_icon20", UnityApiAbuse.videoIcon);
		PlayerPrefs.SetInt ("AdPrize", 3000);
		ad.ShowCoinIcon (100, 1);
		Assert.Equal ("coin_icon30", UnityApiAbuse.videoIcon);
	}

	[Fact]
	public void LoadingFlagsFlipAndImagesFollow ()
	{
		ad.StartShowLoading ();
		Assert.True (ad.startShow && !ad.stopShow);
		ad.StopShowLoading ();
		Assert.True (!ad.startShow && ad.stopShow);

		// Each call moves on to the next loading image, loading1_icon and then loading2_icon.
		ad.ShowLoadingImg ();
		Assert.Equal ("loading1_icon", UnityApiAbuse.videoIcon);
		ad.ShowLoadingImg ();
		Assert.Equal ("loading2_icon", UnityApiAbuse.videoIcon);
	}

	[Fact]
	public void DailyBonusOnceADayUpToDaySix ()
	{
		Assert.True (ad.IsCanShowDailyBonus ());
		ad.SetDailyBonusDayAndTime ();
		Assert.Equal (1, ad.GetDailyBonusDay ());
		Assert.False (ad.IsCanShowDailyBonus ());

		// A saved time one day back makes the bonus due again.
		PlayerPrefs.SetString ("DateTime", DateTime.Now.AddDays (-1).ToString ());
		Assert.True (ad.IsCanShowDailyBonus ());
		// Day 7 is past the last bonus day, six, so no bonus is shown even when one is due.
		PlayerPrefs.SetInt ("BonusDay", 7);
		Assert.False (ad.IsCanShowDailyBonus ());
	}

	[Fact]
	public void TimestampsCountSecondsSince1970 ()
	{
		long utc = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		// The local offset from UTC in seconds, for example 3600 at UTC+1. GetFakeServerTime is
		// expected to equal UTC seconds plus this offset.
		long offset = (long) TimeZoneInfo.Local.GetUtcOffset (DateTime.Now).TotalSeconds;
		// The window of one second either way absorbs a second boundary passing between the two
		// reads.
		Assert.InRange (Adunion4Unity.ConvertDataTimeLong () - utc, -1, 1);
		Assert.InRange (Adunion4Unity.GetFakeServerTime () - utc - offset, -1, 1);
	}

	[Fact]
	public void SocialSyncAndChatButtonsAreFiltered ()
	{
		foreach (string name in new[] { "Button - Social", "Button - Syncronize", "\u0441hatButton" })
			Assert.False (ad.OnBtnClick (new GameObject { name = name }));
		Assert.True (ad.OnBtnClick (new GameObject { name = "Button - Play" }));
	}

	[Fact]
	public void SceneHelpersPrintEveryChildAndHideTheNamed ()
	{
		GameObject root = new GameObject { name = "root" };
		GameObject a = new GameObject { name = "a" };
		GameObject b = new GameObject { name = "b" };
		a.transform.parent = root.transform;
		b.transform.parent = root.transform;
		// Besides its Transform, b carries a PopUpController.
		b.AddComponent<PopUpController> ();

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			ad.PrintChild (root.transform);
			ad.PrintObjectComponents (root);
		} finally {
			Console.SetOut (console);
		}
		Assert.Contains ("root children:a\nb\n", output.ToString ());
		// One Transform is expected for each of root, a and b, then b's PopUpController, the order
		// in which GetComponentsInChildren walks the tree.
		Assert.Contains ("root Components:UnityEngine.Transform\nUnityEngine.Transform\nUnityEngine.Transform\nPopUpController\n", output.ToString ());

		// Only the named child is deactivated, so a stays active.
		ad.HideGameObjectByName (root, new[] { "b" });
		Assert.True (a.activeSelf);
		Assert.False (b.activeSelf);
	}

	[Fact]
	public void RewardMultiplierIsOneOrFour ()
	{
		bool one = false, four = false;
		// Across 200 draws each of 1 and 4 must turn up at least once, and no other value may
		// appear.
		for (int i = 0; i < 200; i++) {
			ad.RandomMulty ();
			Assert.Contains (Adunion4Unity.gameReward, new[] { 1, 4 });
			one |= Adunion4Unity.gameReward == 1;
			four |= Adunion4Unity.gameReward == 4;
		}
		Assert.True (one && four);
	}

	[Fact]
	public void SetTextSwapsOnlyTheEqualText ()
	{
		// SetText returns the third argument when the first two are equal and the first otherwise:
		// ("0", "0") gives "Free" and ("5", "0") gives "5".
		Assert.Equal ("Free", ad.SetText ("0", "0", "Free"));
		Assert.Equal ("5", ad.SetText ("5", "0", "Free"));
	}

	[Fact]
	public void LockedCoinIconShowsAgain ()
	{
		// No icon has been locked yet, so there is nothing to show again.
		Assert.False (ad.ShowLockIcon ());
		ad.ShowCoinIcon (100, 1);
		ad.LockCurrentIcon ();
		ad.HiddenVideoIcon ();
		Assert.True (ad.ShowLockIcon ());
		// The locked coin icon comes back under its earlier name, coin_icon15, even after being
		// hidden.
		Assert.Equal ("coin_icon15", UnityApiAbuse.videoIcon);
	}

	[Fact]
	public void FirstEntryOnlyOnce ()
	{
		// The first call reports a first entry and the second does not.
		Assert.True (ad.StartEnterGame ());
		Assert.False (ad.StartEnterGame ());
	}
}
