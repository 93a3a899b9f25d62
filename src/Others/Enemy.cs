/*
 * Hides this enemy when the player leaves its trigger while it is the jump's starting object.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

	private void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<Player>() != null && Jump.startingObj == gameObject)
        {
			gameObject.SetActive(false);
        }
	}
}
