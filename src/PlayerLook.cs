using UnityEngine;

public class PlayerLook : MonoBehaviour
{
	[Tooltip("Degrees turned per unit of mouse movement")]
	[SerializeField] float mouseSensitivity = 1f;
	[Tooltip("The player's body, which mouse X turns")]
	[SerializeField] Transform playerBody;

	private float tilt = 0f;

	private void Update()
	{
		if (GameManager.instance.playerControlIsDisabled) { return; }

		// Mouse X turns the body; mouse Y tilts this camera, clamped to straight up and down.
		tilt = Mathf.Clamp(tilt - Input.GetAxis("Mouse Y") * mouseSensitivity, -90f, 90f);
		transform.localRotation = Quaternion.Euler(tilt, 0f, 0f);
		playerBody.Rotate(Vector3.up * Input.GetAxis("Mouse X") * mouseSensitivity);
	}
}
