/*
 * Knocks away what this trigger touches: layer 13 objects go through their parent's PutRB(false),
 * and default-layer rigidbodies get a mass-scaled impulse along the root's facing plus a fixed
 * spin.
 */
using UnityEngine;

public class HandHit : MonoBehaviour {

	Vector3 oldpos, newpos, velocity;

	Transform trans;
	float time;
	float mass;
	Rigidbody rb;

	// Use this for initialization
	void Start () {
		trans = transform.root;
	}

	void Update2(){
		Debug.DrawLine(transform.position, transform.position + trans.forward*2, Color.red);
	}

	void OnTriggerEnter(Collider other) {

		int layer = other.gameObject.layer;

		if(other.gameObject.layer == 13){
			other.gameObject.GetComponentInParent<PutRigidbody>().PutRB(false);
		} else if(layer ==0 && other.gameObject.GetComponent<Rigidbody>()){
			rb = other.gameObject.GetComponent<Rigidbody>();

			// A 1 kg body gives 2.3: impulse 2.3 up, 2.3 forward, sideways within ±1.61.
			mass = rb.mass*2.3f;

			rb.AddForce(Vector3.up*mass + trans.forward*mass + trans.right * Random.Range(-mass*.7f, mass*.7f), ForceMode.Impulse);

			rb.AddTorque(Vector3.forward*50 + Vector3.up*50 + Vector3.right*50, ForceMode.Impulse);
		}
	}
}
