using UnityEngine;

// A glowing ring of the table view that turns slowly (the tutorials switch the camera's rings off).
public class EnergyRing : MonoBehaviour
{
    public float degreesPerSecond = 30;

    void Update()
    {
        transform.Rotate(Vector3.forward, degreesPerSecond * Time.deltaTime);
    }
}
