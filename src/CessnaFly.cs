using UnityEngine;

/// <summary>
/// A plane flying straight on; once hit it tips its nose down and dives.
/// </summary>
public class CessnaFly : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Degrees per second that the nose goes down once hit, until it points diveAngle down.
    /// </summary>
    public float pitchSpeed = 20f;
    public float diveAngle = 60f;
    Transform trans;
    bool goingDown;
    float pitched;

    void Start()
    {
        trans = transform;
    }

    void Update()
    {
        trans.Translate(Vector3.forward * speed * Time.deltaTime);
        if (goingDown && pitched < diveAngle)
        {
            float step = pitchSpeed * Time.deltaTime;
            trans.Rotate(Vector3.right * step);
            pitched += step;
        }
    }

    /// <summary>
    /// Only the first call counts.
    /// </summary>
    public void GoingDown(Vector3 hitPoint)
    {
        goingDown = true;
    }
}
