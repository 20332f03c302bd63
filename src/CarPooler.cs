using UnityEngine;

/// <summary>
/// Hands out traffic cars.
/// </summary>
public class CarPooler : MonoBehaviour
{
    public static CarPooler Instance;
    public GameObject[] cars;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A random car from cars, placed there and driving at speed.
    /// </summary>
    public void GiveCar(Vector3 position, Quaternion rotation, float speed, Transform parent)
    {
        GameObject car = Instantiate(cars[Random.Range(0, cars.Length)], position, rotation, parent);
        car.GetComponent<CarMove>().speed = speed;
    }
}
