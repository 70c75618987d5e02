// Stand-in for the billing bridge, the Java class paycom.paysepnew.PayCallOnline, a service that can't be
// had here: every charge is answered unpaid, "0,<id>"; only a test's own call can set paid.
using com.unity3d.player;
using UnityEngine;

namespace paycom.paysepnew
{
	public static class PayCallOnline
	{
		public static object activity { get; private set; }
		public static string handle { get; private set; }
		internal static bool paid;

		public static void onCreate (object activity) {
			PayCallOnline.activity = activity;
		}

		public static void setHandleName (string name) {
			handle = name;
		}

		public static void doCharge (int id) {
			doCharge (id, "");
		}

		public static void doCharge (int id, string text) {
			Debug.Log ("+++ [billing] charge " + id + " " + text + ": " + (paid ? "paid" : "unpaid"));
			UnityPlayer.UnitySendMessage (handle, "handleResult", (paid ? "1," : "0,") + id);
		}
	}
}
