/*
 * Receives purchase results from the Android layer as a comma-separated string. On success it
 * marks the game ad-free and passes the purchased id to a one-shot callback registered beforehand
 * through SetCallback.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
	public static string _pay = "";
		
	private Action<int> callback;
	private static AdPayCallback mInstance = null;

	public static int _id;
	public static AdPayCallback Instance {
		get {
			if (mInstance == null) {
				mInstance = new AdPayCallback ();
			}
			return mInstance;
		}
	}
	
	void Awake () {
		Debug.Log("+++AdPayCallback Awake: ");
		mInstance = this;
		//android回调方法
		DontDestroyOnLoad(this.gameObject);

	}

	/// <summary>
	/// Expects "status,id": for example "1,7" stores AdFree = 1 and invokes the callback with 7,
	/// then clears it so a repeated result does nothing. AdFree is only stored while a callback is
	/// waiting, and any status other than "1" is ignored.
	/// </summary>
	public void handleResult(string result) {
		Debug.Log("+++AdPayCallback handleResult: " + result);
		if(!string.IsNullOrEmpty(result)){
			string[] strs = result.Split(',');
			if(strs[0].Equals("1")){ //支付成功
				Debug.Log("+++AdPayCallback payId : "+ strs[1]);
				if(callback != null)
				{
					Debug.Log("+++ callback is not null");
					PlayerPrefs.SetInt("AdFree", 1);
					callback (int.Parse(strs [1]));
					callback = null;
				}
			}
		}

	}

	public void SetCallback(Action<int> action){
		callback = action;
	}

	void Update () {

	}
}
