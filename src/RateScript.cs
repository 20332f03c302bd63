/*
 * Hides the rate button for good once it has been clicked once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class RateScript : MonoBehaviour {
	static bool firstTime = false;
	void Start () {
		if (PlayerPrefs.HasKey ("rateClicked")) {
			// The key is written in Clicked, so on every later start the button object is
			// disabled.
			gameObject.SetActive (false);
		}
	}
	public void Clicked () {
		// This opens the store listing. The flag is saved straight after, whether or not the user
		// actually rates.
		Application.OpenURL("market://details?id=com.seltetix.ragdoll.sniper.defense");
		PlayerPrefs.SetInt ("rateClicked", 1);
	}
}
