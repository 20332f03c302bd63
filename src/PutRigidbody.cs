/*
 * Turns a static prop into a physics body when asked, using its serialized mass and angular drag.
 * It shares PropCrash's collision rules: a throttled sound, then knocking over layer-13 objects,
 * switching layer-11 cars to physics, or sending down layer-22 objects.
 */
using UnityEngine;

public class PutRigidbody : MonoBehaviour {
	public float mass;
	public float ang;
	Rigidbody rb;
	GameObject[] gos;
	PlayCrashes playCrash;
	float colliTime;
	float dTime = 0.5f;
	Transform trans;
	public bool isBig;
	public bool isLight;
	// Use this for initialization
	void Start () {
		playCrash = PlayCrashes.Instance;
		trans = transform;
	}
	/// <summary>
	/// With walking true, props heavier than 5 stay static and null is returned, so callers must
	/// handle null.
	/// </summary>
	public Rigidbody PutRB(bool walking=false){
		if (walking&&mass > 5) {
			return null;
		}
		rb= gameObject.AddComponent<Rigidbody> ();
		rb.mass = mass;
		rb.angularDrag = ang;
		// The object and its direct children move to layer 0. Later collisions then no longer
		// match the layer-13 check that calls PutRB. Deeper descendants keep their layer.
		foreach (Transform ch in transform) {
			ch.gameObject.layer = 0;
		}
		gameObject.layer = 0;
		return rb;
	
		
	}
	void OnCollisionEnter(Collision collision)
	{
		if(Time.time>colliTime){
			playCrash.PlayPropFall(trans.position);
			colliTime = Time.time + dTime;
		}
		if (collision.gameObject.layer == 13) {
			// This uses the prop's own serialized mass, not a Rigidbody's.
			if (mass > 8) {
				collision.gameObject.GetComponentInParent<PutRigidbody> ().PutRB();
			}
		} else if (collision.gameObject.layer == 11) {
			if (isBig) {
				collision.gameObject.GetComponent<CarMove> ().EnablePhysics (null);
			} else if (!isLight) {
				if (collision.impulse.magnitude > 2&&Random.Range(0,2)==0) {
					collision.gameObject.GetComponent<CarMove> ().EnablePhysics (null);
				}
			}
		}else if(collision.gameObject.layer == 22){
			collision.gameObject.GetComponentInParent<CessnaFly> ().GoingDown (trans.position);
		}
		
	}
}
