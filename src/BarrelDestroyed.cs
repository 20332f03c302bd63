/*
 * Removes this barrel from BarrelManager when destroyed, except on application quit, when quitted
 * is set first.
 */
using UnityEngine;


public class BarrelDestroyed : MonoBehaviour
{
    bool quitted;
    void OnApplicationQuit()
    {
        quitted = true;
        Debug.Log("hdf");
    }

    void OnDestroy()
    {
        if (!quitted)
        {
            BarrelManager.Instance.RemoveBarrel(gameObject.transform);
        }
    }

}
