/*
 * A lazily created singleton that bridges the game to Android ad and payment Java classes through
 * JNI and holds the reward logic tied to those ads. The first access to Instance runs Init, which
 * binds the Java classes and the current activity and initializes both SDKs. Init also creates two
 * callback GameObjects and passes their names to Java, so results come back to those components.
 * The icon-showing methods set AdVedioCallBack.type, CheckInVideoIconArea reads it on touches, and
 * the matching callback methods apply rewards to PlayerPrefs keys such as money and plane_id.
 */
using System;
using UnityEngine;

/// <summary>
/// Adunion4 unity scripts .
/// </summary>
public class Adunion4Unity
{
	// android绑定类名
	private readonly string AndroidAdClassName = "com.sdkcallsep.UnityCallOnline";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	private readonly string AndroidPayClassName = "paycom.paysepnew.PayCallOnline";
	
	private static Adunion4Unity mInstance = null;
	private AndroidJavaClass mAndroidAdClass;
	private AndroidJavaClass mAndroidPayClass;
	private AndroidJavaObject mAndroidGameObj;
//	特定的AndroidJavaObject 对象，这些对象是用来与Unity进行交互
	private AndroidJavaObject mActivity = null;
	private AndroidJavaObject mWindow = null;
	private bool isShowVideoIcon = false;
	private bool notLogin = false;
//	奖励翻倍倍数
	public static int gameReward = 1;	
	public static int score = 0;
	/// <summary>
	/// Default remaining video counts per plane, indexed by plane_id - 1 for ids 1 to 4; a count
	/// stored in PlayerPrefs under "plane" + id overrides the default.
	/// </summary>
	private int[] times = new int[]{ 2,3,8,10};
	/// <summary>
	/// Alternates the first offer between the MIG icon and the 5000 icon on successive
	/// ShowFirstIcon calls.
	/// </summary>
	private bool mig = true;

	
	/**
	 * 获取单例，首次获取时创建实例并初始化
	 */
	public static Adunion4Unity Instance{
		get{
			if(mInstance == null)
			{
//				实例化之后马上调用init方法
				mInstance = new Adunion4Unity();
				// Init runs right after construction, so the Java classes are bound before
				// Instance returns the object.
				mInstance.Init();
			}
			return mInstance; 
		}
	}
	
	/**
	 * 初始化sdk
	 */
	private void Init(){
		if(null == mAndroidAdClass){
			//绑定android代码java类名路径
			mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
		}
		
		if(null == mAndroidPayClass){
			mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
		}
		
		if (null == mActivity) {
			//绑定Unity代码Activity类名路径
			using (AndroidJavaClass player = new AndroidJavaClass (UnityPlayerName)) {
				// The activity is read from the Unity player class and passed as context to most
				// SDK calls below.
				mActivity = player.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
		//初始化sdk
		if(mAndroidAdClass != null && mActivity != null){
			mAndroidAdClass.CallStatic ("init", mActivity);
		}


		if (mAndroidPayClass != null && mActivity != null) {
			mAndroidPayClass.CallStatic ("onCreate", mActivity);
		}

		if (mWindow == null && mActivity != null) {
			// 获取window对象
			mWindow = mActivity.Call<AndroidJavaObject> ("getWindow");
		}

		// The ad handler's name is registered through SetHandleName and the pay handler's name
		// through the pay class. This lets the Java side address results to these objects, so the
		// names must match the GameObjects.
		GameObject obj = new GameObject ();
		obj.name = "AdVedioCallBack";
		SetHandleName (obj.name);
		obj.AddComponent<AdVedioCallBack>();
		
		GameObject obj_pay = new GameObject();
		obj_pay.name = "PayCallback";

		if (mAndroidPayClass != null)
			mAndroidPayClass.CallStatic ("setHandleName", obj_pay.name);

		obj_pay.AddComponent<AdPayCallback>();

	}

	void SetHandleName(string name){
		mAndroidAdClass.CallStatic ("setHandleName", mActivity, name);
	}

	/**
	 * 关闭Banner广告
	 */
	public void CloseBanner(){
		Debug.Log ("+++ CloseBanner:");
	}


	/**
	 * 显示插全屏广告方法
	 */
	public void ShowFullScreenAd(string type){
		Debug.Log ("+++ ShowFullScreenAd: " + type);
		mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
	}
	
	/**
	 * 展示视屏广告
	 */
	public void ShowVideoAd(string type){
		Debug.Log ("+++ ShowVideoAd: " + type);
		mAndroidAdClass.CallStatic("showVideo", mActivity,type);
	}

	/**
	 * Exit the game.
	 */
	public void ExitGame(){
		if(mAndroidAdClass != null)
		{
			Debug.Log ("+++ ExitGame: ");
			mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure to exit game?");
		}
	}

	/**
	 * FB Share
	 */
	public void ShareFB(){
		Debug.Log ("+++ ShareFB");
		mAndroidAdClass.CallStatic ("shareFb", mActivity);
	}

	/**
	 * Logined fb
	 */
	public void LoginFB(){
		if (notLogin) {
			ShareFB ();
		} else {
			Debug.Log ("+++ Had share today");
		}
	}

	/**
	 *  Set time  record login time
	 */
	public void SetTime(){
		Debug.Log ("+++ current day:" + DateTime.Now.Day);
		// Only the day of the month is compared: a stored 5 and today's 6 set notLogin, and the
		// stored value is then overwritten with today's day.
		if (DateTime.Now.Day != PlayerPrefs.GetInt ("last_time", 0)) {
			notLogin = true;
		}
		PlayerPrefs.SetInt ("last_time", DateTime.Now.Day);
	}

	/**
	 * Pay purchase by id
	 */
	public void Pay(int payid){
		if (mAndroidPayClass != null ) {
			Debug.Log ("+++ pay id: " + payid);
			mAndroidPayClass.CallStatic ("doCharge", payid);
		}
	}

	/**
	 * Pay purchase by id
	 */
	public void Pay(int payid, string payStr){
		if (mAndroidPayClass != null ) {
			Debug.Log ("+++ pay id: " + payid);
			Debug.Log ("+++ pay str: " + payStr);
			mAndroidPayClass.CallStatic ("doCharge",payid, payStr);
		}
	}

	/// <summary>
	/// Returns false for the three ad_ buttons and true for any other name. The quit button also
	/// hides the video icon and queues a delayed full-screen ad.
	/// </summary>
	public bool OnBtnClick (GameObject button){//处理广告按钮
		string buttonName = button.name;
		
		Debug.Log ("+ _ + Click " + buttonName);
		switch (buttonName) {
			case "ad_00":
			case "ad_01":
			case "ad_03":
			return false;
			case "quit_button":
			HiddenVideoIcon ();
			AdVedioCallBack.Instance.DoDelay ("10");
			break;
		}
		return true;
	}
	
	public void Toast(string msg){
		Debug.Log ("+++ Show Toast:" + msg);
		mAndroidAdClass.CallStatic ("showAlertDialog", msg);
	}
	
	public void ShowVideoRewardDlg(int coin){
		string msg =string.Format("Congratulations! Get a reward, Coin: {0}", coin);
		Toast (msg);
	}

	/*
	 * **************** video icon interface ******************
	*/	
	/**
	 * 显示下载按钮于屏幕上
	 * @param imgName drawable中的名称
	 * @param position 显示位置
	 * @param x 屏幕中央的x坐标
	 * @param y 屏幕中央的y坐标
	 * @param w 图片宽度
	 * @param h 图片高度
	 */
	public void ShowVideoIcon (string imgName, string position, int x, int y, int w, int h, bool animation ) {
		isShowVideoIcon = true;
		mAndroidAdClass.CallStatic ("showVideoIcon",  imgName, position, x, y, w, h, animation);
	}

	public void HiddenVideoIcon(){
		Debug.Log ("+++ Hide icon");
		isShowVideoIcon = false;
		mAndroidAdClass.CallStatic ("hiddenVideoIcon");
	}

	public void ShowVideoIcon()
	{
		Debug.Log ("+++ ShowDoubleIcon");
		ShowVideoIcon ( "doublereward_icon", "14", 90, 110, 0, 0, true);
	}

	/// <summary>
	/// Each known icon name picks a fixed position and size. "2_icon" and "5_icon" also show a
	/// full-screen ad and slow the game to 0.4 time scale, which EndCallback or a missed tap in
	/// CheckInVideoIconArea sets back to 1. The MIG and 5000 icons set type so that a tap can be
	/// matched to their reward.
	/// </summary>
	public void ShowVideoIcon(string imgName)
	{
		Debug.Log ("+++ ShowVideoIcon:" + imgName);

		if (imgName.Equals ("2_icon")) {
			ShowFullScreenAd ("12");
			ShowVideoIcon (imgName, "14", 50, 90, 280, 100, true);
			Time.timeScale = 0.4f;
		} else if (imgName.Equals ("5_icon")) {
			ShowFullScreenAd ("12");
			ShowVideoIcon (imgName, "14", 50, 50, 600, 400, false);
			Time.timeScale = 0.4f;
		} else if (imgName.Equals ("2000_icon")) {
			ShowVideoIcon (imgName, "14", 50, 50, 600, 400, false);
		} else if (imgName.Equals ("MIG_icon")) {
			AdVedioCallBack.type = AdVedioCallBack.Video.MIG;
			ShowVideoIcon (imgName, "14", 50, 50, 600, 400, false);
		} else if (imgName.Equals ("5000_icon")) {
			AdVedioCallBack.type = AdVedioCallBack.Video.FiveK;
			ShowVideoIcon (imgName, "14", 50, 50, 600, 400, false);
		} else {
			ShowVideoIcon (imgName, "14", 104, 65, 340, 120, true);
		}
	}

//	点击事件，处理视频广告图标
	public bool CheckInVideoIconArea(){
		if (!isShowVideoIcon)
			return false;

		// Only a touch that has just begun, while an icon is shown, is passed to Java for a hit
		// test at its screen position.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			/**
			 * 测试发现不飞机场景坐标点击到的图标上时flag会为真, 所以当前isShowIcon的变量是为了兼容这种情况
			 */
			float x = Input.GetTouch(0).position.x;
			float y = Input.GetTouch(0).position.y;
			bool flag = mAndroidAdClass.CallStatic<bool> ("checkVideoIconClick", x, y);
			Debug.Log ("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);


			// 点击后打鸟事件变小flag会为假,鸟场景中其他广告类型进入关闭当前广告并再次显示鸟广告
			if (flag == false
			    && (AdVedioCallBack.type == AdVedioCallBack.Video.Coin 
			    || AdVedioCallBack.type == AdVedioCallBack.Video.MIG
			    || AdVedioCallBack.type == AdVedioCallBack.Video.FiveK)) {
				HiddenVideoIcon ();
			}

			// 当打鸟事件点击后搭配界面出现关闭时间加速广告后的关闭当前广告并恢复正常游戏状态
			if (flag == false && AdVedioCallBack.type == AdVedioCallBack.Video.End) {
				Time.timeScale = 1;
				HiddenVideoIcon ();
			}
			return flag;
		}
		return false;
	}
	
	/// <summary>
	/// Causes AdVedioCallBack.Update to show a full-screen ad five real seconds later.
	/// </summary>
	public void SetPause(){
		AdVedioCallBack.pause = true;
		AdVedioCallBack.pauseTime = Time.realtimeSinceStartup;
	}

	// 打印克隆ui子控件名称 prefabName
	public void PrintChild (Transform trans){
		foreach (Transform obj in trans) {
			Debug.Log("+++ Child:" + obj.gameObject.name);
		}
	}

	public static bool SetWord1(string text){
		if (text.Equals ("One Time Offer")) {
			return true;
		}
		return false;
	}

	//游戏奖励倍数
	public void RandomReward(){
		// The int overload of Range excludes its maximum, so i is 1 to 9: values 1 to 5 give a
		// multiplier of 2 (5 chances in 9) and 6 to 9 give 5.
		int i = UnityEngine.Random.Range(1,10);
		if ( i < 6) {
			gameReward = 2;
		} else {
			gameReward = 5;
		}
	}

	// type = 2
	public void ShowPlaneIcon(int plane_id){
		// Only ids 1 to 4 have a default in times. For example, plane_id 2 with nothing stored
		// reads 3 and shows "33_icon", which is id + 1 followed by the remaining count.
		if (plane_id < 5 && plane_id > 0) {
			AdVedioCallBack.type = AdVedioCallBack.Video.Plane;
			//获取打鸟的奖励飞机id
			string plane = "plane" + plane_id.ToString ();
			int i = PlayerPrefs.GetInt (plane, times [plane_id-1]);
			if (i > 0) {
				string str = (plane_id + 1).ToString() + i.ToString() + "_icon";
				ShowVideoIcon(str);
			} else {
				Debug.Log ("+++ the plane_id " + plane_id + " no left !");
			}
		}
	}

	public void PlaneCallback(int plane_id){
		string plane = "plane" + plane_id.ToString ();
		// plane_id must be 1 to 4 to index times.
		int i = PlayerPrefs.GetInt (plane, times [plane_id - 1]);
		// Each watched video takes one from the count. When the last one is used, the plane is
		// unlocked by storing its id as plane_id, and the count stays at 1.
		if (i - 1 == 0) {
			PlayerPrefs.SetInt ("plane_id", plane_id);
			Toast ("Congratulation ! Unlock the plane now !");
		} else {
			PlayerPrefs.SetInt (plane, i - 1);
		}
	}

	// type =3
	public void ShowEndIcon(){
		// The multiplier is chosen first, so the icon shown after the 4-second delay matches the
		// one EndCallback applies.
		RandomReward ();//根据当时打鸟取出是翻倍倍数
		AdVedioCallBack.type = AdVedioCallBack.Video.End;
		if (gameReward == 2) {
			AdVedioCallBack.Instance.IconDelay ( "2_icon");
		} else {
			AdVedioCallBack.Instance.IconDelay ( "5_icon");
		}
	}

	public void EndCallback(){
		Debug.Log ("+++ score:" + score);
		HiddenVideoIcon ();
		// For example, a score of 300 with gameReward 5 adds 1500 to money.
		PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + score * gameReward);
		Toast ("Congratulation ! Get " + (score * gameReward) + " reward !");
		Time.timeScale = 1;
	}

	//type=4,5
	public void ShowFirstIcon(){
		// The very first call only sets the First flag. While plane_id is 0, later calls alternate
		// between the MIG offer and the 5000 offer through mig; once plane_id is nonzero, every
		// call shows the 5000 offer.
		if (PlayerPrefs.GetInt ("First", 0) == 0) {
			PlayerPrefs.SetInt ("First", 1);
			return;
		} else if (PlayerPrefs.GetInt ("plane_id") == 0 && mig) {
			ShowVideoIcon ("MIG_icon");
			mig = false;
		} else {
			ShowVideoIcon ("5000_icon");
			mig = true;
		}
	}

	public void MIGCallback(){
		PlayerPrefs.SetInt ("plane_id", 1);
		HiddenVideoIcon ();
		Toast ("Congratulation! Unlock the MIG-23 plane !");
	}

	public void FKCallback(){
		HiddenVideoIcon ();
		PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + 5000);
		Toast ("Congratulation ! Get 5000 reward !");
	}

	public void FirstNoHide(){
		// Keeps the MIG and 5000 offers visible and hides any other icon.
		if (AdVedioCallBack.type != AdVedioCallBack.Video.FiveK && AdVedioCallBack.type != AdVedioCallBack.Video.MIG) {
			HiddenVideoIcon();
		}
	}

	public void HideGameAd(){
		// GameObject.Find returns only active objects, so all three must be active in the scene
		// when this is called.
		GameObject.Find ("ad_00").SetActive (false);
		GameObject.Find ("ad_01").SetActive (false);
		GameObject.Find ("ad_03").SetActive (false);
	}
}
