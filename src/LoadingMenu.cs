/*
 * Shows the Image for two seconds on the first Start; later Starts deactivate the object
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMenu : MonoBehaviour {


	/// <summary>
	/// Static, so every instance and later scene load sees it.
	/// </summary>
	static bool firstTimePassed = false;

	void Start () {
		if(!firstTimePassed) {
			GetComponent<Image> ().enabled = true;
			firstTimePassed = true;
			Invoke ("Deactivate", 2);
		} else {
			Deactivate ();
		}
	}

	void Deactivate() {
		this.gameObject.SetActive (false);
	}
}
