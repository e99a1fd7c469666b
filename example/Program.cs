// The host's part for one level: builds the level's objects as its scene would hold them, plays it
// with the engine stand-in's frame loop and contacts, and prints what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One level's objects, built in code as the scene holds them (scenes are not written).</summary>
public class LevelScene
{
    public GameManager Manager;
    public GameObject Truck;
    public CollisionDetection Detection;
    public UIHandling UI;
    public SandHandling Sand;
    public GSF_GameController Players;
    public Collider TruckCollider, FinishPoint, LoadingZone;

    /// <summary>
    /// Objects made inactive here keep any scripts added to them later from waking until
    /// SetActive(true) is called.
    /// </summary>
    public static GameObject Make(string name, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The index is appended to the name, so Many("Prop", 12, false) gives twelve inactive objects
    /// named Prop0 to Prop11.
    /// </summary>
    static GameObject[] Many(string name, int count, bool active) =>
        Enumerable.Range(0, count).Select(i => Make(name + i, active)).ToArray();

    /// <summary>
    /// Returns the object rather than the new component. That lets calls nest, as in
    /// With&lt;ParticleSystemRenderer&gt;(With&lt;ParticleSystem&gt;(...)), and lets it be used in
    /// Select over GameObjects.
    /// </summary>
    static GameObject With<T>(GameObject o) where T : Component, new()
    {
        o.AddComponent<T>();
        return o;
    }

    /// <summary>
    /// The object is both named and tagged by the tag. Its collider has to be the trigger because
    /// the truck's BoxCollider is not one, and Host only delivers contacts where at least one side
    /// is a trigger.
    /// </summary>
    public static Collider Trigger(string tag)
    {
        var c = Make(tag, true, tag).AddComponent<BoxCollider>();
        c.isTrigger = true;
        return c;
    }

    /// <summary>
    /// The truck is created inactive and switched on only at the end. That way Awake on its scripts
    /// runs after every field below is filled, and Start follows on the first Host.Step.
    /// </summary>
    public static LevelScene Build(int level)
    {
        var s = new LevelScene();
        s.Manager = Make("GameManager").AddComponent<GameManager>();
        // GameManager's Awake has already run when AddComponent returned, but it only sets
        // Instance, so the level can safely be set afterwards.
        s.Manager.CurrentLevel = level;
        s.Manager.LevelCompletePanel = Make("LevelCompletePanel", false);
        s.Manager.LevelFailedPanel = Make("LevelFailedPanel", false);

        s.Truck = Make("Truck", false, "Truck");
        s.TruckCollider = s.Truck.AddComponent<BoxCollider>();
        s.Truck.AddComponent<RCC_CarControllerV3>();
        s.Truck.AddComponent<Rigidbody>().drag = 0.05f;
        var d = s.Detection = s.Truck.AddComponent<CollisionDetection>();
        d.TruckProp = Many("TruckProp", 12, false);
        d.Props = Many("Prop", 12, false);
        d.RoadPieces = Make("RoadPieces", false);
        d.sand = Make("sand", false);
        d.sand1 = Make("sand1", false);
        d.sand.transform.localScale = d.sand1.transform.localScale = new Vector3(1f, 0f, 1f);
        d.stone = Many("stone", 3, true).Select(With<MeshRenderer>).ToArray();
        d.stone1 = Many("stone1_", 3, true).Select(With<MeshRenderer>).ToArray();
        d.stoneMaterial = new Material("stone");
        d.stoneParticles = new Material("stoneParticles");
        d.asphaltMaterial = new Material("asphalt");
        d.asphlatParticles = new Material("asphaltParticles");
        d.sandParticles = With<ParticleSystemRenderer>(With<ParticleSystem>(Make("sandParticles", false)));
        d.ParticleTruck = With<ParticleSystemRenderer>(With<ParticleSystem>(Make("ParticleTruck", false)));
        d.TruckBodyAnim = With<Animator>(Make("TruckBody"));
        d.TruckDoorAnim = With<Animator>(Make("TruckDoor"));
        d.TruckBodyAnim.GetComponent<Animator>().enabled = d.TruckDoorAnim.GetComponent<Animator>().enabled = false;
        d.cubehurdle = Make("cubehurdle", false);
        d.cam6 = Make("cam6").AddComponent<Camera>();
        d.Watersss = Make("Water", false);

        // UIHandling sits on the truck object, so Host sends it the same trigger messages as
        // CollisionDetection.
        s.UI = s.Truck.AddComponent<UIHandling>();
        s.UI.DialogBox = Make("DialogBox", false);
        // The printed dialog line reads this Text, but only while DialogBox is active.
        s.UI.text = s.UI.DialogBox.AddComponent<Text>();
        s.UI.pauseText = Make("PauseText").AddComponent<Text>();
        s.UI.playerControls = Make("PlayerControls", false);

        s.Sand = Make("SandHandling").AddComponent<SandHandling>();
        s.Sand.sandObjs = Many("pile", 4, false);
        s.Sand.cubehurdle = d.cubehurdle;
        s.Sand.skyBOx = new Material("skybox");
        s.Players = Make("GSF_GameController").AddComponent<GSF_GameController>();
        // Index 0 is the truck itself, followed by Player1 to Player6, which start inactive.
        // SwitchPlayer(index, true) leaves only the entry at index active.
        s.Players.Players = new[] { s.Truck }.Concat(Enumerable.Range(1, 6).Select(i => Make("Player" + i, false))).ToArray();
        s.FinishPoint = Trigger("FinishPoint");
        s.LoadingZone = Trigger("Particle");
        s.Truck.SetActive(true);
        return s;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        int level = 1;
        // With no argument the level stays 1. A single argument must parse to a number from 1 to
        // 15, so "0", "16" or "abc" print the usage and exit with 1, as do two or more arguments.
        if (args.Length > 1 || args.Length == 1 && !(int.TryParse(args[0], out level) && level >= 1 && level <= 15))
        {
            Console.WriteLine("usage: dotnet run --project example -- [LEVEL, 1 to 15]");
            return 1;
        }
        Host.Reset();
        var s = LevelScene.Build(level);
        // Holds the last printed snapshot; each frame prints only those of its lines that differ
        // from it.
        string shown = "";
        void Play(float seconds)
        {
            // Frames are 0.02 s long, so 2.5 s gives 125 frames and 12.5 s gives 625.
            for (int n = (int)Math.Round(seconds / 0.02f); n > 0; n--)
            {
                Host.Step(0.02f);
                string now = $"dialog: {(s.UI.DialogBox.activeSelf ? s.UI.text.text : "")}\n"
                    + $"props on the truck: {s.Detection.TruckProp.Count(p => p.activeSelf)}, on the ground: {s.Detection.Props.Count(p => p.activeSelf)}\n"
                    + $"player: {string.Join(", ", s.Players.Players.Where(p => p.activeSelf).Select(p => p.name))}";
                // Except keeps the lines that are not in the last snapshot. Since the three lines
                // start differently, a line prints whenever its own text changes, and all three
                // print on the first frame.
                foreach (string line in now.Split('\n').Except(shown.Split('\n')))
                    Console.WriteLine($"[{Time.time:0.00} s] {line}");
                shown = now;
            }
        }

        // Levels 6, 9 and 11 run 12.5 s and then spend 10.5 s inside the zone tagged Particle
        // before the finish. All other levels reach the finish after 2.5 s.
        bool loading = level == 6 || level == 9 || level == 11;
        Play(loading ? 12.5f : 2.5f);
        if (loading)
        {
            // Touch sends OnTriggerEnter at once and OnTriggerStay on every later frame, until
            // Untouch sends OnTriggerExit.
            Host.Touch(s.TruckCollider, s.LoadingZone);
            Play(10.5f);
            Host.Untouch(s.TruckCollider, s.LoadingZone);
        }
        // The finish contact is never ended, so OnTriggerStay keeps arriving through the last run.
        Host.Touch(s.TruckCollider, s.FinishPoint);
        Play(loading ? 10f : 0.5f);
        // Prints Playing, Complete or Loose, as GameManager set it. The exit code is 0 whatever
        // the result.
        Console.WriteLine($"GameStatus: {s.Manager.GameStatus}");
        return 0;
    }
}
