/*
 * Follows the Player-tagged object at the offset taken at Start, pinned to x = 0 and with its
 * height clamped between 5 and 10.
 */
using UnityEngine;

public class CameraMotor : MonoBehaviour
{
    private Transform lookAt;
    private Vector3 startOffset;
    private Vector3 moveVector;

    private void Start ()
    {
        lookAt = GameObject.FindGameObjectWithTag("Player").transform;
        startOffset = transform.position - lookAt.position;
    }
	void FixedUpdate ()
    {
        moveVector = lookAt.position + startOffset;

        //X
        moveVector.x = 0;
        //Y
        moveVector.y = Mathf.Clamp(moveVector.y, 5f, 10f);

        transform.position = moveVector;
    }
}
