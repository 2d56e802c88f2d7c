/*
 * Moves a CharacterController each frame from axis input plus a separately integrated vertical
 * velocity, with a sphere check at GroundCheck deciding grounded state.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
    [SerializeField]
    private CharacterController CharacterController;
    [SerializeField]
    private Transform GroundCheck;
    [SerializeField]
    private float GroundDistance;
    [SerializeField]
    private LayerMask GroundMask;
    [SerializeField]
    private float speed = 12f;
    [SerializeField]
    private float gravity = -9.81f;
    [SerializeField]
    private float jump = 3f;
    private Vector3 velocity;
    private bool isGrounded;

    private void Update() {
        isGrounded = Physics.CheckSphere(GroundCheck.position, GroundDistance, GroundMask);
        if (isGrounded && velocity.y < 0) {
            // A small downward value keeps the controller pressed onto the ground instead of
            // resetting it to zero.
            velocity.y = -2f;
        }
        if (Main.Ref.Started) {
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");
            var move = transform.right * x + transform.forward * z;
            CharacterController.Move(speed * Time.deltaTime * move);
            if (isGrounded && Input.GetKey(KeyCode.Space)) {
                // From v² = 2gh: with jump 3 and gravity -9.81, v = sqrt(58.86) ≈ 7.67, which
                // rises about 3 units.
                velocity.y = Mathf.Sqrt(jump * -2f * gravity);
            }
        }
        velocity.y += gravity * Time.deltaTime;
        CharacterController.Move(velocity * Time.deltaTime);
    }
}
