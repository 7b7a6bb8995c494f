using UnityEngine;

// The table camera: it glides each frame towards desiredPosition/desiredRotation (the tutorials point it at
// parts of the table) and holds the ZoomCard that shows a card close up.
public class MainCamera : MonoBehaviour
{
    public ZoomCard zoomCard;
    public Vector3 desiredPosition;
    public Quaternion desiredRotation;

    private Vector3 defaultPosition;
    private Quaternion defaultRotation;

    void Start()
    {
        defaultPosition = desiredPosition = transform.position;
        defaultRotation = desiredRotation = transform.rotation;
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, desiredPosition) > 0.001f)
        {
            transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * 4);
        }
        if (Quaternion.Angle(transform.rotation, desiredRotation) > 0.001f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * 4);
        }
    }

    public void moveToDefault()
    {
        desiredPosition = defaultPosition;
        desiredRotation = defaultRotation;
    }
}
