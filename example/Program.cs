// The host's and the game's part, since Unity can't run here: the game's scripts take
// Adunion4Unity.Instance and call it.
Adunion4Unity ad = Adunion4Unity.Instance;

ad.ShowBanner ("top");

//a bike unlocked by three videos
ad.ShowBikeIcon ();
for (int i = 0; i < 3; i++) {
	AdVedioCallBack.Instance.SetCallback (() => ad.VideoCallback_Bike (ad.ActionBike));
	ad.ShowVideoAd ("bike");
}

AdPayCallback.Instance.SetCallback ((string product) => ad.Toast ("Bought " + product));
ad.Pay ("item_coin1");

if (ad.IsCanShowDailyBonus ()) {
	ad.SetDailyBonusDayAndTime ();
	ad.ShowVideoRewardDlg ("Daily bonus day ", ad.GetDailyBonusDay ());
}

ad.ExitGame ();
