/*
 * Connects a rocket-launcher reward to the ad SDK. It subscribes to ad callbacks only while
 * enabled, pauses game time and audio while an ad shows, and grants the rocket when a rewarded
 * video is validated. The first click opens an explanation dialog. Later clicks grant the rocket
 * directly in no-ads mode, or request a rewarded video.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using TMPro;

public class RewardScript : MonoBehaviour {

	public GameObject rewbut;
	public GameObject doubleDialog;
	public GameObject walkDialog;
	public GameObject shade;
	public GameObject doubleshot;
	public GameObject walkbut;
	public GameObject rocketText;
	public TextMeshProUGUI rocketTextTMPRo;
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps handlers from piling up across
		// enable cycles. No callbacks arrive while disabled.
		Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdClosed += OnAdClosed;
		Tapdaq.TDCallbacks.AdWillDisplay += OnAdWillDisplay;
	}

	void OnDisable()
	{
		Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdClosed -= OnAdClosed;
		Tapdaq.TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
	}

	private void OnAdClosed(Tapdaq.TDAdEvent e)
	{
		if (e.IsRewardedVideoEvent()) {
			// A rewarded video adds 25 to the existing adTime. Interstitials and videos reset it
			// to 80 s from now.
			GMCannon.adTime += 25;
		} else if (e.IsInterstitialEvent() || e.IsVideoEvent()) {
			GMCannon.adTime = Time.time + 80;
		}
			// Closing any ad undoes the pause and mute set in OnAdWillDisplay.
			Time.timeScale = 1;
			AudioListener.volume = 1;
	}

	private void OnAdWillDisplay(Tapdaq.TDAdEvent e)
	{
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}


	void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward){
		// Both branches grant the same rocket setup. They differ only in the analytics event name.
		if (!isWalk) {
			rocketText.SetActive (true);
			walkbut.SetActive (false);
			Zoom.Instance.RestoreZoom ();
			FireWeapon.Instance.SwitchGuns ();
			Analytics.CustomEvent ("RocketWatched", new Dictionary<string, object>{ { "ni", 0 } });
		} else {
			SetRocket ();
			Analytics.CustomEvent ("Rocket watched",new Dictionary<string, object>{ { "ni", 0 } } );
		}
	}
	/// <summary>
	/// The flag is static, so it is shared by every instance. ShowRewardRocket clears it before
	/// each video.
	/// </summary>
	public static bool isWalk = false;
	public void SetRocket(){
		rocketText.SetActive (true);
		walkbut.SetActive (false);
		Zoom.Instance.RestoreZoom ();
		FireWeapon.Instance.SwitchGuns ();
	}
	
	public void CLickedRocketButt(){
		// The first click ever only shows the dialog and marks it as shown. Nothing is granted
		// until a later click.
		if (!PlayerPrefs.HasKey ("rocketShown")) {
			if (GMCannon.noAds) {
				rocketTextTMPRo.text = "Get<color=#00ff00ff> ROCKET LAUNCHER</color>";
			}
			doubleDialog.SetActive (true);
			shade.SetActive (true);
			PlayerPrefs.SetInt ("rocketShown", 1);
			return;
			
		}
		if (GMCannon.noAds) {
			SetRocket ();
			return;
		}
		ShowRewardRocket ();
	}
	System.Collections.IEnumerator ShowAdStart()
	{
		yield return new WaitForSeconds (1);
	}
	public void ShowRewardRocket()
	{
		isWalk = false;
		// In no-ads mode the rocket is granted immediately, without any video.
		if (GMCannon.noAds) {
			SetRocket ();
			return;
		}
		Tapdaq.AdManager.ShowRewardVideo ("default");
	}
}
