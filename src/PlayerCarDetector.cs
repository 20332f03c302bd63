/*
 * A hidden trigger zone acts on an object on layer 15 when it enters. It either turns that car
 * 90°, speeds it up, or takes over its motion to brake and spin it 180°. OnTriggerEnter saves the
 * car and the start and target rotations. Update then plays out the active mode frame by frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerCarDetector : MonoBehaviour {

	Transform car;
	public bool turn;
	public bool speedUp;
	void Start () {
		GetComponent<MeshRenderer> ().enabled = false;
	}
	public bool slowDown;
	private bool turning;
	private bool speeding;
	private bool slowin;
	Quaternion newRotti;
	Quaternion startRot;
	float t;
	PlayerCar pc;
	float speed;
	public GameObject gang;
	void OnTriggerEnter(Collider other)
	{
		
		// Only one mode runs per zone. The flags are checked in the order turn, speedUp, slowDown.
		if (other.gameObject.layer == 15) {
			car = other.gameObject.transform;
			if (turn) {
				GameObject.Find ("GUNORIGPOS").GetComponent<level12cutScene> ().enabled = true;
				startRot = car.rotation;
				// The target is the car's current rotation plus 90° about the vertical axis.
				newRotti = car.rotation * Quaternion.Euler (0, 90, 0);
				turning = true;
				if (gang) {
					gang.SetActive (true);

				}
			} else if (speedUp) {
				pc = car.GetComponent<PlayerCar> ();
				pc.StartSpeedUp ();
				speeding = true;
				slowin = false;

			} else if (slowDown) {
				pc = car.GetComponent<PlayerCar> ();
				pc.StartSpeedDown ();
				// The car stops its own movement here, so Update drives it forward with a speed
				// that is copied and then decays.
				pc.SetMove (false);
				speed = pc.speed;
				speeding = false;
				slowin = true;
				startRot = car.rotation;
				newRotti = car.rotation * Quaternion.Euler (0, 180, 0);
				t = 0;
			}
		}
	}
	void Update()
	{
		if (turning) {
			// Dividing by 3 spreads the turn over about 3 seconds. SmoothStep eases the turn in
			// and out.
			t += Time.deltaTime / 3;
			car.rotation = Quaternion.Lerp (startRot, newRotti, Mathf.SmoothStep (0, 1, t));
			if (t > 1) {
				car.rotation = newRotti;
				turning = false;
			}
		} else if (speeding) {
			// The car gains 5 units/s every second until its speed passes 25.
			pc.speed += 5 * Time.deltaTime;
			if (pc.speed > 25) {
				speeding = false;
			}
		} else if (slowin) {
			car.Translate(Vector3.right * speed*Time.deltaTime,Space.Self);
			// The copied speed decays by 12 per second. For example, 18 reaches 0 after 1.5 s. It
			// is clamped at 0 so the car never moves backwards.
			speed -= 12 * Time.deltaTime;
			if (speed <= 0) {
				speed = 0;
			}
			// The 180° spin takes about 2 seconds.
			t += Time.deltaTime/2;
			car.rotation = Quaternion.Lerp (startRot, newRotti, Mathf.SmoothStep (0, 1, t));
			if (t > 1) {
				car.rotation = newRotti;
				// Ends once the car has both turned round and stopped.
				slowin = speed > 0;
			}

		} 
  }
}
