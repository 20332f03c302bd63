/*
 * Tracks player health in a static field, shared by all instances. It updates the health bar and
 * plays hurt or death animations and sounds. It lights the blood overlay panels on the side a hit
 * came from. Start must run before HealthReceived or InjectDamage, because it looks up the bar,
 * the panels, the parent Animator and the AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
/*
 * This script implements taking damage and death for player.
 */
 public class PlayerManager : MonoBehaviour {

	 public AudioClip[] deaths;
	 public AudioClip[] hurts;
	 AudioSource aSource;
    public static float max_health = 200;
    public static float health;
	GameObject []lives;
	Image bar;
	Transform _transform;
	Vector3 point;
	GameObject bloodDown;
	GameObject bloodUp;
	GameObject bloodLeft;
	GameObject bloodRight;
	BloodyScreen bdown ;
	BloodyScreen bup;
	BloodyScreen bright;
	BloodyScreen bleft;
	Animator anim;
	float hitTime;
	float hitTimeDelta = .5f;
	int currentHitState;
	int idleState;
	public bool invincible;
	public AudioClip collect;
	// Use this for initialization
	void Start () {
		// Health is reset to full every time a player object starts.
		health = max_health;
		lives = null;
		bar = GameObject.Find ("bar").GetComponent<Image> ();
		_transform = transform;
        bloodDown = GameObject.Find("BloodyScreenPnlDown");
        bloodUp = GameObject.Find("BloodyScreenPnlUp");
        bloodLeft = GameObject.Find("BloodyScreenPnlLeft");
        bloodRight = GameObject.Find("BloodyScreenPnlRight");
        
		bdown = bloodDown.GetComponent<BloodyScreen> ();
        bup = bloodUp.GetComponent<BloodyScreen>();
        bleft = bloodLeft.GetComponent<BloodyScreen>();
        bright = bloodRight.GetComponent<BloodyScreen>();
		anim = transform.parent.GetComponent<Animator> ();
		idleState = Animator.StringToHash ("Upper Layer.empty");
		aSource = GetComponent<AudioSource> ();
	}
	public void HealthReceived()
	{
		// Each pickup restores a quarter of max health, clamped to max. With max 200, health 180
		// becomes 200 and health 60 becomes 110.
		health = Mathf.Clamp (health + max_health/4, 0, max_health);
		bar.fillAmount = health / max_health;
		aSource.PlayOneShot (collect);
	}
    /// <summary>
    /// Returns true only when this hit brings health to 0 or below and the player is not
    /// invincible.
    /// </summary>
    public bool InjectDamage(Vector3 enemy, float damage) {
		health -= damage;
        
		// Hurt feedback plays at most once per 0.5 s. A killing blow gives no hurt feedback.
		if (health>0&&Time.time > hitTime) {
			// Layer 1's state is compared with "Upper Layer.empty". The damage animation is
			// triggered only when that layer is idle.
			if (anim.GetCurrentAnimatorStateInfo (1).fullPathHash == idleState) {
				anim.SetTrigger ("takingDamage");
			}
			aSource.PlayOneShot (hurts [Random.Range (0, hurts.Length)]);
			hitTime = Time.time + hitTimeDelta;
		}
        
        bar.fillAmount = health / max_health;
        // The enemy position is converted to player-local space. The signs of x and z then pick
        // the left or right side and the up or down panel.
        point = _transform.InverseTransformPoint(enemy);
        
        // Panels light only when neither the up nor the down panel is already on. A hit exactly on
        // x = 0 or z = 0 lights nothing.
        if (point.x < 0 && point.z > 0 && !bup.isOn && !bdown.isOn)
        {
            bup.TakingHit();
            bleft.TakingHit();
        }
        else if (point.x < 0 && point.z < 0 && !bdown.isOn && !bup.isOn)
        {
            bdown.TakingHit();
            bleft.TakingHit();
        }
        if (point.x > 0 && point.z > 0 && !bup.isOn && !bdown.isOn)
        {
            bup.TakingHit();
            bright.TakingHit();
        }
        else if (point.x > 0 && point.z < 0 && !bdown.isOn && !bup.isOn)
        {
            bdown.TakingHit();
            bright.TakingHit();
        }
        if (health <= 0)
        {
			// An invincible player is never reported as dead, even though health keeps falling
			// below 0.
			if (invincible) {
				return false;
			}
			GameObject.Find ("Main Camera").GetComponent<AudioSource> ().PlayOneShot (deaths [Random.Range (0, deaths.Length)]);
			anim.SetTrigger("die");
           
            return true;
        }
        return false;

    }
	void Deactivate()
	{
		lives [0].SetActive (false);
	}
}
