/*
 * Plays the example level through Program.Start and Program.Run. Each test checks the status line,
 * parsed into keys, or components found by name. Play starts a fresh level, while Run goes on with
 * the current one. The engine and the game keep static state, so the assembly attribute turns off
 * parallel runs. A frame is 0.02 s, so wait 50 is one second of game time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's level through the player loop, one test a job of the game.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Silences Debug.Log and the scene manager's error for a missing build index, which the
        // dev mode test provokes.
        Console.SetError(TextWriter.Null);
    }

    static Dictionary<string, string> Play(bool dev, params string[] commands)
    {
        Program.Start(dev);
        return Run(commands);
    }

    /// <summary>
    /// Runs the commands and returns the last status line as key and value.
    /// </summary>
    static Dictionary<string, string> Run(params string[] commands)
    {
        string status = "";
        foreach (var command in commands)
        {
            status = Program.Run(command);
        }
        // Each pair is split at '=', so every status value must be free of spaces and '='.
        return status.Split(' ').Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void Walk_MovesFiveUnitsASecond_FacingOneAxisWithHorizontalWinning()
    {
        // Both axes held for 50 frames move the player 5 units on each axis (50 × 0.02 × 5 = 5),
        // so the diagonal is not scaled down. With both held, lastMovement keeps only the
        // horizontal; once horizontal is released, it keeps the vertical.
        Assert.Equal("5.00,5.00", Play(false, "hold Horizontal 1", "hold Vertical 1", "wait 50")["pos"]);
        Assert.Equal(new Vector2(1f, 0f), Get<Player>("Player").lastMovement);
        Run("hold Horizontal 0", "wait 1");
        Assert.Equal(new Vector2(0f, 1f), Get<Player>("Player").lastMovement);
    }

    [Fact]
    public void Oxygen_DrainsASecond_FasterWhenRapid_ThenCostsHealthAtZero()
    {
        // Oxygen is set after one frame, once the scripts' Start has run. Each 52-frame wait is
        // just over a second. The expected drops are 1 at the normal rate, 2 after
        // FastOxygenDecrease, and 1 again after NormalOxygenDecrease.
        Play(false, "wait 1");
        var player = Get<Player>("Player");
        player.currentOxygen = 0.5f;
        var status = Run("wait 52");
        Assert.Equal("0.00", status["oxygen"]);
        Assert.Equal("9.75", status["health"]);
        player.currentOxygen = 20f;
        Assert.Equal("19.00", Run("wait 52")["oxygen"]);
        player.FastOxygenDecrease();
        Assert.Equal("17.00", Run("wait 52")["oxygen"]);
        player.NormalOxygenDecrease();
        Assert.Equal("16.00", Run("wait 52")["oxygen"]);
    }

    [Fact]
    public void Turrets_FireEveryThreeSeconds_AndEachHitCostsOneHealth()
    {
        // No shot exists by frame 150 of the level, and one per turret appears within the next two
        // frames. Fifty frames later both have hit the player: 10 - 2 × 1 = 8. The next pair comes
        // within 110 more frames.
        Assert.Equal("0", Play(false, "wait 150")["projectiles"]);
        Assert.Equal("2", Run("wait 2")["projectiles"]);
        var status = Run("wait 50");
        Assert.Equal("0", status["projectiles"]);
        Assert.Equal("8.00", status["health"]);
        Assert.Equal("2", Run("wait 110")["projectiles"]);
    }

    [Fact]
    public void Death_StopsPlayerMusicAndTurrets_ThenTheClipReloadsTheLevel()
    {
        Play(false, "wait 1");
        // At 1 health the first turret hit is expected to kill. While dead, the player stays still
        // with the axis held, and the turret's cooldown stays frozen.
        Get<Player>("Player").currentHealth = 1f;
        var status = Run("wait 200");
        Assert.Equal("True", status["dead"]);
        Assert.Equal("False", status["playing"]);
        Assert.Contains("DeathAnimation", Get<Animator>("Player").triggers);
        Assert.True(Get<AudioSource>("Death Sound").isPlaying);
        float timer = Get<Turret>("Turret").turretCooldownTimer;
        Assert.Equal(status["pos"], Run("hold Horizontal 1", "wait 10")["pos"]);
        Assert.Equal(timer, Get<Turret>("Turret").turretCooldownTimer);
        // The waits after the death give DeathClip its second of the trigger. DeathFinished is
        // then expected to bring back a fresh level, with full health, full oxygen and music
        // playing.
        status = Run("hold Horizontal 0", "wait 50");
        Assert.Equal("False", status["dead"]);
        Assert.Equal("10.00", status["health"]);
        Assert.Equal("20.00", status["oxygen"]);
        Assert.Equal("True", status["playing"]);
    }

    [Fact]
    public void TimeSwitch_ShowsThePastForFiveSeconds_ThenCoolsDownForTwo()
    {
        // One frame after the press, the past shows and the rewind bar reads 5 - 0.02 = 4.98 of 5,
        // with both turrets off. The next 240 frames keep the past and leave oxygen full.
        var status = Play(false, "press SwitchTime");
        Assert.Equal("past", status["period"]);
        Assert.Equal("4.98/5.00", status["rewind"]);
        Assert.Equal("off,off", status["turrets"]);
        var level = Get<LevelController>("Level Controller");
        Assert.True(level.pastLevel.active && !level.presentLevel.active);
        status = Run("wait 240");
        Assert.Equal("past", status["period"]);
        Assert.Equal("20.00", status["oxygen"]);
        // Fifteen more frames pass the five seconds. After the press the present must show, with
        // the bar's maximum at 2. A press 100 frames (two seconds) later brings the past back.
        status = Run("wait 15", "press SwitchTime");
        Assert.Equal("present", status["period"]);
        Assert.Equal("on,on", status["turrets"]);
        Assert.True(level.presentLevel.active && !level.pastLevel.active);
        Assert.EndsWith("/2.00", status["rewind"]);
        Assert.Equal("past", Run("wait 100", "press SwitchTime")["period"]);
    }

    [Fact]
    public void TurretSwitch_TurnsItsTurretsOff_AndOnWithTheirCooldownRestarted()
    {
        // One frame of walking up gives the player a vertical lastMovement before the stop and the
        // press. The 200-frame check is longer than the 150-frame firing period.
        var status = Play(false, "hold Vertical 1", "wait 1", "hold Vertical 0", "wait 50", "press Interact");
        Assert.Equal("off,off", status["turrets"]);
        Assert.Equal("off", status["switch"]);
        Assert.True(Get<SpriteRenderer>("Turret Switch Off").enabled);
        Assert.False(Get<SpriteRenderer>("Turret Switch").enabled);
        Assert.Equal("0", Run("wait 200")["projectiles"]);
        status = Run("press Interact");
        Assert.Equal("on,on", status["turrets"]);
        Assert.Equal("on", status["switch"]);
        Assert.True(Get<SpriteRenderer>("Turret Switch").enabled);
        // Within 0.05 of three seconds, so the cooldown was restarted when the switch came back
        // on. Entering the past and then pressing Interact leaves the switch and the turrets off.
        Assert.Equal(3f, Get<Turret>("Turret").turretCooldownTimer, 0.05f);
        status = Run("press SwitchTime", "press Interact", "wait 1");
        Assert.Equal("off", status["switch"]);
        Assert.Equal("off,off", status["turrets"]);
    }

    [Fact]
    public void Puzzle_DoorOpensWhileTheSymbolIsSolvedAndTheLeverOn()
    {
        // Two presses facing the symbol step it to 2, the correct index, but the door stays shut
        // until the lever is on. Toggling the lever shuts and reopens the door. Two more presses
        // wrap the symbol past the fourth sprite to 0.
        var status = Play(false, "hold Horizontal -1", "wait 1", "hold Horizontal 0", "press Interact", "press Interact", "wait 1");
        Assert.Equal("2", status["symbol"]);
        Assert.Equal("True", status["solved"]);
        Assert.Equal("shut", status["door"]);
        status = Run("hold Horizontal 1", "wait 1", "hold Horizontal 0", "press Interact", "wait 1");
        Assert.Equal("on", status["lever"]);
        Assert.Equal("open", status["door"]);
        Assert.Equal("shut", Run("press Interact", "wait 1")["door"]);
        Assert.Equal("open", Run("press Interact", "wait 1")["door"]);
        status = Run("hold Horizontal -1", "wait 1", "hold Horizontal 0", "press Interact", "press Interact", "wait 1");
        Assert.Equal("0", status["symbol"]);
        Assert.Equal("shut", status["door"]);
        var symbol = Get<Symbol>("Symbol");
        Assert.Same(symbol.SymbolArray[0], Get<SpriteRenderer>("Symbol").sprite);
    }

    [Fact]
    public void Cube_IsDraggedAtAQuarterOfTheSpeed_UntilTheNextInteract()
    {
        var status = Play(false, "wait 1", "press Interact");
        Assert.Equal("False", status["dragging"]);
        status = Run("hold Vertical -1", "wait 1", "hold Vertical 0", "press Interact");
        Assert.Equal("True", status["dragging"]);
        Assert.True(Get<AudioSource>("Drag Sound").isPlaying);
        // Dragging moves at a quarter of the walk speed: 40 × 0.02 × 5 × 0.25 = 1 unit. The cube
        // moves the same 1 unit and keeps its offset.
        status = Run("hold Horizontal 1", "wait 40");
        Assert.Equal("1.00,-0.10", status["pos"]);
        Assert.Equal("1.00,-1.50", status["cube"]);
        // The cube stays where it was released. The axis is still held during the press's frame
        // and 10 more, and the player is expected at 2.03.
        status = Run("press Interact", "wait 10");
        Assert.Equal("False", status["dragging"]);
        Assert.Equal("1.00,-1.50", status["cube"]);
        Assert.Equal("2.03,-0.10", status["pos"]);
    }

    [Fact]
    public void Pickups_FillTheirBar_PlayTheSound_AndLeaveTheScene()
    {
        Play(false, "wait 1");
        var player = Get<Player>("Player");
        player.currentHealth = 5f;
        player.currentOxygen = 5f;
        // Pressing Interact by each pack refills that bar to its maximum, 10 health and 20 oxygen.
        // The pack is destroyed at the end of the frame and is no longer found.
        var status = Run("hold Horizontal 1", "wait 15", "hold Horizontal 0", "press Interact", "wait 1");
        Assert.Equal("10.00", status["health"]);
        Assert.Equal(10f, player.currentHealth);
        Assert.True(Get<AudioSource>("Pick Up Sound").isPlaying);
        Assert.Null(GameObject.Find("Health Pack"));
        status = Run("hold Horizontal -1", "wait 30", "hold Horizontal 0", "press Interact", "wait 1");
        Assert.Equal("20.00", status["oxygen"]);
        Assert.Equal(20f, player.currentOxygen);
        Assert.Null(GameObject.Find("Oxygen Pack"));
    }

    [Fact]
    public void PauseMenu_StopsTime_SetsEveryVolume_AndQuits()
    {
        var status = Play(false, "wait 1", "press Escape", "hold Horizontal 1", "wait 10");
        Assert.Equal("True", status["paused"]);
        // Start's frame ends with the load at 0, and wait 1 plus the Escape frame make 0.02 + 0.02
        // = 0.04. After that, Frame scales deltaTime by a timeScale of 0 and skips FixedUpdate and
        // physics, so neither the clock nor the position moves.
        Assert.Equal("0.04", status["t"]);
        Assert.Equal("0.00,0.00", status["pos"]);
        Assert.NotNull(GameObject.Find("Pause Menu UI"));
        Assert.Equal("False", Run("hold Horizontal 0", "press Escape")["paused"]);
        Assert.Equal("False", Run("press Escape", "click Resume")["paused"]);
        Assert.Null(GameObject.Find("Pause Menu UI"));
        Run("slider Music 0.5", "slider Sfx 0.25");
        Assert.All(GameObject.FindGameObjectsWithTag("Music"), m => Assert.Equal(0.5f, m.GetComponent<AudioSource>().volume));
        Assert.All(GameObject.FindGameObjectsWithTag("AudioSFX"), s => Assert.Equal(0.25f, s.GetComponent<AudioSource>().volume));

        var stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Main rebuilds the level without dev mode. Click Quit ends its loop, so only two of the
        // three lines print a status.
        Console.SetIn(new StringReader("wait 1\nclick Quit\nwait 1\n"));
        Program.Main(new string[0]);
        Console.SetOut(stdout);
        Assert.Equal(2, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void DevMode_KeepsOxygenAndTheDoor_AndANumberKeyLoadsThatScene()
    {
        var status = Play(true, "wait 60");
        Assert.Equal("20.00", status["oxygen"]);
        Assert.Equal("open", status["door"]);
        // The build list holds only index 0, so LoadScene(1) loads nothing and time keeps running:
        // 60 frames plus the press make 61 × 0.02 = 1.22. Alpha0 reloads at the end of its frame,
        // so one more frame gives 0.02.
        Assert.Equal("1.22", Run("press Alpha1")["t"]);
        Assert.Equal("0.02", Run("press Alpha0", "wait 1")["t"]);
    }
}
