using UnityEngine;

/// <summary>
/// Starts disabled; once the level enables it, moves its object to target over duration seconds
/// and disables itself.
/// </summary>
public class lvl11cutScene : MonoBehaviour
{
    public Transform target;
    public float duration = 3f;
    Vector3 startPos;
    float t;

    protected void OnEnable()
    {
        startPos = transform.position;
        t = 0;
    }

    protected void Update()
    {
        t += Time.deltaTime / duration;
        transform.position = Vector3.Lerp(startPos, target.position, t);
        if (t >= 1)
        {
            enabled = false;
        }
    }
}
