using UnityEngine;

// Circles this object around a point (the card's "in stack" particles around their card).
public class RotateAround : MonoBehaviour {

    public Transform point;
    public float degreesPerSecond = 180;

    void Update() {
        if (point == null)
            return;
        Quaternion turn = Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime, point.up);
        transform.position = point.position + turn * (transform.position - point.position);
    }
}
