/*
 * Flies a projectile forward a fixed step each physics tick while spinning it about its forward
 * axis. On its first collision it spawns the explosion prefab, pushes or triggers each collider
 * within expRad according to its layer, then destroys itself. bulletOn, copied from
 * FireWeapon.bulletCamOn at Start, decides whether CannonCam is told where it burst; a projectile
 * that hits nothing is removed after 5 seconds.
 */
using UnityEngine;

public class MoveRocket : MonoBehaviour 
{
	
	private Transform trans;
	public GameObject explosion;
	private bool destroyed;
	private bool bulletOn;
	private float speed = 30f;
	public float expRad = 6f;
	public float expPow = 5000f;

	public AudioClip[] exps;
	private AudioSource aSource;
	
	void Start () 
	{
		trans = transform;
		bulletOn = FireWeapon.bulletCamOn;
		Destroy (gameObject, 5f);
        aSource = GetComponent<AudioSource>();
    }
	
	void FixedUpdate () 
	{
		// The step does not use the timestep: 30 * 0.015 gives 0.45 units per physics tick.
		trans.Translate (Vector3.forward * speed * 0.015f);
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the spin is 360
		// degrees per second.
		trans.Rotate (Vector3.forward * 360 * Time.deltaTime);
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		// Several contacts can arrive before Destroy takes effect; this guard keeps the blast to
		// one.
		if (destroyed) return;

		destroyed = true;

		Instantiate (explosion, trans.position, trans.rotation);

        Collider[] objects = Physics.OverlapSphere (transform.position, expRad);
		for (int i = 0; i < objects.Length; i++) 
		{
			// Colliders with no rigidbody skip to the layer 13 branch below.
			if (objects [i] && objects [i].attachedRigidbody != null && objects [i].gameObject.layer != 19)
			{
				if (objects [i].gameObject.layer == 20)
				{
					// With expPow at 5000, 750 clamps to 6 and 300 clamps to 3, so the push is
					// capped whatever expPow is.
					objects [i].gameObject.GetComponent<ToRagdollEnemy> ().RagdollThis ((objects [i].transform.position - transform.position).normalized * Mathf.Clamp(expPow * 0.15f, 0, 6) + Vector3.up * Mathf.Clamp(expPow * 0.06f, 0, 3) ,0, null, false, true);
				} 
				else if (objects [i].gameObject.layer == 8) 
				{
					if (objects [i].gameObject.CompareTag ("LookTarget")) 
					{
						// With expPow at 5000, 150 clamps to 0.01, and the upward push below
						// clamps to 0.003.
						objects [i].attachedRigidbody.AddForce ((objects [i].transform.position - transform.position).normalized * Mathf.Clamp(expPow * 0.03f, 0, 0.01f), ForceMode.Impulse);
						objects [i].attachedRigidbody.AddForce (Vector3.up * Mathf.Clamp(expPow * 0.03f, 0, 0.003f), ForceMode.Impulse);
					}
				} 
				else if (objects [i].gameObject.layer == 11) 
				{
					objects [i].gameObject.GetComponent<CarMove> ().EnablePhysics(transform);
					objects [i].gameObject.GetComponent<Rigidbody> ().AddForce ((objects [i].transform.position - transform.position).normalized * 15000, ForceMode.Impulse);
					objects [i].gameObject.GetComponent<Rigidbody> ().AddForce (Vector3.up * 7000, ForceMode.Impulse);
				}
				else if (objects [i].gameObject.layer == 23) 
				{
					objects [i].attachedRigidbody.AddForce ((objects [i].transform.position - transform.position).normalized * 10, ForceMode.Impulse);
				}
				else if (objects [i].gameObject.layer == 22) 
				{
					objects [i].GetComponentInParent<CessnaFly>().GoingDown(Vector3.zero);
				}
				else 
				{
					// With expPow at 5000, this adds 3750 both outward and upward.
					objects [i].attachedRigidbody.AddForce ((objects [i].transform.position - transform.position).normalized * expPow * 0.75f, ForceMode.Impulse);
					objects [i].attachedRigidbody.AddForce (Vector3.up * expPow * 0.75f, ForceMode.Impulse);
					objects [i].attachedRigidbody.AddTorque ((Vector3.up * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f)) * expPow * 2.5f);
				}
			}
			else if (objects [i].gameObject.layer == 13) 
			{
				objects [i].gameObject.GetComponentInParent<PutRigidbody>().PutRB(false);
				objects [i].attachedRigidbody.AddForce ((objects [i].transform.position - transform.position).normalized * expPow, ForceMode.Impulse);
				objects [i].attachedRigidbody.AddForce (Vector3.up * expPow * 0.35f, ForceMode.Impulse);
				objects [i].attachedRigidbody.AddTorque ((Vector3.up * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f)) * expPow * 2.5f);
			}
		}
		if (bulletOn)  CannonCam.Instance.Exploded(trans.position);
		Destroy (gameObject);
	}
}
