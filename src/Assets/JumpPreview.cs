/*
 * Picks the jump target while a jump preview is active. A sphere cast along the camera's forward
 * direction gathers Platform and Enemy hits, and the valid hit closest to the view center becomes
 * the shared static target, tinted white. Each step first restores the previous target's colour,
 * so only the current target glows.
 */
using System;
using UnityEngine;

public class JumpPreview : MonoBehaviour
{
    public static GameObject target = null;
	public GameObject cursor;
	public static float maxDistance = 20;
    private static Color targetColor;

	void Start()
    {

	}

	void FixedUpdate()
    {
        if (!Jump.isJumpPreview)
        {
            cursor.SetActive(false);
            return;
		}
        else
        {
            cursor.SetActive(true);
        }

		UnGlow();

		int layerMask = LayerMask.GetMask("Platform", "Enemy");
		RaycastHit[] raycastHits = Physics.SphereCastAll(transform.position, 2, transform.forward, maxDistance + 20, layerMask);
		FindClosestToCenter(raycastHits);

		if (target != null)
        {
			Glow();
		}
	}

	private void FindClosestToCenter(RaycastHit[] raycastHits)
    {
		GameObject closest = null;
		float angle = Single.PositiveInfinity;

		foreach (RaycastHit raycastHit in raycastHits)
		{
			Vector3 targetPoint = raycastHit.transform.position;
			Vector3 startingPoint = transform.position;
			Vector3 startingObjPoint = Jump.startingObj.transform.position;

			// Rejects the starting object itself, hits farther than maxDistance from it, hits on
			// the camera's side of it (positive dot product), and hits with an Obstacle between it
			// and the target.
			if (raycastHit.transform.gameObject == Jump.startingObj
				|| Vector3.Distance(targetPoint, startingObjPoint) > maxDistance
				|| Vector3.Dot(startingObjPoint - startingPoint, startingObjPoint - targetPoint) > 0
				|| Physics.Raycast(startingObjPoint, targetPoint - startingObjPoint, Vector3.Distance(startingObjPoint, targetPoint), LayerMask.GetMask("Obstacle")))
			{
				continue;
			}

			// Zero when the target lies straight ahead; a target 90 degrees off-axis gives |0 - 1|
			// = 1.
			float currentAngle = Mathf.Abs(Vector3.Dot((targetPoint - transform.position).normalized, transform.forward) - 1);
			if (currentAngle < angle)
			{
				angle = currentAngle;
				closest = raycastHit.transform.gameObject;
			}
		}

		target = closest;
	}

	public static void UnGlow()
	{
		if (target != null && target.GetComponent<MeshRenderer>() != null)
		{
			target.GetComponent<MeshRenderer>().material.color = targetColor;
		}
	}

	private void Glow()
	{
		Material material = target.GetComponent<MeshRenderer>().material;
		if (material.color != Color.white)
		{
			targetColor = material.color;
			material.color = Color.white;
		}
	}
}
