using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class SensSlider : MonoBehaviour {
	Slider slider;
	void Awake()
	{
		slider = GetComponent<Slider> ();
		// Restores the saved slider position in Awake, before the first frame.
		if (PlayerPrefs.HasKey ("sensitivity")) {
			float tmp = PlayerPrefs.GetFloat ("sensitivity");
			slider.value = tmp;
		}
	}
	public void SensChanged()
	{
		// Saves the value, applies it to RotateGun.speed, then lets Zoom update.
		PlayerPrefs.SetFloat ("sensitivity", slider.value);
		RotateGun.speed = slider.value;
		Zoom.Instance.SensChanged ();
	}
}
