/*
 * Records this trigger's spawn point and rotation in Main as the respawn location when the player
 * enters, then plays particles; IDs other than -1 register it with Main at Start.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
    [SerializeField]
    private Vector3 offset;
    public Vector3 SpawnLocation => transform.position + offset;
    [SerializeField]
    private Quaternion rotation = Quaternion.identity;
    public Quaternion Rotation => rotation;
    [SerializeField]
    private ParticleSystem particles;
    public int ID = -1;
    private void Start() {
        if (ID != -1) {
            Main.Ref.RegisterCheckpoint(this, ID);
        }
    }
    private void OnTriggerEnter(Collider collider) {
        // Entering a checkpoint whose spawn is already the active one does nothing.
        if (collider.gameObject.CompareTag("Player") && Main.Ref.LastCheckPoint != SpawnLocation) {
            Main.Ref.CheckpointReached(this);
            particles.Play();
        }
    }
}
