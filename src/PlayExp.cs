/*
 * Plays one clip, chosen at random from clips, as soon as the object starts.
 */
using UnityEngine;

public class PlayExp : MonoBehaviour {
	public AudioClip[] clips;
	AudioSource aSource;
	// Use this for initialization
	void Start () {
		aSource = GetComponent<AudioSource> ();
		// Random.Range with ints excludes the upper bound, so every index from 0 to Length - 1 is
		// possible.
		aSource.PlayOneShot (clips [Random.Range (0, clips.Length)]);
	}
}
