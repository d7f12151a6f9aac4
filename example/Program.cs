//The start: does Unity's part for the scripts. It builds the two scenes in code, runs one frame for each
//line of standard input (the KeyCode names held, or "click NAME") and prints what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each builder replaces the whole dictionary, so a click can never reach a button of the scene
    /// just left; Step looks names up here after the "click " prefix.
    /// </summary>
    public static Dictionary<string, SwitchScene> buttons; //The active scene's buttons, by the scene they load
    public static Transform model; //Main Menu model
    /// <summary>
    /// player, laser, lamp and pointer are set by the Game builder; after a return to the menu they
    /// still hold the old scene's objects, but Show reads them only while Game is active.
    /// </summary>
    public static PlayerScriptTotal player;
    public static LaserBeam laser;
    public static Light lamp;
    public static Pointer pointer;

    public static void Main()
    {
        // With the invariant culture, the numbers Show prints use a dot for decimals whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line, last = null;
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            Step(line);
            // Output appears only when a line differs from the one before: for the input lines W,
            // W and a blank line, frames 1 and 3 are printed, and frame 2 runs silently with W
            // still held.
            if (line != last)
            {
                Console.WriteLine(frame + " " + Show());
            }
            last = line;
        }
    }

    //Registers the scenes and loads the first, as a build of the game would
    public static void Start()
    {
        Host.Scene("Main Menu", MainMenu);
        Host.Scene("Game", Game);
        Host.Load("Main Menu");
    }

    //One frame: the keys held, or a click on the button of the active scene that loads NAME
    public static void Step(string line)
    {
        // The prefix includes its space, so Substring(6) leaves just the scene name: "click Game"
        // gives "Game".
        if (line.StartsWith("click "))
        {
            var scene = line.Substring(6);
            // A name with no button, or a button whose object is inactive (such as the hidden Game
            // Over panel), is ignored, but the frame below still runs.
            if (buttons.TryGetValue(scene, out var button) && button.gameObject.activeInHierarchy)
            {
                button.switchScene(scene);
            }
            // No keys are passed, so every key held on the previous line reads as released in this
            // frame.
            Host.Frame();
        }
        else
        {
            // Empty entries are dropped, so a blank line or doubled spaces hold no keys;
            // Enum.Parse is case-sensitive and throws on a name KeyCode lacks, which ends the run.
            Host.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
        }
    }

    //What the player sees
    public static string Show()
    {
        var scene = SceneManager.GetActiveScene().name;
        var shown = scene + " | timeScale " + Time.timeScale;
        if (scene == "Main Menu")
        {
            return shown + " | model forward " + model.forward;
        }
        var body = player.transform;
        shown += " | position " + body.position + " forward " + body.forward;
        foreach (var text in new[] { player.killCounter, player.parchuteState, player.stopState, player.demiseOBombText, player.instructions })
        {
            shown += " | " + text.text.Replace("<b>", "").Replace("</b>", "");
        }
        shown += " | gauges " + string.Join(" ", new[] { player.healthGauge, player.hoverGauge, player.demiseOBombGauge, laser.gauge }.Select(g => g.sizeDelta.x));
        shown += " | game over " + (player.gameOver.activeSelf ? "shown" : "hidden") + " | lamp " + (lamp.enabled ? "on" : "off");
        shown += " | fieldOfView " + Camera.main.fieldOfView;
        var beam = laser.GetComponent<LineRenderer>();
        shown += " | beam " + beam.positionCount + (beam.positionCount > 0 ? " from " + beam.GetPosition(0) + " to " + beam.GetPosition(beam.positionCount - 1) : "");
        // Only active objects tagged Alien are found, nearest first; before either moves, the
        // alien built at (0, 1, 10) is 10.00 from the body at (0, 1, 0).
        var aliens = GameObject.FindGameObjectsWithTag("Alien").OrderBy(a => Vector3.Distance(a.transform.position, body.position)).ToArray();
        shown += " | aliens " + aliens.Length;
        if (aliens.Length > 0)
        {
            shown += " | nearest " + Vector3.Distance(aliens[0].transform.position, body.position).ToString("F2") + " health " + aliens[0].transform.GetComponentInChildren<TextMesh>().text;
        }
        // The bool test skips destroyed or missing panels, and line breaks in a marker's text
        // become spaces so the whole frame stays on one output line.
        return shown + " | markers " + string.Join(", ", pointer.panels.Where(p => p).Select(p => p.GetComponentInChildren<Text>().text.Replace("\n", " ")));
    }

    /// <summary>
    /// The GameObject constructor adds the object to the scene, so it is live unless it is handed
    /// to Host.Prefab; localPosition is set after parenting, so it is relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, bool rect = false)
    {
        var go = new GameObject(name, rect);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    static void MainMenu()
    {
        model = Make("Model", null, Vector3.zero).AddComponent<RotateScript>().transform;
        buttons = new Dictionary<string, SwitchScene> { ["Game"] = Make("Play", null, Vector3.zero, true).AddComponent<SwitchScene>() };
    }

    static void Game()
    {
        // A 1000 by 1 by 1000 box centred at y -0.5 puts the floor's top at y 0; having no
        // Rigidbody, it is static and blocks moving bodies.
        var ground = Make("Ground", null, new Vector3(0f, -0.5f, 0f));
        ground.transform.localScale = new Vector3(1000f, 1f, 1000f);
        ground.AddComponent<Collider>();

        // Centred at y 1 and 2 tall, the body rests on the floor: |1 − (−0.5)| × 2 = 3 is not
        // below 2 + 1, so faces that only touch don't overlap and the body starts free, while any
        // downward move is blocked.
        var body = Make("Player", null, new Vector3(0f, 1f, 0f));
        body.tag = "Player";
        body.transform.localScale = new Vector3(1f, 2f, 1f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        player = body.AddComponent<PlayerScriptTotal>();
        player.player = body;
        player.effect = Make("Repel Ball", body.transform, Vector3.zero).AddComponent<ParticleSystem>();
        player.explosion = Make("Explosion", null, Vector3.zero).AddComponent<ParticleSystem>();
        player.toolBox = Make("Toolbox", null, new Vector3(0f, 1f, 3f)).transform;
        player.saucer = Make("Saucer", null, new Vector3(0f, 1f, -8f)).transform;

        // The MainCamera tag lets Camera.main find this camera; the offset of 0.5 puts it at world
        // y 1.5, because child offsets don't grow with the body's height of 2.
        var head = Make("Camera", body.transform, new Vector3(0f, 0.5f, 0f));
        head.tag = "MainCamera";
        var camera = head.AddComponent<Camera>();
        lamp = head.AddComponent<Light>();
        head.AddComponent<HeadLamp>();

        var gun = Make("Laser", head.transform, new Vector3(-0.33f, -0.21f, 1f));
        gun.AddComponent<LineRenderer>();
        laser = gun.AddComponent<LaserBeam>();
        laser.myTransform = gun.transform;
        laser.player = body;
        laser.laserHeatInduction = 1f;
        laser.lasetHeatRadiation = 0.5f;
        var end = Make("Laser End", null, Vector3.zero);
        laser.endEffect = end.AddComponent<Light>();
        laser.endSparkEffect = end.AddComponent<ParticleSystem>();

        //HUD
        var canvas = Make("Canvas", null, Vector3.zero, true);
        Text Label(string name) => Make(name, canvas.transform, Vector3.zero, true).AddComponent<Text>();
        RectTransform Gauge(string name, float width)
        {
            var gauge = (RectTransform)Make(name, canvas.transform, Vector3.zero, true).transform;
            gauge.sizeDelta = new Vector2(width, 65f);
            return gauge;
        }
        GameObject Panel(string name)
        {
            var panel = Make(name, canvas.transform, Vector3.zero, true);
            panel.SetActive(false);
            return panel;
        }
        player.killCounter = Label("Kills");
        player.parchuteState = Label("Parachute");
        player.stopState = Label("Hover-Stop");
        player.demiseOBombText = Label("Demise-O-Bombs");
        player.instructions = Label("Instructions");
        // Gauge widths start at the player's field values as read here, before any Start method
        // runs, since Start is first called in the first frame.
        player.healthGauge = Gauge("Health", player.playerHealth);
        player.hoverGauge = Gauge("Hover", player.battery);
        player.demiseOBombGauge = Gauge("Demise-O-Bombs Gauge", player.demiseOBombsLeft);
        laser.gauge = Gauge("Laser Gauge", 0f);
        player.gameOver = Panel("Game Over");
        // The Game Over panel carries the button back to the menu; because the panel starts
        // hidden, "click Main Menu" does nothing until the panel is shown.
        buttons = new Dictionary<string, SwitchScene> { ["Main Menu"] = player.gameOver.AddComponent<SwitchScene>() };

        var scope = Make("Scope", head.transform, new Vector3(0f, -0.2f, 0.3f));
        // A ScopeOut state of length 0.5 must exist before anything plays it, because Animation
        // looks names up in a dictionary and throws on a state that was never added.
        scope.AddComponent<Animation>().AddState("ScopeOut", 0.5f);
        var sight = scope.AddComponent<Scope>();
        sight.player = camera;
        sight.laser = gun.transform;
        sight.laserBeam = laser;
        sight.rotation = player;
        sight.Panel = Panel("Scope Panel");
        sight.Panel2 = Panel("Scope Panel 2");

        var bomb = Make("Demise-O-Bomb", null, Vector3.zero);
        bomb.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        bomb.AddComponent<GrenadeScript>();
        bomb.AddComponent<Rigidbody>().useGravity = false;
        bomb.AddComponent<MeshCollider>().enabled = false;
        // Host.Prefab takes the bomb out of play, so it neither updates nor collides; clones made
        // by Instantiate rejoin the scene, because every new GameObject adds itself.
        Host.Prefab(bomb);
        player.demiseOBomb = bomb;

        // Unlike the bomb, this alien stays in play as the first enemy and is also handed to the
        // Alien Maker as its prefab.
        var alien = Make("Alien", null, new Vector3(0f, 1f, 10f));
        alien.tag = "Alien";
        alien.transform.localScale = new Vector3(1f, 2f, 1f);
        alien.AddComponent<Rigidbody>();
        alien.AddComponent<Collider>();
        alien.AddComponent<AlienScript>().player = body.transform;
        var label = Make("Health Text", alien.transform, new Vector3(0f, 1.5f, 0f));
        label.AddComponent<TextMesh>();
        label.AddComponent<HealthText>();
        Make("Alien Maker", null, Vector3.zero).AddComponent<AlienMaker>().prefab = alien.transform;

        var marker = Make("Marker", null, Vector3.zero, true);
        Make("Marker Text", marker.transform, Vector3.zero, true).AddComponent<Text>();
        Host.Prefab(marker);
        pointer = canvas.AddComponent<Pointer>();
        pointer.aliens = new List<GameObject>();
        pointer.panels = new List<RectTransform>();
        pointer.panelPrefab = (RectTransform)marker.transform;
        pointer.player = camera;
        pointer.playerBody = body.transform;
        pointer.canvas = (RectTransform)canvas.transform;
    }
}
