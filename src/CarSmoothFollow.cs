using UnityEngine;

/// <summary>
/// The third-person camera (CAMERA_MODE.TOP_BACK): follows the target from behind and above, its
/// height and turn easing toward the target's as CameraAttacher eases its height.
/// </summary>
public class CarSmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;

	void LateUpdate ()
	{
		if (!target)
			return;

		float currentRotationAngle = Mathf.LerpAngle (this.transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float currentHeight = Mathf.Lerp (this.transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);

		// Behind the target along its turned forward axis, at the eased height.
		Vector3 behind = target.position - Quaternion.Euler (0, currentRotationAngle, 0) * Vector3.forward * distance;
		transform.position = new Vector3 (behind.x, currentHeight, behind.z);

		transform.LookAt (target.position);
	}
}
