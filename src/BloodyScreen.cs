using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Flashes a blood overlay for 0.8 s; each hit starts its own timer, so the earliest one can hide
/// an image a later hit just showed.
/// </summary>
public class BloodyScreen : MonoBehaviour
{
    Animation anim;
    UnityEngine.UI.Image image;
    public bool isOn;
	// Use this for initialization
	void Start ()
    {
        image = GetComponent<UnityEngine.UI.Image>();
        image.enabled = false;
        anim = GetComponent<Animation>();
	}

    public void TakingHit()
    {
        isOn = true;
        image.enabled = true;
        anim.Play();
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
