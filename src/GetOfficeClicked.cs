/*
 * Hides this object at start whenever a ClickedOffice preference key is saved.
 */
using UnityEngine;

public class GetOfficeClicked : MonoBehaviour {

	void Start () {
		if(PlayerPrefs.HasKey("ClickedOffice")){
			gameObject.SetActive(false);
		}
	}
}
