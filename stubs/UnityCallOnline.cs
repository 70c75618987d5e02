// Stand-in for the ad network's Android bridge, the Java class com.sdkcallsep.UnityCallOnline, a service
// that can't be had here: it logs what it would show, and a video is always watched to its end.
using System;
using com.unity3d.player;
using UnityEngine;

namespace com.sdkcallsep
{
	public static class UnityCallOnline
	{
		public static object activity { get; private set; }
		public static string handle { get; private set; }
		public static string icon { get; private set; }
		static int iconX, iconY, iconW, iconH;

		public static void init (object activity) {
			UnityCallOnline.activity = activity;
		}

		public static void setHandleName (object activity, string name) {
			handle = name;
		}

		public static void showFullAd (object activity, string type) {
			Debug.Log ("+++ [ads] interstitial " + type);
		}

		public static void showVideo (object activity, string type) {
			Debug.Log ("+++ [ads] video " + type + " watched");
			UnityPlayer.UnitySendMessage (handle, "handleResult", "1," + type);
		}

		public static void showExitDialog (object activity, string text) {
			Debug.Log ("+++ [ads] exit dialog: " + text);
		}

		public static void shareFb (object activity) {
			Debug.Log ("+++ [ads] Facebook share");
		}

		public static void showAlertDialog (string text) {
			Debug.Log ("+++ [ads] toast: " + text);
		}

		// x, y: the icon's centre; w, h: its size, in touch coordinates
		public static void showVideoIcon (string name, string position, int x, int y, int w, int h, bool animation) {
			Debug.Log ("+++ [ads] icon " + name);
			(icon, iconX, iconY, iconW, iconH) = (name, x, y, w, h);
		}

		public static void hiddenVideoIcon () {
			icon = null;
		}

		public static bool checkVideoIconClick (float x, float y) {
			return icon != null && Math.Abs (x - iconX) * 2 <= iconW && Math.Abs (y - iconY) * 2 <= iconH;
		}
	}
}
