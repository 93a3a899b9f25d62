/*
 * Turns this object about the vertical axis, 0.3 degrees per physics step, until its back faces
 * the player within 5 degrees.
 */
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
	private float rotationSpeed = 0.3f;
	private GameObject player;

    void Start()
    {
		player = FindObjectOfType<Player>().gameObject;
	}

    void FixedUpdate()
    {
		Vector3 dir = player.transform.position - transform.position;		
		// Flattens the direction so that only the horizontal offset counts.
		dir = new Vector3(dir.x, 0, dir.z);

		float angle = Vector3.SignedAngle(dir, -transform.forward, Vector3.up);

		if(angle > 5)
        {
			transform.Rotate(Vector3.up, rotationSpeed);
		} else if(angle < -5)
        {
			transform.Rotate(Vector3.up, -rotationSpeed);
		}
	}
}
