/*
 * Stops and respawns the player when they enter this trigger, unless isDisabled has been set, for
 * example by DeactivateKillOnContact.
 */
using UnityEngine;

public class KillOnContact : MonoBehaviour
{
	public bool isDisabled;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Player>() != null && isDisabled == false)
        {
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
			Player.Death();
		}
    }
}
