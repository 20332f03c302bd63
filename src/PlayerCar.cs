/*
 * Moves the car along its local right axis while move is set. Two coroutines ramp the engine
 * sound's pitch up or down.
 */
using UnityEngine;
using System.Collections;

public class PlayerCar : MonoBehaviour {

	public float speed;
	bool move;
	AudioSource asource;
	// Use this for initialization
	void Start () {
		move = true;
		asource = GetComponent<AudioSource> ();
	}
	public void SetMove(bool set)
	{
		move = set;
	}
	// Update is called once per frame
	void Update () {
		if (move) {
			// Speed is in units per second because it is scaled by frame time.
			transform.Translate (Vector3.right * speed * Time.deltaTime);
		}
	}
	public void StartSpeedUp()
	{
		StartCoroutine (SpeedUp ());
	}
	IEnumerator SpeedUp()
	{
		// The pitch grows by 0.6% every 0.06 s. From 1.0 it takes about 31 steps, roughly 1.9 s,
		// to pass 1.2.
		while (asource.pitch <1.2f) {
			yield return new WaitForSeconds (0.06f);
			asource.pitch *= 1.006f;
		}
	}
	public void StartSpeedDown()
	{
		// Stopping SpeedUp first keeps the two loops from pulling the pitch in opposite
		// directions.
		StopAllCoroutines ();
		StartCoroutine (SpeedDown ());
	}
	IEnumerator SpeedDown()
	{
		// The pitch drops by 0.9% every 0.04 s. From 1.2 it takes about 174 steps, roughly 7 s, to
		// fall below 0.25.
		while (asource.pitch > 0.25f) {
			yield return new WaitForSeconds (0.04f);
			asource.pitch *= 0.991f;
		}
	}
}
