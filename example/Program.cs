// The example: plays the Unity host (frames of the stand-in engine, a touch) and the game's calls.
using UnityEngine;

Adunion4Unity ads = Adunion4Unity.Instance;

// a purchase, answered on the next frame
AdPayCallback.Instance.SetCallback (id => Debug.Log ("+++ game: paid for " + id));
ads.Pay (1, "Remove ads");
// The billing answer comes as a queued message, so nothing is paid until this frame delivers it.
Engine.Frame (0.02f);

// the end-of-round reward: its icon shows 4 s later, a touch on it plays a rewarded video
Adunion4Unity.score = 100;
ads.ShowEndIcon ();
// After 4 s the delayed icon appears.
Engine.Frame (4);
Engine.Touch (50, 60);
if (AdVedioCallBack.Instance.CheckVideo (AdVedioCallBack.Video.End)) {
	AdVedioCallBack.Instance.SetCallback (ads.EndCallback);
	ads.ShowVideoAd ("3");
}
Engine.Frame (0.02f);
Debug.Log ("+++ game: money " + PlayerPrefs.GetInt ("money"));
