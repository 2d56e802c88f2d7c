// The example host: does Unity's part, laying out the course and running frames from typed lines.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Clearing the static scene, quit flag and held keys lets each test rebuild the course with
/// nothing left over from the one before.
/// </summary>
public static class Program {
    public static Main Game;
    private static TextMeshProUGUI score, time;
    private static GameObject tutorial;
    /// <summary>
    /// One effect per checkpoint, z 15 first, so the report lists play counts in that order.
    /// </summary>
    private static ParticleSystem[] particles;

    private static void Main() {
        Scene();
        // Quit is checked before each read, so no line after the one whose frame quits gets read.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;) {
            Console.WriteLine(Run(line));
        }
        if (Application.quit) {
            Console.WriteLine("Quit.");
        }
    }

    // Sets [SerializeField] fields by name, as Unity's scene loader does.
    private static T Set<T>(T script, params object[] fields) {
        // Arguments alternate field name and value; an odd count throws IndexOutOfRangeException.
        for (var i = 0; i < fields.Length; i += 2) {
            typeof(T).GetField((string)fields[i], UnityEngine.Object.Members).SetValue(script, fields[i + 1]);
        }
        return script;
    }

    public static void Scene() {
        // Clearing the static scene, quit flag and held keys lets each test rebuild the course
        // with nothing left over from the one before.
        GameObject.scene.Clear();
        Application.quit = false;
        Input.held.Clear();
        // Its top is at y 0, and it spans x -5 to 5 and z -1 to 49; layer 8 is the bit that
        // GroundMask 1 << 8 selects.
        var ground = new GameObject("Ground") { layer = 8, transform = { position = new(0, -0.5f, 24) } };
        ground.AddComponent<Collider>().size = new(10, 1, 50);

        var prefab = new GameObject("Player") { tag = "Player", activeSelf = false };
        prefab.AddComponent<Player>();
        var feet = new GameObject("GroundCheck") { transform = { parent = prefab.transform, localPosition = new(0, -1, 0) } };
        Set(prefab.AddComponent<PlayerMovement>(), "CharacterController", Set(prefab.AddComponent<CharacterController>(), "size", new Vector3(1, 2, 1)),
            "GroundCheck", feet.transform, "GroundDistance", 0.4f, "GroundMask", (LayerMask)(1 << 8));
        var camera = new GameObject("Camera") { transform = { parent = prefab.transform, localPosition = new(0, 0.6f, 0) } };
        Set(camera.AddComponent<PlayerRotation>(), "PlayerTransform", prefab.transform);

        UnityEngine.Object.Instantiate(prefab, new(0, 1, 0), Quaternion.identity);
        Game = Set(new GameObject("Main").AddComponent<Main>(), "OriginalSpawn", new Vector3(0, 1, 0), "dieY", -10f,
            "LastCheckPointRotation", Quaternion.identity, "scoreText", score = new(), "timeText", time = new(),
            "tutorialCanvas", tutorial = new GameObject("Tutorial"), "PlayerPrefab", prefab);

        particles = new[] { 15f, 30f }.Select((z, i) => {
            var checkpoint = new GameObject("Checkpoint") { transform = { position = new(0, 1, z) } };
            Set(checkpoint.AddComponent<Collider>(), "size", new Vector3(10, 2, 1), "isTrigger", true);
            var effect = checkpoint.AddComponent<ParticleSystem>();
            // IDs 1 and 2 come from the array index; each trigger is 1 deep, so the first spans z
            // 14.5 to 15.5.
            Set(checkpoint.AddComponent<Checkpoint>(), "ID", i + 1, "offset", new Vector3(0, 0, 1.5f), "particles", effect);
            return effect;
        }).ToArray();
    }

    // A line: an optional count of frames, the keys held and mouse:X,Y.
    public static string Run(string line) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A leading number is the frame count: '5' runs five frames with no keys, a blank line
        // runs one, and zero or less runs none.
        var repeat = int.TryParse(words.FirstOrDefault(), out var frames);
        var keys = new List<KeyCode>();
        var mouse = new float[2];
        foreach (var word in words.Skip(repeat ? 1 : 0)) {
            if (word.StartsWith("mouse:")) {
                mouse = word[6..].Split(',').Select(float.Parse).ToArray();
            } else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key)) {
                keys.Add(key);
            } else {
                return $"Unknown key: {word}";
            }
        }
        // The same keys are held for every repeat, so GetKeyDown sees a press only in the first
        // frame, and not at all if the previous line held them too.
        for (var i = 0; i < (repeat ? frames : 1) && !Application.quit; i++) {
            PlayerLoop.Frame(0.02f, keys, mouse[0], mouse[1]);
        }
        var player = Game.Player.transform;
        // The camera is the last child, unless the player was destroyed in this frame.
        var camera = player.children.LastOrDefault() ?? player;
        string Show(Vector3 v) => $"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})";
        // Yaw is the heading from +z toward +x, so forward (1, 0, 0) gives 90; pitch is the asin
        // of the camera's forward y.
        return $"{score.text} | {time.text} | tutorial: {tutorial.activeSelf} | player: {Show(player.position)}"
            + $" yaw {MathF.Atan2(player.forward.x, player.forward.z) * 180 / MathF.PI:0} pitch {MathF.Asin(camera.forward.y) * 180 / MathF.PI:0}"
            + $" | checkpoint: {Show(Game.LastCheckPoint)} | particles: {string.Join(", ", particles.Select(p => p.plays))}";
    }
}
