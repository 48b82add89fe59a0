/*
 * Eases the camera toward the target on x only, keeping the offset recorded at start, while y and
 * z stay where they are.
 */
using UnityEngine;

public class CamerFollow_P : MonoBehaviour
{
    public Transform target;
    public float speed = 2.0f;

    private Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }
    void FixedUpdate()
    {
        Vector3 newPos = Vector3.Lerp(transform.position, offset + target.position,
            Time.fixedDeltaTime * speed);

        newPos.y = transform.position.y;
        newPos.z = transform.position.z;

        transform.position = newPos;
    }
}
