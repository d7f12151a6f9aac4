/*
 * Drives the game as a black box: Program.Start sets it up, Program.Step runs one frame with a
 * string of held keys or a "click" command, and Program.Show returns the text a test searches.
 * Every test begins with Game or Program.Start, because Player, NearestAlien, Program.laser and
 * Program.pointer read the static state that call creates, and calling Game again starts over
 * within a test. Tests set public fields such as health, battery or positions between frames to
 * reach a case quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

//Each job of the game, through the scenes that example/ builds, frame by frame
public class JobTests
{
    /// <summary>
    /// Program is read again on every access, so after a fresh Game this names the new player, not
    /// the old one.
    /// </summary>
    static PlayerScriptTotal Player => Program.player;

    //Starts the program, clicks into the game and runs its first frame
    static void Game()
    {
        Program.Start();
        Run("click Game");
        // After the click only one alien exists, and the hundred spawned ones appear on this extra
        // frame, so every test that starts with Game sees 101.
        Run("");
    }

    //Frames with these keys held; returns what the player sees
    static string Run(string keys, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Program.Step(keys);
        }
        return Program.Show();
    }

    //Held for a frame, then let go
    static string Press(string key)
    {
        Run(key);
        return Run("");
    }

    /// <summary>
    /// First throws if no alien is tagged, and OrderBy is stable, so aliens at equal distances keep
    /// the tag lookup's order.
    /// </summary>
    static Transform NearestAlien() => GameObject.FindGameObjectsWithTag("Alien").OrderBy(a => Vector3.Distance(a.transform.position, Player.transform.position)).First().transform;

    //Leaves only the scene's own alien, 10 ahead of the player
    static Transform OneAlien()
    {
        var alien = NearestAlien();
        foreach (var other in GameObject.FindGameObjectsWithTag("Alien").Where(a => a.transform != alien))
        {
            Object.Destroy(other);
        }
        Run("");
        return alien;
    }

    [Fact]
    public void Fly()
    {
        Game();
        Run("W", 20);
        Assert.True(Player.transform.position.z > 0.5f);
        Run("Space", 5);
        Assert.True(Player.transform.position.y > 1.5f);
        Run("RightArrow", 20);
        Assert.True(Player.transform.forward.x > 0.2f);
        Run("F");
        Assert.Equal(1f, Player.transform.forward.z, 3);
        Run("D", 10);
        Assert.True(Player.transform.position.x > 0.1f);
    }

    [Fact]
    public void ShiftDoublesThrust()
    {
        Game();
        Run("W", 10);
        float plain = Player.transform.position.z;
        // The second Game starts over, so holding Shift must give exactly twice the plain z
        // travelled, for example 0.6 against 0.3, to three decimals.
        Game();
        Run("W LeftShift", 10);
        Assert.Equal(2f * plain, Player.transform.position.z, 3);
    }

    [Fact]
    public void RepelBallPushesNearAliensAway()
    {
        Game();
        var alien = NearestAlien();
        alien.position = new Vector3(0f, 1f, 3f);
        Press("U");
        Run("", 10);
        Assert.True(alien.position.z > 4f);
        Assert.True(Player.effect.isPlaying);
    }

    [Fact]
    public void ParachuteCyclesAndSlowsTheFall()
    {
        Game();
        Run("Space", 40);
        Assert.Contains("Parachute: Deployed", Press("P"));
        Assert.Equal(3f, Player.rb.drag);
        // The fall speed is read now and must shrink over the next 10 frames under the drag of 3.
        float falling = Player.rb.velocity.y;
        Run("", 10);
        Assert.True(Player.rb.velocity.y > falling);
        // P cycles through Deployed, Cut and Ready, and drag is 3 only while Deployed.
        Assert.Contains("Parachute: Cut", Press("P"));
        Assert.Equal(0f, Player.rb.drag);
        Assert.Contains("Parachute: Ready", Press("P"));
        Assert.Equal(0f, Player.rb.drag);
    }

    [Fact]
    public void HoverStopHoldsDrainsAndRunsOut()
    {
        Game();
        Run("W", 10);
        Assert.Contains("Hover-Stop: On", Press("O"));
        var held = Player.transform.position;
        Run("W", 10);
        // W is still held, so an unchanged position shows the hover holds the player against
        // thrust rather than merely coasting to a stop.
        Assert.Equal(held, Player.transform.position);
        Assert.True(Player.hoverGauge.sizeDelta.x < 290f);
        // 600 frames, 12 seconds at 0.02 per frame, drain the gauge so hover switches itself off,
        // and the next 10 frames must show it refilling.
        Assert.Contains("Hover-Stop: Off", Run("", 600));
        Assert.False(Player.stopped);
        Run("", 10);
        Assert.True(Player.hoverGauge.sizeDelta.x > 5f);
    }

    [Fact]
    public void HoverStopRefusedWithEmptyBattery()
    {
        Game();
        Run("O");
        Player.battery = 0f;
        Assert.DoesNotContain("Hover-Stop: On", Run(""));
        Assert.False(Player.stopped);
    }

    [Fact]
    public void BombKillsOneAlienOnce()
    {
        Game();
        OneAlien();
        Press("G");
        Assert.Equal(Player.transform, Player.armedBomb.parent);
        Assert.Equal(new Vector3(0f, 1f, 1f), Player.armedBomb.position);
        var shown = Press("G");
        Assert.Contains("Demise-O-Bombs Left: 48", shown);
        // The gauge width is ten per bomb left, so 48 bombs give 480.
        Assert.Equal(480f, Player.demiseOBombGauge.sizeDelta.x);
        // 200 frames let the thrown bomb reach the alien, and Kills must stay at 1; the single
        // alien left is the copy that replaces a killed one.
        Assert.Contains("Kills: 1", Run("", 200));
        Assert.True(Player.explosion.isPlaying);
        Assert.Single(GameObject.FindGameObjectsWithTag("Alien"));
    }

    [Fact]
    public void BombExplodesOnTheGround()
    {
        Game();
        Run("DownArrow", 40);
        Press("G");
        Press("G");
        Run("", 20);
        // This uses the bomb's bool conversion, which is false once it is destroyed, whereas
        // NoBombWhenNoneLeft expects null because no bomb was ever made.
        Assert.False(Player.armedBomb);
        Assert.True(Player.explosion.isPlaying);
    }

    [Fact]
    public void NoBombWhenNoneLeft()
    {
        Game();
        Player.demiseOBombsLeft = 0;
        Press("G");
        Assert.Equal("Pocket", Player.bombState);
        Assert.Null(Player.armedBomb);
    }

    [Fact]
    public void ToolboxThenSaucerReturnsToMenu()
    {
        Game();
        Run("W", 25);
        Assert.Contains("Press Tab to pick up toolbox", Press("O"));
        Press("Tab");
        Assert.True(Player.hasToolbox);
        Assert.Equal(Player.transform, Player.toolBox.parent);
        Press("O");
        Assert.Contains("Press Tab to repair spaceship", Run("S", 50));
        Assert.StartsWith("Main Menu", Press("Tab"));
    }

    [Fact]
    public void TabWithNothingNearOrNoToolbox()
    {
        Game();
        Assert.Contains("Nothing to pick up/repair", Press("Tab"));
        // Press spans two frames, so the message still shows 99 frames after the key and is gone
        // three frames later.
        Assert.Contains("Nothing to pick up/repair", Run("", 97));
        Run("", 3);
        Assert.Equal("", Player.instructions.text);
        Run("S", 40);
        Assert.Contains("You do not have a toolbox", Press("Tab"));
    }

    [Fact]
    public void AlienHitsTakeHealthUntilGameOver()
    {
        Game();
        var alien = NearestAlien();
        alien.position = new Vector3(0f, 1f, 1.2f);
        Run("", 15);
        Assert.Equal(280f, Player.healthGauge.sizeDelta.x);
        Player.playerHealth = 10;
        alien.position = new Vector3(0f, 1f, 1.2f);
        var shown = Run("", 15);
        Assert.Contains("game over shown", shown);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void SceneButtonsSwitchScenes()
    {
        Program.Start();
        Assert.StartsWith("Game", Run("click Game"));
        Player.gameOver.SetActive(true);
        // With timeScale 0 the stub's deltaTime is 0 too, so the Main Menu click must work without
        // time passing and must set timeScale back to 1.
        Time.timeScale = 0f;
        Assert.Contains("Main Menu | timeScale 1", Run("click Main Menu", 2));
    }

    [Fact]
    public void LaserHitsHeatsAndRecoils()
    {
        Game();
        var alien = OneAlien();
        // With the one alien 10 ahead, the first Y frame draws a beam of length 8; four more
        // frames must heat the gauge, cut the alien's health below 5 and recoil the player behind
        // z 0.
        Assert.Contains("beam 8 from (-0.33, 1.29, 1.00)", Run("Y"));
        Run("Y", 4);
        Assert.True(Program.laser.endEffect.enabled);
        Assert.True(Program.laser.gauge.sizeDelta.x > 0f);
        Assert.True(alien.GetComponent<AlienScript>().health < 5f);
        Assert.True(Player.transform.position.z < 0f);
        Assert.Contains("beam 0", Run(""));
        Assert.False(Program.laser.endEffect.enabled);
        //The nearest of two aliens in the path ends the beam
        Game();
        NearestAlien().position = new Vector3(0f, 1f, 5.3f);
        GameObject.FindGameObjectsWithTag("Alien").Last().transform.position = new Vector3(0f, 1f, 10.3f);
        // The trailing space keeps lengths such as 40 from matching; the beam must stop at the
        // alien at 5.3, not at the one at 10.3.
        Assert.Contains("beam 4 ", Run("Y"));
    }

    [Fact]
    public void LaserLocksWhenHotUntilHalfCool()
    {
        Game();
        // A temperature of 290 locks the laser; 285 idle frames (5.7 s here) are not enough, but
        // after 10 more it fires again.
        Program.laser.currentTemp = 290f;
        Assert.Contains("beam 0", Run("Y"));
        Assert.True(Program.laser.coolingDown);
        Run("", 285);
        Assert.Contains("beam 0", Run("Y"));
        Run("", 10);
        Run("Y");
        Assert.DoesNotContain("beam 0", Run("Y"));
    }

    [Fact]
    public void ScopeZoomsInAndBack()
    {
        Game();
        // The zoom is gradual, still 60 right after T and 10 about 25 frames later, while zooming
        // out is immediate.
        Assert.Contains("fieldOfView 60", Press("T"));
        Run("", 25);
        Assert.Contains("fieldOfView 10", Run(""));
        var scope = Camera.main.GetComponentInChildren<Scope>();
        Assert.True(scope.Panel.activeSelf && scope.Panel2.activeSelf);
        // While zoomed, turning slows from 45 to 10 and the laser reach grows from 50 to 200, and
        // both return on the second T.
        Assert.Equal(10f, Player.turnSpeed);
        Assert.Equal(200f, Program.laser.maxLength);
        Assert.Contains("fieldOfView 60", Press("T"));
        Assert.False(scope.Panel.activeSelf);
        Assert.Equal(45f, Player.turnSpeed);
        Assert.Equal(50f, Program.laser.maxLength);
    }

    [Fact]
    public void HeadLampToggles()
    {
        Game();
        Assert.Contains("lamp off", Press("Backspace"));
        Assert.Contains("lamp on", Press("Backspace"));
    }

    [Fact]
    public void HundredAliensSpawnAtTheStart()
    {
        Program.Start();
        Assert.Contains("aliens 1 ", Run("click Game"));
        Assert.Contains("aliens 101 ", Run(""));
    }

    [Fact]
    public void AliensMoveFaceThePlayerAndReturnWhenKilled()
    {
        Game();
        var alien = OneAlien();
        alien.position = new Vector3(6f, 1f, 8f);
        Run("", 5);
        Assert.True(alien.position.x < 6f && alien.position.z < 8f);
        // The alien at x 6, z 8 is 10 from the origin on a 6-8-10 triangle, so facing the player
        // gives forward.z of -8/10 = -0.8.
        Assert.Equal(-0.8f, alien.forward.z, 2);
        alien.GetComponent<AlienScript>().health = 0f;
        // Zero health is handled within two frames: the alien is counted as a kill, destroyed and
        // replaced by one copy.
        Assert.Contains("Kills: 1", Run("", 2));
        Assert.False(alien);
        Assert.Single(GameObject.FindGameObjectsWithTag("Alien"));
    }

    [Fact]
    public void AlienOutsideTheBoundsIsBroughtBack()
    {
        Game();
        var alien = NearestAlien();
        alien.position = new Vector3(600f, 1f, 0f);
        Run("");
        Assert.True(alien.position.x < 500f);
        Assert.Equal(30f, alien.position.y);
    }

    [Fact]
    public void AlienWithoutCopiesIsNotCopied()
    {
        Game();
        var alien = NearestAlien().GetComponent<AlienScript>();
        alien.makeCopies = false;
        alien.health = 0f;
        Run("", 2);
        // With makeCopies off the killed alien is not replaced, so 101 aliens become 100.
        Assert.Equal(100, GameObject.FindGameObjectsWithTag("Alien").Length);
    }

    [Fact]
    public void HealthLabelRoundsUp()
    {
        Game();
        NearestAlien().GetComponent<AlienScript>().health = 3.2f;
        // 3.2 shows as 4, so the label rounds up, where rounding to nearest would give 3.
        Assert.Contains("health 4 |", Run(""));
    }

    [Fact]
    public void MarkersOnlyForAliensInViewWithin200()
    {
        Game();
        var alien = NearestAlien().gameObject;
        Assert.Contains("markers Health: 5 Distance: 9,", Run(""));
        // 100 frames of LeftArrow turn the view away from the alien; the second Game then checks
        // range, since 250 is past the 200 limit.
        Run("LeftArrow", 100);
        Assert.DoesNotContain(alien, Program.pointer.aliens);
        Game();
        var far = NearestAlien();
        far.position = new Vector3(0f, 1f, 250f);
        Run("");
        Assert.DoesNotContain(far.gameObject, Program.pointer.aliens);
    }

    [Fact]
    public void MarkersLeaveWithTheirAliens()
    {
        Game();
        var pointer = Program.pointer;
        pointer.aliens[1].transform.position = new Vector3(0f, 1f, 250f);
        Run("");
        // Marker panels and tracked aliens must stay the same length when an alien moves out of
        // range or dies.
        Assert.Equal(pointer.aliens.Count, pointer.panels.Count);
        Assert.EndsWith("markers Health: 5 Distance: 9", Run(""));
        var killed = pointer.aliens[0];
        killed.GetComponent<AlienScript>().health = 0f;
        Run("", 2);
        Assert.DoesNotContain(killed, pointer.aliens);
        Assert.Equal(pointer.aliens.Count, pointer.panels.Count);
    }

    [Fact]
    public void MenuModelTurnsSlowly()
    {
        Program.Start();
        Run("", 99);
        // 100 frames turn the model about 10 degrees from +z, since sin 10° ≈ 0.17 and cos 10° ≈
        // 0.98, about 0.1 degree per frame.
        Assert.Contains("model forward (0.17, 0.00, 0.98)", Run(""));
    }
}
