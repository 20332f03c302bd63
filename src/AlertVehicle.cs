/*
 * Reports a kill to the HelicopterRide component on the object named Copter.
 */
using UnityEngine;
public class AlertVehicle : MonoBehaviour
{
    void Start()
    {

    }

    public void AlertCopter()
    {
        GameObject.Find("Copter").GetComponent<HelicopterRide>().IncrKills();
    }

    void Update()
    {

    }
}
