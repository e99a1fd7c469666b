/*
 * Drives built level scenes through Host, which resets the scene, advances time with Step and Run
 * and raises trigger contacts with Touch and Untouch, then checks what the level scripts did. Most
 * tests start through Started, which builds the numbered level and takes one 0.02 s step so
 * start-up code has run before the first assertion. Results are read through the scene's
 * Detection, UI, Manager, Sand and Players parts, chiefly GameStatus moving from Playing to
 * Complete or Loose and which objects are active. Timed behaviour is checked just before and just
 * after each expected moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Resets again even though the SceneTest constructor already did, so one test can start
    /// several levels in turn, as the loops below do, each in a fresh scene; the single 0.02 s step
    /// lets the level's start-up run, and later waits are timed from it.
    /// </summary>
    static LevelScene Started(int level)
    {
        Host.Reset();
        var s = LevelScene.Build(level);
        Host.Step(0.02f);
        return s;
    }

    /// <summary>
    /// Reads activeSelf, the object's own flag, so an object counts as shown even if a parent is
    /// inactive.
    /// </summary>
    static bool Shown(GameObject o) => o.activeSelf;

    [Fact]
    public void LevelSetUpFollowsTheLevel()
    {
        // One entry per level at index level - 1; each word comes from one probe below, in probe
        // order, and an empty string means no probe fired. For levels 9 and 11 the middle words
        // are the material names read from the third stone piece and the truck particle renderer.
        string[] expected = { "", "cargo", "cargo", "", "road", "sand cam6", "", "", "sand stone stoneParticles cam6", "",
            "sand asphalt asphaltParticles cam6", "", "", "props", "cargo" };
        for (int level = 1; level <= 15; level++)
        {
            var d = Started(level).Detection;
            // Probes that do not apply yield null and the Where drops them, so the joined string
            // names only what the level switched on; the material probes give the material's name,
            // or null when it has no material.
            string seen = string.Join(" ", new[] {
                d.TruckProp.All(Shown) ? "cargo" : null,
                d.RoadPieces.activeSelf ? "road" : null,
                d.sand.activeSelf && d.sandParticles.activeSelf && d.cubehurdle.activeSelf ? "sand" : null,
                d.stone1[2].GetComponent<MeshRenderer>().material?.name,
                d.ParticleTruck.GetComponent<ParticleSystemRenderer>().material?.name,
                d.Props.All(Shown) ? "props" : null,
                d.cam6.enabled ? "cam6" : null }.Where(w => w != null));
            Assert.Equal(expected[level - 1], seen);
        }
        // Level 9 also tints the sand particles; each channel is scaled to 0-255 and rounded
        // before comparing, e.g. a channel of 0.42 gives round(107.1) = 107.
        var gravel = Started(9).Detection.sandParticles.GetComponent<ParticleSystem>().startColor;
        Assert.Equal(new[] { 107f, 102f, 97f, 74f }, new[] { gravel.r, gravel.g, gravel.b, gravel.a }.Select(c => System.MathF.Round(c * 255)));
    }

    [Fact]
    public void BriefingShowsTheLevelTextThenTheControls()
    {
        var s = Started(4);
        // At 0.9 s after the start step the briefing dialog has not appeared; at 1.1 s it shows
        // level 4's text.
        Host.Run(0.9f);
        Assert.False(s.UI.DialogBox.activeSelf);

        Host.Run(0.2f);
        Assert.Equal("Drive the heavy excavator stone cutter in city to cut the road", s.UI.text.text);
        Assert.Equal(s.UI.text.text, s.UI.pauseText.text);
        Assert.True(s.UI.DialogBox.activeSelf);
        Assert.False(s.UI.playerControls.activeSelf);

        // The controls come about a second after the dialog, checked here at 2.1 s.
        Host.Run(1f);
        Assert.True(s.UI.playerControls.activeSelf);
    }

    [Fact]
    public void LoadingLevelsHoldTheControlsUntilTwelveSeconds()
    {
        // Level 11 keeps its controls hidden until the 12 s mark, checked at 11.9 s and 12.1 s
        // after the start step.
        var s = Started(11);
        Host.Run(11.9f);
        Assert.False(s.UI.playerControls.activeSelf);
        Host.Run(0.2f);
        Assert.True(s.UI.playerControls.activeSelf);
    }

    [Fact]
    public void LevelWithoutBriefingKeepsItsText()
    {
        // Built without Started so the text can be written before the first step; level 12 has no
        // briefing, so by 2.1 s the text is unchanged while the dialog and controls are shown.
        var s = LevelScene.Build(12);
        s.UI.text.text = "scene text";
        Host.Run(2.1f);
        Assert.Equal("scene text", s.UI.text.text);
        Assert.True(s.UI.DialogBox.activeSelf && s.UI.playerControls.activeSelf);
    }

    [Fact]
    public void TruckReachingTheFinishPointCompletesTheLevel()
    {
        var s = Started(1);
        var car = s.Truck.GetComponent<RCC_CarControllerV3>();

        // On level 1 one contact with the finish trigger stops the car's control and engine,
        // zeroes the rigidbody drag, destroys the finish point and marks the level Complete.
        Host.Touch(s.TruckCollider, s.FinishPoint);

        Assert.False(car.canControl || car.engineRunning);
        Assert.Equal(0f, s.Truck.GetComponent<Rigidbody>().drag);
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how the
        // destruction is seen here.
        Assert.True(s.FinishPoint.gameObject == null);
        Assert.Equal("Complete", s.Manager.GameStatus);
        Assert.True(s.Manager.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void FinishPointDoesNotEndTheLoadingAndPropLevels()
    {
        // On these levels the finish point serves loading, dumping or props instead, so touching
        // it must leave it in place.
        foreach (int level in new[] { 3, 6, 9, 11, 14 })
        {
            var s = Started(level);
            Host.Touch(s.TruckCollider, s.FinishPoint);
            Assert.True(s.FinishPoint.gameObject != null);
        }
    }

    [Fact]
    public void TruckFillsWithSandInTheLoadingZone()
    {
        // Level 6: two seconds in, the truck enters the loading zone and the falling sand
        // particles start at once.
        var s = Started(6);
        Host.Run(2f);
        Host.Touch(s.TruckCollider, s.LoadingZone);
        Assert.True(s.Detection.sandParticles.activeSelf);

        // After 11 s in the zone the load has grown to a height of about 0.3, so the particles,
        // hurdle and cam6 are off and the dialog moves on to the delivery text while the pause
        // text keeps the fill instruction.
        Host.Run(11f);

        Assert.InRange(s.Detection.sand.transform.localScale.y, 0.3f, 0.3006f);
        Assert.False(s.Detection.sandParticles.activeSelf || s.Detection.cubehurdle.activeSelf || s.Detection.cam6.enabled);
        Assert.Equal("Deliver & Drop the MUD at construction site", s.UI.text.text);
        Assert.Equal("Fill dumper truck with Mud", s.UI.pauseText.text);
        Assert.True(s.UI.DialogBox.activeSelf);
    }

    [Fact]
    public void LeavingTheLoadingZonePausesTheSand()
    {
        // Level 9: after one second in the zone the load is between 0.02 and 0.04 high; once the
        // truck leaves, the height holds exactly for another second and the particles stop.
        var s = Started(9);
        Host.Touch(s.TruckCollider, s.LoadingZone);
        Host.Run(1f);
        Host.Untouch(s.TruckCollider, s.LoadingZone);
        float y = s.Detection.sand.transform.localScale.y;

        Host.Run(1f);

        Assert.InRange(y, 0.02f, 0.04f);
        Assert.Equal(y, s.Detection.sand.transform.localScale.y);
        Assert.False(s.Detection.sandParticles.activeSelf);
    }

    [Fact]
    public void TruckDumpsItsLoadAtTheSite()
    {
        var s = Started(6);
        var d = s.Detection;
        // The load is set by hand to the full 0.3 height, skipping the loading stage.
        d.sand.transform.localScale = new Vector3(1f, 0.3f, 1f);
        Host.Touch(s.TruckCollider, s.FinishPoint);
        Assert.False(s.Truck.GetComponent<RCC_CarControllerV3>().canControl);

        // The door animator starts by 2.1 s and the body animator only after a further 0.3 s,
        // together with the dump particles and the second pile sand1, while the level is still
        // Playing.
        Host.Run(2.1f);
        Assert.True(d.TruckDoorAnim.GetComponent<Animator>().enabled);
        Assert.False(d.TruckBodyAnim.GetComponent<Animator>().enabled);
        Host.Run(0.3f);
        Assert.True(d.TruckBodyAnim.GetComponent<Animator>().enabled && d.ParticleTruck.activeSelf && d.sand1.activeSelf);
        Assert.Equal("Playing", s.Manager.GameStatus);

        // Eight seconds later sand1 has grown to about 0.3 and the truck's load has dropped to
        // about 0.11; the particles are off, only Player4 is visible and the level is Complete.
        Host.Run(8f);
        Assert.InRange(d.sand1.transform.localScale.y, 0.3f, 0.3008f);
        Assert.InRange(d.sand.transform.localScale.y, 0.11f, 0.115f);
        Assert.True(d.cam6.enabled && s.Sand.sandObjs[0].activeSelf && d.cubehurdle.activeSelf);
        Assert.False(d.ParticleTruck.activeSelf);
        Assert.Equal(new[] { "Player4" }, s.Players.Players.Where(Shown).Select(p => p.name));
        Assert.Equal("Complete", s.Manager.GameStatus);
    }

    [Fact]
    public void EachDumpStageShowsItsPileAndPlayer()
    {
        // Level6Handling is called directly once per stage: each call shows the next pile in
        // sandObjs and the matching single player, and from the third call on the skybox is
        // skyBOx.
        var s = Started(11);
        string[] players = { "Player4", "Player5", "Player6", "Player6" };
        for (int stage = 0; stage < 4; stage++)
        {
            Assert.False(s.Sand.sandObjs[stage].activeSelf);
            s.Sand.Level6Handling();
            Assert.Equal(stage >= 2, RenderSettings.skybox == s.Sand.skyBOx);
            Assert.True(s.Sand.sandObjs[stage].activeSelf);
            Assert.Equal(new[] { players[stage] }, s.Players.Players.Where(Shown).Select(p => p.name));
        }
    }

    [Theory]
    [InlineData(3)]
    [InlineData(14)]
    public void PropsMoveOneAPhysicsStepInTheFinishPoint(int level)
    {
        var s = Started(level);
        var d = s.Detection;
        // Level 3 moves the props from the truck set to the site set and level 14 the reverse;
        // from and to name the source and target sets for the level.
        var from = level == 3 ? d.TruckProp : d.Props;
        var to = level == 3 ? d.Props : d.TruckProp;
        Host.Touch(s.TruckCollider, s.FinishPoint);
        // One object moves per physics step: after the first 0.02 s step one is shown in the
        // target set and 11 remain, and within a second all have moved.
        Host.Step(0.02f);
        Assert.Equal(1, to.Count(Shown));
        Assert.Equal(11, from.Count(Shown));

        Host.Run(1f);
        Assert.True(to.All(Shown) && !from.Any(Shown));
        Assert.Equal("Complete", s.Manager.GameStatus);
    }

    /// <summary>The level's mud patches, started as the scene starts them.</summary>
    static MudPatches[] Patches(int count)
    {
        // Each patch starts with its renderer off, a trigger collider, cubePatch pointing at its
        // own object and one child; the step lets their start-up run.
        var patches = Enumerable.Range(0, count).Select(i =>
        {
            var o = new GameObject("patch" + i);
            o.AddComponent<MeshRenderer>().enabled = false;
            o.AddComponent<BoxCollider>().isTrigger = true;
            var p = o.AddComponent<MudPatches>();
            p.cubePatch = o;
            p.cubeChild = new GameObject("child" + i);
            p.cubeChild.transform.parent = o.transform;
            return p;
        }).ToArray();
        Host.Step(0.02f);
        return patches;
    }

    [Fact]
    public void TankerSprinklesWaterOnThePatchesItLeaves()
    {
        // Level 8 with the truck tagged WaterTank: entering and leaving the finish point turns
        // Watersss on without completing the level.
        var s = Started(8);
        s.Truck.tag = "WaterTank";
        var patches = Patches(190);
        Host.Touch(s.TruckCollider, s.FinishPoint);
        Host.Untouch(s.TruckCollider, s.FinishPoint);
        Assert.True(s.Detection.Watersss.activeSelf);
        Assert.Equal("Playing", s.Manager.GameStatus);

        // Each patch is wetted when the truck leaves it, turning its renderer on and its collider
        // off; only the 190th completes the level.
        foreach (var p in patches)
        {
            Assert.Equal("Playing", s.Manager.GameStatus);
            Host.Touch(s.TruckCollider, p.GetComponent<Collider>());
            Host.Untouch(s.TruckCollider, p.GetComponent<Collider>());
            Assert.True(p.GetComponent<MeshRenderer>().enabled);
            Assert.False(p.GetComponent<BoxCollider>().enabled);
        }
        Assert.Equal("Complete", s.Manager.GameStatus);
    }

    [Fact]
    public void RollerRollsTheMudPatchesItEnters()
    {
        // The level played a second time counts afresh; a patch past the 190th completes nothing more.
        for (int play = 0; play < 2; play++)
        {
            // Level 10: a Roller collider entering a patch shows it, destroys its child and
            // disables its collider, and 190 patches complete the level.
            var s = Started(10);
            var roller = LevelScene.Make("Roller", true, "Roller").AddComponent<BoxCollider>();
            var patches = Patches(191);
            foreach (var p in patches.Take(190))
            {
                Assert.Equal("Playing", s.Manager.GameStatus);
                Host.Touch(roller, p.GetComponent<Collider>());
                Assert.True(p.GetComponent<MeshRenderer>().enabled && p.cubeChild == null);
                Assert.False(p.GetComponent<BoxCollider>().enabled);
            }
            Assert.Equal("Complete", s.Manager.GameStatus);
            s.Manager.LevelCompletePanel.SetActive(false);
            Host.Touch(roller, patches[190].GetComponent<Collider>());
            Assert.False(s.Manager.LevelCompletePanel.activeSelf);
        }
    }

    [Fact]
    public void PatchesIgnoreRollersAndTankersOnOtherLevels()
    {
        // A roller on level 8 and a water tanker on level 7 both leave the patch's renderer off;
        // each case starts its own scene through Started.
        Started(8);
        var roller = LevelScene.Make("Roller", true, "Roller").AddComponent<BoxCollider>();
        var patch = Patches(1)[0];
        Host.Touch(roller, patch.GetComponent<Collider>());
        Assert.False(patch.GetComponent<MeshRenderer>().enabled);

        var s = Started(7);
        s.Truck.tag = "WaterTank";
        patch = Patches(1)[0];
        Host.Touch(s.TruckCollider, patch.GetComponent<Collider>());
        Host.Untouch(s.TruckCollider, patch.GetComponent<Collider>());
        Assert.False(patch.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void PainterMarksTheLinesAndTheTwentyFourthCompletes()
    {
        // The level played a second time counts afresh, and a marker entered twice counts once.
        for (int play = 0; play < 2; play++)
        {
            // Level 13 with a painter collider and 24 line markers that all share one yellow
            // material.
            var s = Started(13);
            var painter = LevelScene.Make("Painter", true, "paintcol").AddComponent<BoxCollider>();
            var yellow = new Material("yellow");
            var lines = Enumerable.Range(0, 24).Select(i =>
            {
                var line = LevelScene.Make("line" + i);
                line.AddComponent<MeshRenderer>().enabled = false;
                line.AddComponent<Animator>();
                line.AddComponent<BoxCollider>().isTrigger = true;
                var p = line.AddComponent<Painter>();
                p.Line = line;
                p.yellowLine = yellow;
                return line;
            }).ToArray();
            Host.Step(0.02f);
            foreach (var line in lines)
            {
                Assert.Equal("Playing", s.Manager.GameStatus);
                var marker = line.GetComponent<Collider>();
                Host.Touch(painter, marker);
                Host.Untouch(painter, marker);
                Host.Touch(painter, marker);
                // A painted line has its animator off and its renderer on, and Assert.Same checks
                // it holds that very material instance.
                Assert.False(line.GetComponent<Animator>().enabled);
                Assert.True(line.GetComponent<MeshRenderer>().enabled);
                Assert.Same(yellow, line.GetComponent<MeshRenderer>().material);
            }
            Assert.Equal("Complete", s.Manager.GameStatus);
        }
    }

    [Fact]
    public void LosingTheLevelWaitsOneAndAHalfSeconds()
    {
        // LooseGame marks the loss after a delay: still Playing at 1.4 s, then Loose with the
        // failed panel shown at 1.6 s.
        var s = Started(2);
        s.Detection.LooseGame();
        Host.Run(1.4f);
        Assert.Equal("Playing", s.Manager.GameStatus);
        Host.Run(0.2f);
        Assert.Equal("Loose", s.Manager.GameStatus);
        Assert.True(s.Manager.LevelFailedPanel.activeSelf);
    }

    [Fact]
    public void LostLevelIsNotLostAgain()
    {
        var s = Started(2);
        // With the status already Loose, a further LooseGame call must not show the failed panel,
        // even after 2 s.
        s.Manager.GameStatus = "Loose";
        s.Detection.LooseGame();
        Host.Run(2f);
        Assert.False(s.Manager.LevelFailedPanel.activeSelf);
    }

    [Fact]
    public void LevelCompleteButtonCompletesAndStartsTheDump()
    {
        var s = Started(5);
        var d = s.Detection;
        // The button is given the level's door, body and particle objects; one OnClick completes
        // the level and starts both animators and the particles at once, with no delay between
        // them.
        var button = LevelScene.Make("LevelComplete").AddComponent<LEVELComplete>();
        button.TruckDoorAnim = d.TruckDoorAnim;
        button.TruckBodyAnim = d.TruckBodyAnim;
        button.ParticleTruck = d.ParticleTruck;

        button.OnClick();

        Assert.Equal("Complete", s.Manager.GameStatus);
        Assert.True(d.TruckDoorAnim.GetComponent<Animator>().enabled && d.TruckBodyAnim.GetComponent<Animator>().enabled && d.ParticleTruck.activeSelf);
    }

    [Fact]
    public void IntroShotHidesTheControlsForOneSecond()
    {
        // CutScene runs on its own without a level: for the first second the controls canvas is
        // transparent and inert and the main camera off; by 1.1 s the controls and main camera
        // return and the scene camera is off.
        var cut = LevelScene.Make("CutScene").AddComponent<CutScene>();
        cut.SceneCamera = LevelScene.Make("SceneCamera");
        cut.MainCamera = LevelScene.Make("MainCamera", false);
        cut.ControlsCanvas = LevelScene.Make("Controls").AddComponent<CanvasGroup>();
        Host.Run(0.9f);
        Assert.Equal(0f, cut.ControlsCanvas.alpha);
        Assert.False(cut.ControlsCanvas.interactable || cut.ControlsCanvas.blocksRaycasts || cut.MainCamera.activeSelf);

        Host.Run(0.2f);
        Assert.Equal(1f, cut.ControlsCanvas.alpha);
        Assert.True(cut.ControlsCanvas.interactable && cut.ControlsCanvas.blocksRaycasts && cut.MainCamera.activeSelf);
        Assert.False(cut.SceneCamera.activeSelf);
    }
}
