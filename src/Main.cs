/*
 * Acts as the single game controller reached through Ref, tracking attempts, elapsed time and the
 * current respawn point, and replacing the player object on each death. Checkpoints register and
 * report to it and Player reports deaths. Update holds the clock and HUD until the first key
 * press. Ref is set in Awake, ahead of the Start calls of the scripts that use it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {
    private const bool CHECKPOINT_CHEAT = false;

    [SerializeField]
    public GameObject PlayerPrefab;
    [SerializeField]
    public Vector3 OriginalSpawn;
    [SerializeField]
    public float dieY;

    public static Main Ref { get; private set; }
    [SerializeField]
    public Player Player;
    public static int TryCount { get; private set; }
    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI timeText;

    private float time;
    private bool stopTime;
    [SerializeField]
    public Vector3 LastCheckPoint;
    [SerializeField]
    public Quaternion LastCheckPointRotation;

    [SerializeField]
    private GameObject tutorialCanvas;
    private bool reseted;
    public bool Started;

    private Dictionary<int, Checkpoint> checkpoints = new Dictionary<int, Checkpoint>();

    private void Awake() {
        Application.targetFrameRate = 120;
        Ref = this;
        RefreshTexts();
        Cursor.lockState = CursorLockMode.Locked;
        LastCheckPoint = OriginalSpawn;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            EndGame();
            return;
        }
        if (!Started) {
            if (!Input.anyKeyDown) {
                return;
            }
            Started = true;
            tutorialCanvas.SetActive(false);
        }
        // The reseted flag skips one frame of time after Restart, so the clock starts from zero.
        if (!stopTime && !reseted) {
            time += Time.deltaTime;
        }
        reseted = false;

        if (Input.GetKeyDown(KeyCode.Backspace)) {
            Restart();
            return;
        }
        RefreshTexts();
    }

    public void RegisterCheckpoint(Checkpoint checkpoint, int ID) {
        // Dictionary.Add throws when an ID is registered twice.
        checkpoints.Add(ID, checkpoint);
    }

    public void CheckpointReached(Checkpoint checkpoint) {
        LastCheckPoint = checkpoint.SpawnLocation;
        LastCheckPointRotation = checkpoint.Rotation;
    }

    public void Die() {
        // TryCount is static, so it is shared across Main instances and only reset in Restart.
        TryCount++;
        Respawn();
    }

    public void Respawn() {
        Destroy(Player.gameObject);
        // The new player's Start reassigns Main.Player, so the next respawn destroys the current
        // object.
        Instantiate(PlayerPrefab, LastCheckPoint, LastCheckPointRotation);
    }

    private void RefreshTexts() {
        scoreText.text = $"Počet pokusů: {TryCount}";
        timeText.text = $"Čas: {time:n2}";
    }

    public void EndGame() {
        Application.Quit();
    }

    public void Restart() {
        time = 0;
        stopTime = false;
        reseted = true;
        Started = false;
        tutorialCanvas.SetActive(true);
        TryCount = 0;
        LastCheckPoint = OriginalSpawn;
        LastCheckPointRotation = Quaternion.identity;
        Respawn();
        RefreshTexts();
    }

    public void StopTime() {
        stopTime = true;
    }
}
