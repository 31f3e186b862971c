/*
 * Follows a target found by tag. Each LateUpdate it eases its yaw and height toward the target's,
 * places itself distance units behind the target along that yaw, then looks at the target.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

    public static PlayerCamera i;

    public Transform target;
    public float distance = 3.5f;
    public float height = 1.5f;
    public float heightDamping = 2f;
    public float rotationDamping = 7f;

    void Awake (){
		i = this;
	}

	void Start () {
		// FindWithTag returns null when nothing carries the CameraTarget tag, and reading
		// transform on that null throws.
		target = GameObject.FindWithTag ("CameraTarget").transform;
	}

	void LateUpdate () {
		// Once the player's y drops below -1.5 the camera stops moving, so it holds its last view
		// instead of tracking the fall.
		if (!target || Player.i.player.transform.position.y < -1.5f) {
			return;
		}
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;

		// The height is overwritten with the eased value, so only x and z come from the offset
		// behind the target.
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);

		transform.LookAt (target);
	}

    public void ResetCamera () {
        transform.eulerAngles = new Vector3 (26, 0, 0);
    }
}
