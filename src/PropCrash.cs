/*
 * Reacts to collisions with a prop. It plays a throttled fall sound, then acts on what it hit,
 * chosen by the other object's layer: heavy props knock over layer-13 objects, cars on layer 11
 * are switched to physics, and objects on layer 22 are sent down.
 */
using UnityEngine;

public class PropCrash : MonoBehaviour {
	PlayCrashes playCrash;
	float colliTime;
	float dTime = 0.5f;
	Transform trans;
	public bool isBig;
	public bool isLight;
	float mass;
	// Use this for initialization
	void Start () {
		playCrash = PlayCrashes.Instance;
		trans = transform;
		// Mass comes from a Rigidbody, or else from PutRigidbody's mass field. With neither, it
		// stays 0 and never passes the heavy checks.
		if (GetComponent<Rigidbody> ()) {
			mass = GetComponent<Rigidbody> ().mass;
		} else if (GetComponent<PutRigidbody> ()) {
			mass = GetComponent<PutRigidbody> ().mass;
		}
	}
	void OnCollisionEnter(Collision collision)
	{
		
		// The sound plays at most once every 0.5 s, however many contacts occur.
		if (Time.time > colliTime) {
			playCrash.PlayPropFall (trans.position);
			colliTime = Time.time + dTime;
		}
		if (collision.gameObject.layer == 13) {
			// Only props heavier than 8 give the hit object's parent PutRigidbody a Rigidbody.
			if (mass > 8) {
				collision.gameObject.GetComponentInParent<PutRigidbody> ().PutRB ();
			}
		} else if (collision.gameObject.layer == 11) {
			if (isBig) {
				collision.gameObject.GetComponent<CarMove> ().EnablePhysics (null);
			} else if (!isLight) {
				// Random.Range(0, 2) returns 0 or 1, so a hard hit, with an impulse above 2,
				// switches the car to physics half the time.
				if (collision.impulse.magnitude > 2&&Random.Range(0,2)==0) {
					collision.gameObject.GetComponent<CarMove> ().EnablePhysics (null);
				}
			}
		}else if(collision.gameObject.layer == 22){
			collision.gameObject.GetComponentInParent<CessnaFly> ().GoingDown (trans.position);
		}
		
	}

}
