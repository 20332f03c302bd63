/*
 * Toggles between the main camera and a shared first-person camera that must be assigned to the
 * static firstCam before any click or Reset. SetCamera flips the mode on each call: on disables
 * the main camera and its listener and slows time to 0.4, off undoes all of it. Reset forces the
 * off state, and the static firstOn exposes the mode.
 */
using UnityEngine;
using TMPro;

public class SetCam : MonoBehaviour {
    static public GameObject firstCam = null;
    private bool isSet;
    private TextMeshProUGUI cam;
    static public bool firstOn;
    GameObject mainCam;
    // Start is called before the first frame update

    void Start()
    {
        cam = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        mainCam = GameObject.Find("Main Camera");
    }

    public void SetCamera()
    {
        if (!isSet)
        {
            firstCam.SetActive(true);
            mainCam.GetComponent<AudioListener>().enabled = false;
            mainCam.GetComponent<Camera>().enabled = false;
            Time.timeScale = 0.4f;
            isSet = true;
            // The label names the view the next click switches to.
            cam.text = "3rd";
            firstOn = true;
        }
        else
        {
            firstCam.SetActive(false);
            mainCam.GetComponent<Camera>().enabled = true;
            mainCam.GetComponent<AudioListener>().enabled = true;
            Time.timeScale = 1f;
            isSet = false;
            cam.text = "1st";
            firstOn = false;
        }
    }

    public void Reset()
    {
        firstCam.SetActive(false);
        mainCam.GetComponent<Camera>().enabled = true;
        mainCam.GetComponent<AudioListener>().enabled = true;
        Time.timeScale = 1f;
        isSet = false;
        cam.text = "1st";
        firstOn = false;
    }
}
