/*
 * Binds the sensitivity slider to a saved PlayerPrefs value. Changes go to the gun's static
 * rotation speed and to Zoom.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class SensSlider : MonoBehaviour {
	Slider slider;
	void Awake()
	{
		slider = GetComponent<Slider> ();
		// Without a saved value, the slider keeps its inspector default.
		if (PlayerPrefs.HasKey ("sensitivity")) {
			slider.value = PlayerPrefs.GetFloat ("sensitivity");
		}
	}
	public void SensChanged()
	{
		PlayerPrefs.SetFloat ("sensitivity", slider.value);
		// RotateGun.speed is static, so the new sensitivity applies to every gun at once.
		RotateGun.speed = slider.value;
		Zoom.Instance.SensChanged ();
	}
}
