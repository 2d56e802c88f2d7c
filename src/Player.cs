/*
 * Becomes Main's current player and triggers Die on R or falling below dieY.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    private void Start() {
        Main.Ref.Player = this;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.R) || transform.position.y < Main.Ref.dieY) {
            Main.Ref.Die();
        }
    }
}
