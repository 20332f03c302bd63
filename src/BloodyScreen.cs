using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Flashes a blood overlay for 0.8 s; a new hit restarts the timer.
/// </summary>
public class BloodyScreen : MonoBehaviour
{
    Animation anim;
    Image image;
    public bool isOn;
	// Use this for initialization
	void Start ()
    {
        image = GetComponent<Image>();
        image.enabled = false;
        anim = GetComponent<Animation>();
	}

    public void TakingHit()
    {
        isOn = true;
        image.enabled = true;
        anim.Play();
        StopAllCoroutines();
        StartCoroutine(DisableThis());
    }

    void OnEnable()
    {

    }

    IEnumerator DisableThis()
    {
        yield return new WaitForSeconds(0.8f);
        isOn = false;
        image.enabled = false;
    }
}
