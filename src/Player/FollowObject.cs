/*
 * Keeps this object at a fixed offset from another object every frame.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public GameObject obj;
    public Vector3 deviation;

    void Start()
    {
        
    }

    void Update()
    {
        transform.position = obj.transform.position + deviation;
    }
}
