/*
 * Provides a static death routine that respawns the player by possessing the object found by name
 * at start; entering a layer 7 trigger calls it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static GameObject spawn;

	static GameObject  player;
	static Jump jump;
    void Start()
    {
        spawn = GameObject.Find("Sphere Red");

        player = gameObject;
        jump = GetComponent<Jump>();
    }

    void Update()
    {
        
    }

    public static void Death()
    {
        Respawn();
    }

    static void Respawn()
    {
        jump.Possess(spawn);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 7)
        {
            Death();
        }
    }
}
