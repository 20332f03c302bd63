/*
 * Keeps the player's cash and score. Cash is loaded from PlayerPrefs and shown in the "Cash"
 * label. Pickups update that label and show a "+ amount" popup. Health pickups are passed on to
 * PlayerManager.
 */
using UnityEngine;
using TMPro;
public class PlayerStats : MonoBehaviour {
	[HideInInspector]
	public int cash;
	[HideInInspector]
	public int score;
	AudioSource aSource;
	public AudioClip getCash;
	TextMeshProUGUI cashTM;
	public GameObject cashReceived;
	TextMeshProUGUI cashText;
	public PlayerManager pm;
	// Use this for initialization
	void Start () {
		aSource = GetComponent<AudioSource> ();
		cashTM = GameObject.Find ("Cash").GetComponent<TextMeshProUGUI> ();
		// Without a saved "cash" key, cash starts at 0 and the label keeps its scene text.
		if (PlayerPrefs.HasKey ("cash")) {
			cashTM.text = "Cash: " + PlayerPrefs.GetInt ("cash") + " $";
			cash = PlayerPrefs.GetInt ("cash");
		}
		cashText = cashReceived.GetComponent<TextMeshProUGUI> ();
	}
	public void CashReceived(int amount)
	{
		aSource.PlayOneShot (getCash);
		cash += amount;
		cashTM.text = "Cash: " + cash + " $";
		// The popup text shows only this pickup's amount. The "Cash" label shows the running
		// total.
		cashText.text = "+ " + amount + " $";
		cashReceived.SetActive (true);
	}

	public void HealthReceived()
	{
		pm.HealthReceived ();
	}
}
