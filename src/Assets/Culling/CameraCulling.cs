/*
 * Fades every mesh between the camera and the player to 0.2 alpha each physics step, after
 * restoring the objects faded in the previous step. It reads jump state from Jump: during a jump
 * preview, the starting object is skipped by the player ray and is faded only if the camera's
 * center ray hits it within the preview range. Faded objects go into a list, so the next step can
 * set them back to full alpha and clear it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraCulling : MonoBehaviour
{
	private GameObject player;
	List<GameObject> transparentObjs = new List<GameObject>();
	
    void Start()
    {
		player = FindObjectOfType<Player>().gameObject;
	}

    private void FixedUpdate()
    {
		// Restoring first means an object that no longer blocks the view regains full alpha on the
		// next step.
		UnTransparent();

		Vector3 direction = player.transform.position - transform.position;
		float distance = Vector3.Distance(player.transform.position, transform.position);
		RaycastHit[] raycastHits = Physics.RaycastAll(transform.position, direction, distance);
		foreach(RaycastHit raycastHit in raycastHits)
		{
			if(!raycastHit.transform.gameObject.GetComponent<Player>() && (!Jump.isJumpPreview || raycastHit.transform.gameObject != Jump.startingObj))
            {
				MakeTransparent(raycastHit.transform.gameObject);
            }
		}
		if (Jump.isJumpPreview && CenterOfCameraHitsStartingObj())
		{
			MakeTransparent(Jump.startingObj);
		}
	}

	private bool CenterOfCameraHitsStartingObj()
    {
		foreach (RaycastHit raycastHit in Physics.RaycastAll(transform.position, transform.forward, JumpPreview.maxDistance))
		{
			if (raycastHit.transform.gameObject == Jump.startingObj)
            {
				return true;
            }
		}
		return false;
	}
	private void MakeTransparent(GameObject obj)
	{
		if (obj.GetComponent<MeshRenderer>() == null)
		{
			return;
		}
		Color color = obj.GetComponent<MeshRenderer>().material.color;
		color.a = 0.2f;
		obj.GetComponent<MeshRenderer>().material.color = color;
		transparentObjs.Add(obj);
	}
	private void UnTransparent()
	{
		foreach (GameObject transparentObj in transparentObjs)
		{
			// Skips objects destroyed since they were faded.
			if (transparentObj != null)
			{
				Color color = transparentObj.GetComponent<MeshRenderer>().material.color;
				color.a = 1;
				transparentObj.GetComponent<MeshRenderer>().material.color = color;
			}
		}
		transparentObjs.Clear();
	}
}
