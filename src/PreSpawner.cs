/*
 * Fills the road behind the spawner with random pooled cars at start. It steps its own transform
 * backwards and rolls a spawn chance at each step.
 */
using UnityEngine;

public class PreSpawner : MonoBehaviour {
	public float distOrig;
	float dist;
	/// <summary>
	/// The static value is shared by every spawner. A value of 30 gives about a 1-in-30 chance per
	/// step, because Random.Range(0, prob) returns 0 to prob - 1.
	/// </summary>
	public static int prob = 30;
	float rotSpeed;
	float stop;
	float start;
	float rotSpeed2;
	Transform trans;
	public float speed;
	bool rotate;
	// Use this for initialization
	void Start () {
		trans = transform;
		GetComponent<MeshRenderer> ().enabled = false;
	
		// Each step moves 15 units along world -Z but adds 10 to dist. For example, distOrig 30
		// gives 3 steps and 45 units of travel. The spawner object ends up displaced.
		while (distOrig > dist) {
			if (Random.Range (0, prob) == 0) {

				CarPooler.Instance.GiveCar (trans.position,trans.rotation,speed,null);
			}
			trans.Translate (-Vector3.forward * 15, Space.World);
			dist += 10;
		}
	}
}
