/*
 * Runs the player's jump cycle through shared static flags. While the player is not jumping,
 * releasing the jump key with a preview target launches them toward it, and during the jump the
 * velocity is re-aimed at the target every frame. Touching the target on layer 3 or 6 possesses
 * it: the player moves onto it and stops, and the flags reset so the next preview starts from
 * there.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{

    public static bool isJumping = false;
    public static bool isJumpPreview = true;

    public GameObject cameraObj;
    public GameObject deerMeshs;
    float jumpSpeed = 15;
    Rigidbody rb;
    public static GameObject startingObj;
    

    void Start()
    {
        startingObj = GameObject.Find("Sphere Red");
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
		if (!isJumping)
		{
			if (!isJumpPreview)
			{
				isJumpPreview = true;
			}


			if (Input.GetKeyUp(Controls.jump) && isJumpPreview && JumpPreview.target != null)
			{
				isJumpPreview = false;
				JumpToTarget();
			}
		}
        else
        {
            JumpToTarget();
        }
    }

    private void JumpToTarget()
    {
		deerMeshs.SetActive(true);
        GetComponent<Collider>().enabled = true;

        if(!isJumping)
        {
			transform.position = transform.position - transform.up * 0.5f;
		}
		isJumping = true;
		Vector3 direction = (JumpPreview.target.transform.position - transform.position).normalized;
		rb.velocity = direction * jumpSpeed;
		transform.rotation = Quaternion.LookRotation(direction);
	}

    public void Possess(GameObject possessedObj)
    {
		// The collider stays off while the player rests on a possessed object and is switched back
		// on at launch.
		GetComponent<Collider>().enabled = false;

        transform.position = possessedObj.transform.position;
		rb.velocity = Vector3.zero;
        startingObj = possessedObj;

		deerMeshs.SetActive(false);
        isJumping = false;
        isJumpPreview = true;
        JumpPreview.UnGlow();
        JumpPreview.target = null;
	}

	private void OnTriggerEnter(Collider other)
	{

		if ((other.gameObject.layer == 3 || other.gameObject.layer == 6) && other.gameObject == JumpPreview.target)
        {
            Possess(other.gameObject);
		}
	}
}
