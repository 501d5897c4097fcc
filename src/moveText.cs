/*
 * Moves its object along x by speed world units each frame, so the pace depends on frame rate, and
 * puts it back at x = start once x is at dif or less.
 */
using UnityEngine;

public class moveText : MonoBehaviour
{

    public float speed;
    public float start;
    Vector3 movePos;
    public float dif = 0.5f;
    public float deltaX = -8;

    // Use this for initialization
    void Start()
    {
        movePos = new Vector3(transform.position.x + deltaX, transform.position.y, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(speed, 0, 0);
        if (transform.position.x <= dif)
        {
            transform.position = new Vector3(start, transform.position.y, transform.position.z);
        }
    }
}
