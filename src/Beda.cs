using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The ad gate: AdRed asks the ad service whether an ad is ready, AdShow shows it, and a finished
/// ad is reported to MenuCamUI as WatchedNow.
/// </summary>
public class Beda : MonoBehaviour {
	public bool AdReady;

	public void AdRed(){
		AdReady = Advertisement.IsReady ();
	}

	public void AdShow(){
		if (AdReady) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = AdResult;
			Advertisement.Show (options);
		}
	}

	void AdResult(ShowResult result){
		if (result == ShowResult.Finished) {
			GetComponent<MenuCamUI> ().WatchedNow = true;
		}
	}
}
