/*
 * Disables the linked KillOnContact once the player enters this trigger; nothing here turns it
 * back on.
 */
using UnityEngine;

public class DeactivateKillOnContact : MonoBehaviour
{
	public KillOnContact killOnContact;
	
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Player>() != null)
		{
			killOnContact.isDisabled = true;
		}
	}
}
