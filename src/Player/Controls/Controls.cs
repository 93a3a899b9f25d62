/*
 * Holds static input settings: the jump key and mouse sensitivity.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    public static KeyCode jump = KeyCode.Mouse0;
    public static float sensitivity = 5;

    void Start()
    {
        
    }

    void Update()
    {

    }
}
