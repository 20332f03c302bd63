/*
 * Shows a level button as unlocked once the saved "FirstMapCompleted" progress reaches the level
 * before it, and picks its sprite from that progress.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OpenLevels : MonoBehaviour {
	public int lvlNumber;
	public Sprite[] open;
	void Start () {
		// A missing key leaves the button as it is. Otherwise the level unlocks when progress is
		// at least lvlNumber - 1. For example, progress 4 unlocks levels 1 to 5.
		if (PlayerPrefs.HasKey ("FirstMapCompleted") && PlayerPrefs.GetInt ("FirstMapCompleted") >= lvlNumber - 1) {
			// If the level is already beaten, the sprite index comes from the saved "m" +
			// lvlNumber value. GetInt gives 0 when that key is missing. The next level to play
			// uses open[0]. With progress 4, level 5 gets open[0] and level 3 gets
			// open[GetInt("m3")].
			if (lvlNumber - 1 != PlayerPrefs.GetInt ("FirstMapCompleted")) {
				GetComponent<Image> ().sprite = open [PlayerPrefs.GetInt ("m" + lvlNumber)];
			} else {
				GetComponent<Image> ().sprite = open [0];
			}
			GetComponent<Button> ().interactable = true;
			transform.GetChild (0).GetComponent<TextMeshProUGUI> ().text = lvlNumber.ToString ();
		}
	}
}
