/*
 * A persistent component that receives video-ad results from the Android layer and runs a one-shot
 * reward callback. It also schedules delayed full-screen ads and icons through coroutines that
 * call Adunion4Unity. Its static fields are shared state: Adunion4Unity sets type to record which
 * reward offer the video icon stands for, and SetPause sets pause and pauseTime, which Update
 * checks every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{

	public enum Video{
		Button = 0,
		Coin = 1,
		Plane = 2,
		End = 3,
		MIG = 4,
		FiveK = 5
	};

	private Action callback;
	private static AdVedioCallBack mInstance = null;
	private float adTime = 0.3f;	//插屏广告播放时间时长
	public static bool pause = false;
	public static float pauseTime = 0;
	public static Video type = Video.Button;
	public static AdVedioCallBack Instance {
		get {
			if (mInstance == null) {
				mInstance = new AdVedioCallBack();
			}
			return mInstance;
		}
	}
	
	void Awake () {
		Debug.Log("+++AdVedioCallBack Awake: ");
		mInstance = this;
		//android回调方法
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Only a first field of "1" fires the callback, and it fires once; the callback is then
	/// cleared, so it must be set again before the next video.
	/// </summary>
	public void handleResult(string result) {
		Debug.Log("+++AdVedioCallBack handleResult: " + result);
		if(!string.IsNullOrEmpty(result)){
			string[] strs = result.Split(',');
			if(strs[0].Equals("1")){
				Debug.Log("+++AdVedioCallBack str : "+ strs[0]);
	
				if(callback != null)
				{
					callback ();
					callback = null;
				}
				
			}
		}
	}

	public void SetCallback(Action action){
		callback = action;
	}

	// 广告延时0.3s
	public void DoDelay(string type){
		// Players with AdFree = 1, which the payment callback stores, get no delayed full-screen
		// ad.
		if (PlayerPrefs.GetInt ("AdFree", 0) == 1)
			return;
		Debug.Log ("+++ DoDelay");
		StartCoroutine (AdDelay (type));
	}
		
	private IEnumerator AdDelay(string type){
		Debug.Log("+++ ad delay 0.3s");
		yield return new WaitForSeconds (adTime);
		Adunion4Unity.Instance.ShowFullScreenAd (type);
	}

	public void IconDelay(string icon){
		Debug.Log ("+++ IconDelay");
		StartCoroutine (IconNumerator (icon));
			
	} 

	private IEnumerator IconNumerator(string icon){
		Debug.Log ("+++ icon delay 4 s");
		yield return new WaitForSeconds (4);
		Adunion4Unity.Instance.ShowVideoIcon (icon);
	}

	public bool CheckVideo(Video vType){
		if (Adunion4Unity.Instance.CheckInVideoIconArea () && type ==vType) {
			return true;
		}
		return false;
	}

	void Update () {
		// realtimeSinceStartup ignores Time.timeScale, so the 5-second wait still counts while the
		// game is slowed. Clearing pause makes the ad show once per SetPause.
		if (pause && ( Time.realtimeSinceStartup - pauseTime) >= 5) {
			Adunion4Unity.Instance.ShowFullScreenAd ("11");
			pause = false;
		}
	}

}
