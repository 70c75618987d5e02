using System;
using System.IO;
using com.sdkcallsep;
using com.unity3d.player;
using paycom.paysepnew;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests share one class and run one at a time.
public class JobTests
{
	readonly StringWriter output = new StringWriter ();
	/// <summary>
	/// The scripts keep their state in statics behind this one instance, so every test sees what
	/// earlier tests left unless the constructor resets it.
	/// </summary>
	readonly Adunion4Unity ads = Adunion4Unity.Instance;

	/// <summary>
	/// The order matters. Pause is cleared first, then a 100-second frame drains queued answers and
	/// wakes coroutines waiting up to that long, so nothing from an earlier test fires later. Only
	/// then are prefs, the paid flag, time scale, video type and icon reset. Console is redirected
	/// last, so logs from the reset itself are not counted.
	/// </summary>
	public JobTests () {
		AdVedioCallBack.pause = false;
		Engine.Frame (100);
		PlayerPrefs.DeleteAll ();
		PayCallOnline.paid = false;
		Time.timeScale = 1;
		AdVedioCallBack.type = AdVedioCallBack.Video.Button;
		ads.HiddenVideoIcon ();
		Console.SetOut (output);
	}

	/// <summary>
	/// Splitting on the text gives one more piece than there are matches: a log holding the text
	/// twice splits into 3 pieces, giving 2.
	/// </summary>
	int Count (string text) {
		return output.ToString ().Split (text).Length - 1;
	}

	[Fact]
	public void StartUpBindsTheBridgesAndRegistersTheCallbacks () {
		Assert.Same (UnityPlayer.currentActivity, UnityCallOnline.activity);
		Assert.Same (UnityPlayer.currentActivity, PayCallOnline.activity);
		Assert.Equal ("AdVedioCallBack", UnityCallOnline.handle);
		Assert.Equal ("PayCallback", PayCallOnline.handle);
		Assert.Same (GameObject.Find ("AdVedioCallBack"), AdVedioCallBack.Instance.gameObject);
		Assert.Same (GameObject.Find ("PayCallback"), AdPayCallback.Instance.gameObject);
	}

	[Fact]
	public void InterstitialShowsAfterADelayOfGameTime () {
		// At scale 0.5 the two frames move Time.time to 0.25 and then 0.35 s, so the interstitial
		// is expected after more than 0.25 and at most 0.35 game seconds.
		Time.timeScale = 0.5f;
		AdVedioCallBack.Instance.DoDelay ("7");
		Engine.Frame (0.5f);
		Assert.Equal (0, Count ("interstitial 7"));
		Engine.Frame (0.2f);
		Assert.Equal (1, Count ("interstitial 7"));
	}

	[Fact]
	public void AdFreeShowsNoDelayedInterstitial () {
		PlayerPrefs.SetInt ("AdFree", 1);
		AdVedioCallBack.Instance.DoDelay ("7");
		Engine.Frame (1);
		Assert.Equal (0, Count ("interstitial"));
	}

	[Fact]
	public void PauseShowsOneInterstitialAfterFiveRealSeconds () {
		// Real time reaches 4.9 and then 5.1 s while game time reaches only 1.96 and 2.04 at scale
		// 0.4. The extra 10-second frame checks that no second interstitial follows.
		Time.timeScale = 0.4f;
		ads.SetPause ();
		Engine.Frame (4.9f);
		Assert.Equal (0, Count ("interstitial 11"));
		Engine.Frame (0.2f);
		Engine.Frame (10);
		Assert.Equal (1, Count ("interstitial 11"));
	}

	[Fact]
	public void AdButtonsAndQuitButton () {
		GameObject[] buttons = { new GameObject { name = "ad_00" }, new GameObject { name = "ad_01" }, new GameObject { name = "ad_03" } };
		foreach (GameObject button in buttons)
			Assert.False (ads.OnBtnClick (button));
		Assert.True (ads.OnBtnClick (new GameObject { name = "play" }));
		ads.ShowVideoIcon ();
		Assert.True (ads.OnBtnClick (new GameObject { name = "quit_button" }));
		// The quit button is expected to hide a video icon that is showing as well.
		Assert.Null (UnityCallOnline.icon);
		Engine.Frame (0.5f);
		Assert.Equal (1, Count ("interstitial 10"));
		ads.HideGameAd ();
		Assert.All (buttons, b => Assert.False (b.activeSelf));
	}

	[Fact]
	public void WatchedVideoRunsTheRewardOnce () {
		int rewards = 0;
		AdVedioCallBack.Instance.SetCallback (() => rewards++);
		ads.ShowVideoAd ("1");
		Assert.Equal (0, rewards);
		// The stub answers "1,1" through the queued UnitySendMessage, so the reward runs only in
		// this frame. The direct second answer then shows the callback does not run again.
		Engine.Frame (0.02f);
		Assert.Equal (1, rewards);
		AdVedioCallBack.Instance.handleResult ("1,1");
		Assert.Equal (1, rewards);
	}

	[Fact]
	public void PaidPurchaseSetsAdFreeAndCallsBackOnce () {
		int paid = 0;
		// Internal flag, reachable through InternalsVisibleTo, that makes the billing stub answer
		// "1,<id>" instead of "0,<id>".
		PayCallOnline.paid = true;
		AdPayCallback.Instance.SetCallback (id => paid += id);
		ads.Pay (3);
		Engine.Frame (0.02f);
		Assert.Equal (3, paid);
		Assert.Equal (1, PlayerPrefs.GetInt ("AdFree"));
		AdPayCallback.Instance.handleResult ("1,3");
		Assert.Equal (3, paid);
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothing () {
		bool paid = false;
		AdPayCallback.Instance.SetCallback (id => paid = true);
		ads.Pay (4, "Remove ads");
		Engine.Frame (0.02f);
		Assert.False (paid);
		Assert.Equal (0, PlayerPrefs.GetInt ("AdFree"));
	}

	[Fact]
	public void EmptyOrFailedAnswersRunNoCallback () {
		bool ran = false;
		AdVedioCallBack.Instance.SetCallback (() => ran = true);
		AdPayCallback.Instance.SetCallback (id => ran = true);
		// An empty answer and one starting with 0 must both be ignored by both handlers.
		foreach (string answer in new[] { "", "0,2" }) {
			AdVedioCallBack.Instance.handleResult (answer);
			AdPayCallback.Instance.handleResult (answer);
		}
		Assert.False (ran);
		Assert.Equal (0, PlayerPrefs.GetInt ("AdFree"));
	}

	[Fact]
	public void ExitGameAsksForTheExitDialog () {
		ads.ExitGame ();
		Assert.Equal (1, Count ("exit dialog: Are you sure to exit game?"));
	}

	// The only test that calls SetTime: once it finds a new day, sharing stays allowed.
	[Fact]
	public void FacebookShareOnlyOnANewDay () {
		// Storing today's day of the month makes SetTime see a share already made today, and after
		// DeleteAll it finds no stored day.
		PlayerPrefs.SetInt ("last_time", DateTime.Now.Day);
		ads.SetTime ();
		ads.LoginFB ();
		Assert.Equal (1, Count ("Had share today"));
		PlayerPrefs.DeleteAll ();
		ads.SetTime ();
		ads.LoginFB ();
		Assert.Equal (DateTime.Now.Day, PlayerPrefs.GetInt ("last_time"));
		Assert.Equal (1, Count ("Facebook share"));
	}

	[Fact]
	public void ToastsShowTheirText () {
		ads.Toast ("Hello");
		ads.ShowVideoRewardDlg (50);
		Assert.Equal (1, Count ("toast: Hello"));
		Assert.Equal (1, Count ("toast: Congratulations! Get a reward, Coin: 50"));
	}

	[Fact]
	public void VideoIconFormsAndDelay () {
		ads.ShowVideoIcon ("a_icon", "14", 10, 10, 20, 20, false);
		Assert.Equal ("a_icon", UnityCallOnline.icon);
		ads.ShowVideoIcon ();
		Assert.Equal ("doublereward_icon", UnityCallOnline.icon);
		ads.ShowVideoIcon ("5_icon");
		Assert.Equal ("5_icon", UnityCallOnline.icon);
		Assert.Equal (0.4f, Time.timeScale);
		Assert.Equal (1, Count ("interstitial 12"));
		ads.HiddenVideoIcon ();
		Assert.Null (UnityCallOnline.icon);
		AdVedioCallBack.Instance.IconDelay ("Coin_icon");
		// The icon is expected after more than 9 and at most 11 seconds.
		Engine.Frame (9);
		Assert.Null (UnityCallOnline.icon);
		Engine.Frame (2);
		Assert.Equal ("Coin_icon", UnityCallOnline.icon);
	}

	[Fact]
	public void TouchOnOrOffTheIcon () {
		AdVedioCallBack.type = AdVedioCallBack.Video.Plane;
		ads.ShowVideoIcon ("31_icon");
		// By the stub's hit test against the centre and size passed to showVideoIcon, (104, 65)
		// lands on this icon and (300, 65) does not.
		Engine.Touch (300, 65);
		Assert.False (ads.CheckInVideoIconArea ());
		Assert.Equal ("31_icon", UnityCallOnline.icon);
		AdVedioCallBack.type = AdVedioCallBack.Video.Coin;
		Engine.Touch (104, 65);
		Assert.True (AdVedioCallBack.Instance.CheckVideo (AdVedioCallBack.Video.Coin));
		Engine.Touch (300, 65);
		Assert.False (ads.CheckInVideoIconArea ());
		Assert.Null (UnityCallOnline.icon);
		ads.ShowVideoIcon ("2_icon");
		AdVedioCallBack.type = AdVedioCallBack.Video.End;
		// The touch at (300, 65) is still pending, since no frame has cleared it. With type End
		// this miss hides the icon and restores scale 1.
		Assert.False (ads.CheckInVideoIconArea ());
		Assert.Null (UnityCallOnline.icon);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void NoIconOrNoTouchIsNoClick () {
		AdVedioCallBack.type = AdVedioCallBack.Video.End;
		Time.timeScale = 0.4f;
		Engine.Touch (300, 300);
		Assert.False (ads.CheckInVideoIconArea ());
		// The frame clears the touch, so the check after the next icon sees no touch at all. The
		// icon stays and the time scale is left at 0.4.
		Engine.Frame (0.02f);
		ads.ShowVideoIcon ("a_icon", "14", 10, 10, 20, 20, false);
		Assert.False (ads.CheckInVideoIconArea ());
		Assert.Equal ("a_icon", UnityCallOnline.icon);
		Assert.Equal (0.4f, Time.timeScale);
	}

	[Fact]
	public void PlaneIconCountsDownToTheUnlock () {
		ads.ShowPlaneIcon (4);
		Assert.Equal ("510_icon", UnityCallOnline.icon);
		ads.ShowPlaneIcon (1);
		Assert.Equal ("22_icon", UnityCallOnline.icon);
		ads.PlaneCallback (1);
		ads.ShowPlaneIcon (1);
		Assert.Equal ("21_icon", UnityCallOnline.icon);
		ads.PlaneCallback (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("plane_id"));
		Assert.Equal (1, Count ("toast: Congratulation ! Unlock the plane now !"));
	}

	[Fact]
	public void PlaneIconOutsideOneToFourOrWithNoneLeftShowsNothing () {
		// Zero for plane2 leaves id 2 with none left, while 0 and 5 fall outside 1 to 4, so none
		// of the three may show an icon.
		PlayerPrefs.SetInt ("plane2", 0);
		foreach (int id in new[] { 0, 5, 2 })
			ads.ShowPlaneIcon (id);
		Assert.Null (UnityCallOnline.icon);
	}

	[Fact]
	public void EndRewardMultipliesTheScore () {
		Adunion4Unity.score = 10;
		ads.ShowEndIcon ();
		// Splits the 4-second delay: there is no icon at 3.9 s, and the icon is up by 4.1 s.
		Engine.Frame (3.9f);
		Assert.Null (UnityCallOnline.icon);
		Engine.Frame (0.2f);
		int reward = Adunion4Unity.gameReward;
		Assert.Contains (reward, new[] { 2, 5 });
		Assert.Equal (reward + "_icon", UnityCallOnline.icon);
		Assert.Equal (0.4f, Time.timeScale);
		ads.EndCallback ();
		// With score 10 and a reward of 2 or 5, the money is 20 or 50.
		Assert.Equal (10 * reward, PlayerPrefs.GetInt ("money"));
		Assert.Equal (1, Count ("toast: Congratulation ! Get " + 10 * reward + " reward !"));
		Assert.Equal (1, Time.timeScale);
		Assert.Null (UnityCallOnline.icon);
	}

	// The only test that calls ShowFirstIcon, whose offers take turns while no plane is unlocked.
	[Fact]
	public void FirstRunOffers () {
		ads.ShowFirstIcon ();
		Assert.Null (UnityCallOnline.icon);
		ads.ShowFirstIcon ();
		Assert.Equal ("MIG_icon", UnityCallOnline.icon);
		ads.FirstNoHide ();
		Assert.Equal ("MIG_icon", UnityCallOnline.icon);
		ads.MIGCallback ();
		Assert.Equal (1, PlayerPrefs.GetInt ("plane_id"));
		ads.ShowFirstIcon ();
		Assert.Equal ("5000_icon", UnityCallOnline.icon);
		ads.FKCallback ();
		Assert.Equal (5000, PlayerPrefs.GetInt ("money"));
		ads.ShowFirstIcon ();
		Assert.Equal ("5000_icon", UnityCallOnline.icon);
		AdVedioCallBack.type = AdVedioCallBack.Video.Coin;
		ads.ShowVideoIcon ();
		ads.FirstNoHide ();
		Assert.Null (UnityCallOnline.icon);
	}

	[Fact]
	public void UiHelpers () {
		GameObject parent = new GameObject ();
		foreach (string name in new[] { "title", "button" })
			new GameObject { name = name }.transform.SetParent (parent.transform);
		ads.PrintChild (parent.transform);
		// The two child names are expected on consecutive lines, in the order they were parented.
		Assert.Equal (1, Count ("+++ Child:title\n+++ Child:button"));
		Assert.True (Adunion4Unity.SetWord1 ("One Time Offer"));
		Assert.False (Adunion4Unity.SetWord1 ("Play"));
		ads.CloseBanner ();
		Assert.Equal (1, Count ("+++ CloseBanner:"));
	}
}
