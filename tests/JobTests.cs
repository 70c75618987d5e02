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
	readonly Adunion4Unity ads = Adunion4Unity.Instance;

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

	[Fact]
	public void StartUpBindsTheBridgesAndRegistersTheCallbacks () {
		Assert.Same (UnityPlayer.currentActivity, UnityCallOnline.activity);
		Assert.Same (UnityPlayer.currentActivity, PayCallOnline.activity);
		Assert.Equal ("AdVedioCallBack", UnityCallOnline.handle);
		Assert.Equal ("PayCallback", PayCallOnline.handle);
		Assert.Same (GameObject.Find ("AdVedioCallBack"), AdVedioCallBack.Instance.gameObject);
		Assert.Same (GameObject.Find ("PayCallback"), AdPayCallback.Instance.gameObject);
	}
}
