using UnityEngine;
public class AlertVehicle : MonoBehaviour
{
    public AlertVehicle()
    {
    }

    void Start()
    {

    }

    /// <summary>
    /// Needs a scene object named "Copter" with HelicopterRide on it.
    /// </summary>
    public void AlertCopter()
    {
        GameObject.Find("Copter").GetComponent<HelicopterRide>().IncrKills();
    }

    void Update()
    {

    }
}
