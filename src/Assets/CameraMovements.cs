/*
 * Coroutine that slides this object along its forward direction over 50 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovements : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public IEnumerator MoveForward(float distance)
	{
        for(int i = 0; i < 50; i++)
        {
            // A distance of 10 moves 0.2 units per frame.
            transform.position += transform.forward * distance / 50;
            yield return null;
        }
    }
}
