/*
 * Turns the parent transform from accumulated mouse movement each physics step, with the cursor
 * hidden and locked.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{
    private Vector3 _LocalRotation = Vector3.zero;
	private Transform _XForm_Parent;

	void Start()
	{
		_XForm_Parent = transform.parent;
	}

	void FixedUpdate()
	{
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

		RotateCamera();
    }

    private void RotateCamera()
    {
        _LocalRotation.x += Input.GetAxis("Mouse X") * Controls.sensitivity;
        _LocalRotation.y -= Input.GetAxis("Mouse Y") * Controls.sensitivity;

        Quaternion QT = Quaternion.Euler(_LocalRotation.y, _LocalRotation.x, 0);
        // A lerp factor of 10 is clamped to 1, so the parent takes the target rotation at once.
        _XForm_Parent.rotation = Quaternion.Lerp(_XForm_Parent.rotation, QT, 10);
    }
}
