/*
 * Drives a car along waypoint transforms: each frame it moves forward and steers on the horizontal
 * plane toward the current waypoint, while a coroutine checks every 0.2 s whether the car has come
 * close enough to pick the next one. Waypoints are taken in order with wraparound, or at random.
 * DestroyAndRagdoll stops driving, switches the mesh collider for the child colliders, and throws
 * the rigidbody with impulses and random torque. It also ragdolls any carried zombie and destroys
 * the car after six seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CarAiMove : MonoBehaviour {
	public float LookSmooth;
	public float speed;
	int i = 0;
	public Transform[] wps;
	Transform _transform;
	bool moving;
	bool turning;
	float t;
	Quaternion newRotti;
	Quaternion startRot;
	public GameObject zombie;
	Rigidbody rb;
	public Collider[] collis;
	public MeshCollider mc;
	/// <summary>
	/// Compared against squared distance, so 250 means roughly 15.8 units.
	/// </summary>
	public float tolerance = 250;
	float health;
	public float healthMax = 100;
	public UnityEngine.UI.Image helaImg;

	Vector3 temp = Vector3.zero;

	public GameObject fire;
	public bool randomWP;
	List<Transform> wpList;
	Transform curWP;
	Transform oldWP;
	int[] torques= new int[]{-200,-150,-100,200,150,100};
	public AudioClip[] turns;
	AudioSource aSource;

	void Start () {
		if(randomWP){
			wpList = new List<Transform>(wps);
			curWP = wpList[UnityEngine.Random.Range(0,wpList.Count)];
		} else{
			curWP = wps[0];
		}

		_transform = transform;
		moving = true;
		StartCoroutine(CheckDist());
		rb = GetComponentInChildren<Rigidbody>();
		health = healthMax;
		aSource = GetComponent<AudioSource>();
		aSource.pitch = UnityEngine.Random.Range(.85f,1.15f);
	}

	void Update () {
		if(moving){
            _transform.Translate(Vector3.forward * speed * Time.deltaTime);
            // The target keeps the car's own height, so LookRotation never tilts the car up or
            // down.
            temp.x = curWP.position.x;
            temp.y = _transform.position.y;
            temp.z = curWP.position.z;
			_transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.LookRotation(temp - transform.position), LookSmooth * Time.deltaTime);
		}
	}

	public void DestroyAndRagdoll(Transform t = null, float vel = 0){
		mc.enabled = false;
		foreach(Collider c in collis){
			c.enabled = true;
		}
		rb.isKinematic = false;
		moving = false;
		if(t == null){
			// With no source transform the car is flung forward by its own speed, e.g. speed 10
			// gives 175 * 3.6 * 10 = 6300.
			rb.AddForce(_transform.forward * 175f * 3.6f * speed, ForceMode.Impulse);
			rb.AddForce(Vector3.up * 175 * speed * 0.5f, ForceMode.Impulse);
		} else{
			rb.AddForce(Vector3.up * 170f * 1.5f * 50, ForceMode.Impulse);
			rb.AddForce(Vector3.up * 170f * speed * 0.5f, ForceMode.Impulse);
			// Pushes the car directly away from the source, scaled by vel.
			rb.AddForce((_transform.position - t.position).normalized * 170f * vel, ForceMode.Impulse);
		}
		float tor = 50f * Mathf.Sqrt(speed);
		// Each axis draws its own entry from torques, so both spin direction and size vary; x and
		// z are damped by 0.4.
		rb.AddTorque(Vector3.up * tor * torques[UnityEngine.Random.Range(0,torques.Length)] + Vector3.right * tor * 0.4f * torques[UnityEngine.Random.Range(0,torques.Length)] + Vector3.forward * tor * 0.4f * torques[UnityEngine.Random.Range(0,torques.Length)], ForceMode.Impulse);
		StartCoroutine(Slide());
		if(zombie){
			zombie.GetComponent<ToRagdollEnemy>().RagdollThis(_transform.forward * 3, 0, null, false, false);
			zombie.transform.parent = null;
		}
		Destroy(gameObject, 6);
	}

	IEnumerator Slide(){
		// 45 steps of 0.02 s keep pushing forward for about 0.9 s.
		for(int i = 0; i < 45;i++){
			rb.AddForce(_transform.forward * 11000);
			yield return new WaitForSeconds(.02f);
		}
	}

	IEnumerator CheckDist(){
		while(true){
			yield return new WaitForSeconds(.2f);
			if((_transform.position - curWP.position).sqrMagnitude < tolerance){
				if(randomWP){
					oldWP = curWP;
					// Removing the reached waypoint before drawing means it cannot be picked again
					// right away; it is re-added afterwards.
					wpList.Remove(curWP);
					curWP = wpList[UnityEngine.Random.Range(0,wpList.Count)];
					wpList.Add(oldWP);
					// About one arrival in four plays a random turn sound.
					if(UnityEngine.Random.Range(0,4)==0)
						aSource.PlayOneShot(turns[UnityEngine.Random.Range(0,turns.Length)]);
				} else{
					if(i == wps.Length - 1){
						i = 0;
						curWP = wps[0];
						if(UnityEngine.Random.Range(0,4)==0)
							aSource.PlayOneShot(turns[UnityEngine.Random.Range(0,turns.Length)]);
					} else{
						i++;
						curWP = wps[i];
						if(UnityEngine.Random.Range(0,4)==0)
							aSource.PlayOneShot(turns[UnityEngine.Random.Range(0,turns.Length)]);
					}
				}
			}
		}
	}
}
