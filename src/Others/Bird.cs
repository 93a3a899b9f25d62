/*
 * Flies a rigidbody through waypoints: its own starting position followed by the listed
 * transforms. When it is within the margin of the current waypoint on every axis, it turns toward
 * the next waypoint and sets its velocity to that heading at a constant speed. If isCircle is set,
 * it wraps from the last waypoint back to the first; otherwise it reverses and travels back along
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{
    [SerializeField]
    public List<Transform> transforms;
    public float speed = 20;
    public bool isCircle;
    List<Vector3> positions = new List<Vector3>();
    float posMargin = 0.1f;
    int posIndex;
    int increment = 1;

    
    Rigidbody rb;

    void Start()
    {
        positions.Add(transform.position);
        for (int i = 0; i < transforms.Count; i++)
        {
            positions.Add(transforms[i].position);
        }

        rb = GetComponent<Rigidbody>();
        // Adds half the distance covered in one physics step; at speed 20 with a 0.02 s step this
        // adds 0.2, giving a margin of 0.3.
        posMargin += speed * Time.fixedDeltaTime / 2;
    }
    
    void FixedUpdate()
    {
        if (IsCloseToPos())
        {
            GoToNextPos();
        }
    }

    private bool IsCloseToPos()
    {
        return transform.position.x < positions[posIndex].x + posMargin && transform.position.x > positions[posIndex].x - posMargin 
            && transform.position.y < positions[posIndex].y + posMargin && transform.position.y > positions[posIndex].y - posMargin
            && transform.position.z < positions[posIndex].z + posMargin && transform.position.z > positions[posIndex].z - posMargin;
    }

    private void GoToNextPos()
    {
        ChangeIndex();

        Quaternion rotation = Quaternion.LookRotation(positions[posIndex] - transform.position, transform.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1);

        rb.velocity = transform.forward * speed;
    }

    private void ChangeIndex()
    {
        if (posIndex == positions.Count - 1)
        {
            if (isCircle)
            {
                // Set to -1 so the increment that follows lands on index 0.
                posIndex = -1;
            }
            else
            {
                increment = -increment;
            }
        }
        if (!isCircle && increment == -1 && posIndex == 0)
        {
            increment = -increment;
        }
        posIndex += increment;
    }
}
