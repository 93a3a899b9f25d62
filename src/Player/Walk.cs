/*
 * An empty behaviour; neither hook does anything.
 */
using UnityEngine;

public class Walk : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
