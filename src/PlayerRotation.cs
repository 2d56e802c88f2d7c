/*
 * Mouse-look: vertical input pitches this transform within ±90°, while horizontal input yaws the
 * player body around world up.
 */
using UnityEngine;

public class PlayerRotation : MonoBehaviour {
    [SerializeField]
    private Transform PlayerTransform;
    [SerializeField]
    private float Sensitivity = 100f;
    private float xRotation = 0f;

    private void Update() {
        float mouseX = Input.GetAxis("Mouse X") * Sensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * Sensitivity * Time.deltaTime;

        // Subtracting makes moving the mouse up tilt the view upward.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        PlayerTransform.RotateAround(PlayerTransform.position, Vector3.up, mouseX);
    }
}
