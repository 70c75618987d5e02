// Stand-in for Unity's Android player, the Java class com.unity3d.player.UnityPlayer, a host that can't be
// had here: its current activity, and UnitySendMessage, delivered on the next frame of the stand-in engine.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayerActivity
	{
		readonly object window = new object ();

		public object getWindow () {
			return window;
		}
	}

	public static class UnityPlayer
	{
		public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity ();

		public static void UnitySendMessage (string objectName, string method, string message) {
			Engine.Send (objectName, method, message);
		}
	}
}
