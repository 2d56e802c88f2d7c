/*
 * xUnit tests drive the example host: the constructor rebuilds the course with Scene before every
 * test. Each test sends typed lines to Run, then matches text in the returned report or reads
 * Game, Main.TryCount and the scene list directly. Frame counts become distances at 0.02 s a
 * frame.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests {
    private static float Height => Game.Player.transform.position.y;

    public GameTests() => Scene();

    [Fact]
    public void FlagHasItsForm() => Assert.True(Regex.IsMatch(Flag.getFlag(), @"^HCKR\{[ -~]{24}\}$"));

    [Fact]
    public void CourseStartsOnTheFirstKey() {
        Assert.Contains("Čas: 0.00 | tutorial: True | player: (0.00, 1.00, 0.00)", Run("5"));
        Assert.Contains("Čas: 0.02 | tutorial: False | player: (0.00, 1.00, 0.00)", Run("W"));
    }

    [Fact]
    public void PlayerWalksJumpsWhenGroundedAndFallsOffTheEdge() {
        Run("W");
        // The first W frame moves nothing, then ten frames reach 2.40 on x and z, 0.24 a frame.
        Assert.Contains("player: (2.40, 1.00, 2.40)", Run("10 W D"));
        Assert.InRange(Enumerable.Range(0, 60).Max(_ => { Run("Space"); return Height; }), 3.5f, 5f);
        Run("40 S");
        // Forty frames back from z 2.40 at 0.24 each end near z -7.2, past the ground's edge at z
        // -1.
        Assert.True(Height < 0);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCameraWithinNinetyDegrees() {
        Run("W");
        Run("mouse:45,100");
        Assert.Contains("player: (2.40, 1.00, 0.00) yaw 90 pitch 90", Run("10 W"));
    }

    [Fact]
    public void CheckpointBecomesTheRespawnAndPlaysOnce() {
        Assert.Contains("checkpoint: (0.00, 1.00, 16.50) | particles: 1, 0", Run("66 W"));
        Run("10 S");
        Assert.Contains("particles: 1, 0", Run("10 W"));
        new GameObject("Checkpoint").AddComponent<Checkpoint>().ID = 2;
        // A checkpoint whose ID 2 is already taken makes the next frame throw.
        Assert.Throws<ArgumentException>(() => Run(""));
    }

    [Fact]
    public void DeathAddsATryAndRespawnsANewPlayerAtTheCheckpoint() {
        // TryCount is static, so the test counts from its value here.
        var tries = Main.TryCount;
        Run("66 W");
        var old = Game.Player;
        Assert.Contains($"Počet pokusů: {tries + 1}", Run("R"));
        Assert.Contains("player: (0.00, 1.00, 16.50)", Run(""));
        Assert.DoesNotContain(old.gameObject, GameObject.scene);
        Run("40 D");
        // Forty frames to the side pass the ground's edge at x 5, and the idle frames then let the
        // player fall until a second try is counted.
        Run("80");
        Assert.Equal(tries + 2, Main.TryCount);
    }

    [Fact]
    public void BackspaceRestartsTheCourse() {
        Run("66 W");
        Run("R");
        Run("Backspace");
        Assert.Contains("Počet pokusů: 0 | Čas: 0.00 | tutorial: True | player: (0.00, 1.00, 0.00)", Run("5"));
    }

    [Fact]
    public void StopTimeFreezesTheTimer() {
        Run("W");
        Game.StopTime();
        Assert.Contains("Čas: 0.02", Run("10 W"));
    }

    [Fact]
    public void EscapeQuits() {
        Run("Escape");
        Assert.True(Application.quit);
    }
}
