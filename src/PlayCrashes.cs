using UnityEngine;

/// <summary>
/// One shared audio source for prop crashes, and the zombies' growl and attack clips.
/// </summary>
public class PlayCrashes : MonoBehaviour
{
    public static PlayCrashes Instance;
    public AudioClip[] propFalls;
    public AudioClip[] zRandoms;
    public AudioClip[] zAttacks;
    AudioSource aSource;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Moves the audio source to the prop and plays a random fall clip there.
    /// </summary>
    public void PlayPropFall(Vector3 position)
    {
        transform.position = position;
        aSource.PlayOneShot(propFalls[Random.Range(0, propFalls.Length)]);
    }

    public AudioClip GiveZRandom()
    {
        return zRandoms[Random.Range(0, zRandoms.Length)];
    }

    public AudioClip GiveZAttack()
    {
        return zAttacks[Random.Range(0, zAttacks.Length)];
    }
}
