/*
 * Checks the excavator and machine scripts by building each rig in code, stepping Host frames of
 * 0.02 s and starting or ending contacts with Host.Touch and Host.Untouch. Sliders and toggles
 * stand in for the player's controls, and CrossPlatformInputManager axes stand in for the
 * joysticks. Each helper fills in the script's fields before any frame runs, so Start sees a
 * complete rig. The asserts read local Euler angles, parents, tags, Rigidbodies, road patches and
 * GameStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ExcavatorTests : SceneTest
{
    static Slider Slider(float value)
    {
        var s = LevelScene.Make("Slider").AddComponent<Slider>();
        s.value = value;
        return s;
    }

    static Transform Part(string name) => LevelScene.Make(name).transform;

    /// <summary>
    /// Euler angles come back in 0..360; this maps them to -180..180, so 350 reads as -10.
    /// </summary>
    static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

    static GameManager Manager()
    {
        // Only LevelCompletePanel is set, which TaskComplete uses. A path through GameLoose would
        // also need LevelFailedPanel.
        var m = LevelScene.Make("GameManager").AddComponent<GameManager>();
        m.LevelCompletePanel = LevelScene.Make("LevelCompletePanel", false);
        return m;
    }

    /// <summary>
    /// Builds a tagged object with a Rigidbody and a non-trigger BoxCollider, so the tool's
    /// collider must be the trigger for Host to deliver the contact. Trees reuse this helper with
    /// the tag "Tree".
    /// </summary>
    static Collider Stone(string tag = "Stone")
    {
        var stone = LevelScene.Make("Stone", true, tag);
        stone.AddComponent<Rigidbody>();
        return stone.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// All three parts get limits of -30 to 30 degrees and speed 1. The AudioSource lets the tests
    /// see whether the movement sound is playing.
    /// </summary>
    static ExcavatorControls Controls(float body, float arm, float elbow)
    {
        var c = LevelScene.Make("Excavator").AddComponent<ExcavatorControls>();
        (c.Body_T, c.Arm_T, c.Elbow_T) = (Part("Body"), Part("Arm"), Part("Elbow"));
        (c.minBody, c.maxBody, c.minArm, c.maxArm, c.minElbow, c.maxElbow) = (-30, 30, -30, 30, -30, 30);
        c.Body_Speed = c.Arm_Speed = c.Elbow_Speed = 1f;
        (c.Body_Slider, c.Arm_Slider, c.Elbow_Slider) = (Slider(body), Slider(arm), Slider(elbow));
        c.MechanicalMove = c.gameObject.AddComponent<AudioSource>();
        return c;
    }

    [Fact]
    public void SlidersTurnTheExcavatorArmAStepAFrame()
    {
        // Run(0.2) is 10 frames. The expected angles mean slider 1 turns a part +1 degree a frame,
        // slider 0 turns it -1 degree a frame, and 0.5 holds it still.
        var c = Controls(1f, 0f, 0.5f);
        Host.Run(0.2f);
        Assert.Equal(10f, c.Body_T.localEulerAngles.y, 3);
        Assert.Equal(-10f, Signed(c.Arm_T.localEulerAngles.x), 3);
        Assert.Equal(0f, Signed(c.Elbow_T.localEulerAngles.x), 3);
        Assert.True(c.MechanicalMove.isPlaying);
    }

    [Fact]
    public void LimitStopsThePartAndTheSound()
    {
        // Over 50 frames the elbow would turn 50 degrees, but it must end at its -30 limit, with
        // one frame's step of slack. With the other sliders at 0.5, nothing moves any more, so the
        // sound must be off.
        var c = Controls(0.5f, 0.5f, 0f);
        Host.Run(1f);
        Assert.InRange(Signed(c.Elbow_T.localEulerAngles.x), -31.01f, -29.99f);
        Assert.False(c.MechanicalMove.isPlaying);
    }

    [Fact]
    public void HandTiltsAndCarriesOneStoneToTheDropZone()
    {
        var hand = LevelScene.Make("Hand").AddComponent<Excavator_Hand>();
        var handCollider = hand.gameObject.AddComponent<BoxCollider>();
        handCollider.isTrigger = true;
        // The hand turns its own transform, and the bucket (Object_T) is parented under it.
        hand.Hand_T = hand.transform;
        (hand.minHand, hand.maxHand, hand.Hand_Speed) = (-20f, 20f, 2f);
        hand.Hand_Slider = Slider(1f);
        hand.MechanicalMove = hand.gameObject.AddComponent<AudioSource>();
        (hand.AttachTag, hand.DetachTag) = ("Stone", "Drop");
        hand.Object_T = Part("Bucket");
        hand.Object_T.parent = hand.transform;
        hand.Detach_T = Part("DropPoint");
        hand.Detach_T.position = new Vector3(5f, 0f, 2f);
        // 15 frames at 2 degrees a frame would make 30 degrees. The range expects the hand to stop
        // at its 20-degree limit, at most one step past, and the sound to stop there.
        Host.Run(0.3f);
        Assert.InRange(hand.Hand_T.localEulerAngles.x, 19.99f, 22.01f);
        Assert.False(hand.MechanicalMove.isPlaying);

        var stone = Stone();
        var second = Stone();
        // Both stones touch the hand, but only the first is taken: it is parented under the bucket
        // and loses its Rigidbody. The second stays free and keeps its tag. The Rigidbody is
        // already null right after Touch because the stub destroys components at once.
        Host.Touch(handCollider, stone);
        Host.Touch(handCollider, second);
        Assert.Same(hand.Object_T, stone.transform.parent);
        Assert.Null(stone.GetComponent<Rigidbody>());
        Assert.Null(second.transform.parent);
        Assert.Equal("Stone", second.tag);

        // Touching an object tagged with DetachTag releases the stone at Detach_T's x, retags it
        // StoneDone and gives it a new Rigidbody of mass 100.
        Host.Touch(handCollider, LevelScene.Trigger("Drop"));
        Assert.Null(stone.transform.parent);
        Assert.Equal("StoneDone", stone.tag);
        Assert.Equal(5f, stone.transform.position.x, 3);
        Assert.Equal(100f, stone.GetComponent<Rigidbody>().mass);
    }

    static Excavator_Claw Claw(float hand, float claw)
    {
        // Both claws start at 0; the right one opens toward -30 and the left toward +30.
        var c = LevelScene.Make("Claw").AddComponent<Excavator_Claw>();
        (c.Hand_T, c.Claw_Right, c.Claw_Left) = (Part("Hand"), Part("ClawRight"), Part("ClawLeft"));
        (c.minClawRight, c.maxClawRight, c.minClawLeft, c.maxClawLeft) = (-30f, 0f, 0f, 30f);
        (c.Hand_Speed, c.Claw_Speed) = (10f, 1f);
        (c.Hand_Slider, c.Claw_Slider) = (Slider(hand), Slider(claw));
        c.MechanicalMove = c.gameObject.AddComponent<AudioSource>();
        return c;
    }

    [Fact]
    public void ClawCatchesATreeWhenClosedAndLetsGoWhenOpened()
    {
        var claw = Claw(1f, 0f);
        var clawCollider = claw.gameObject.AddComponent<BoxCollider>();
        clawCollider.isTrigger = true;
        // After 40 frames the hand is at 40 degrees on y. With claw slider 0, both claws end at
        // their open limits and ClawState is false.
        Host.Run(0.8f);
        Assert.Equal(40f, claw.Hand_T.eulerAngles.y, 2);
        Assert.InRange(Signed(claw.Claw_Right.localEulerAngles.x), -31.01f, -29.99f);
        Assert.InRange(claw.Claw_Left.localEulerAngles.x, 29.99f, 31.01f);
        Assert.False(claw.ClawState);

        var tree = Stone("Tree");
        // The tree is touched while the claw is open, and closing the claw then catches it: the
        // tree is parented to the claw and loses its Rigidbody.
        Host.Touch(clawCollider, tree);
        claw.Claw_Slider.value = 1f;
        Host.Run(0.8f);
        Assert.True(claw.ClawState);
        Assert.Same(claw.transform, tree.transform.parent);
        Assert.Null(tree.GetComponent<Rigidbody>());

        // Opening the claw again releases the tree and gives it a Rigidbody of mass 10.
        claw.Claw_Slider.value = 0f;
        Host.Run(0.8f);
        Assert.Null(tree.transform.parent);
        Assert.Equal(10f, tree.GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void ClawStateChangesPastItsTwoAngles()
    {
        // Slider 0 opens the claws from 0. The expected states put ClawState true after 10 frames
        // and false after 20. Closing from there, ClawState is still false after 15 frames and
        // true after 20.
        var claw = Claw(0.5f, 0f);
        Host.Run(0.2f);
        Assert.True(claw.ClawState);
        Host.Run(0.2f);
        Assert.False(claw.ClawState);
        claw.Claw_Slider.value = 1f;
        Host.Run(0.3f);
        Assert.False(claw.ClawState);
        Host.Run(0.1f);
        Assert.True(claw.ClawState);
    }

    [Fact]
    public void ClosedClawDoesNotCatchATree()
    {
        // Slider 0.5 moves neither claw, and a tree touching the unmoved claw is expected not to
        // be caught.
        var claw = Claw(0.5f, 0.5f);
        var clawCollider = claw.gameObject.AddComponent<BoxCollider>();
        clawCollider.isTrigger = true;
        var tree = Stone("Tree");
        Host.Touch(clawCollider, tree);
        Host.Run(0.1f);
        Assert.Null(tree.transform.parent);
    }

    /// <summary>
    /// The cutter's collider is left as a non-trigger here. ToggleControls with the toggle on has
    /// to make it a trigger, since Host drops contacts between two non-triggers. All patches start
    /// hidden.
    /// </summary>
    static Excavator_Cutter Cutter(int patches)
    {
        var c = LevelScene.Make("Cutter").AddComponent<Excavator_Cutter>();
        c.Cutter_Animator = c.gameObject.AddComponent<Animator>();
        c.Particle = LevelScene.Make("Particle", false);
        c.Tag = "Stone";
        c.CutterToggle = c.gameObject.AddComponent<Toggle>();
        c.CutterCollider = c.gameObject.AddComponent<BoxCollider>();
        c.TimetoDestroy = 3f;
        c.cutterSound = c.gameObject.AddComponent<AudioSource>();
        c.ControlsObj = LevelScene.Make("CutterControls", false);
        c.roadPatches = new GameObject[patches];
        for (int i = 0; i < patches; i++)
            c.roadPatches[i] = LevelScene.Make("patch" + i, false);
        c.CutterToggle.isOn = true;
        c.ToggleControls();
        return c;
    }

    [Fact]
    public void CutterCutsAHeldStoneAndShowsTheNextPatch()
    {
        var manager = Manager();
        var cutter = Cutter(2);
        // One frame after the toggle is switched on, the controls are shown and the animator and
        // sound are enabled.
        Host.Step(0.02f);
        Assert.True(cutter.ControlsObj.activeSelf && cutter.Cutter_Animator.enabled && cutter.cutterSound.enabled);

        Host.Touch(cutter.CutterCollider, Stone());
        Assert.True(cutter.Particle.activeSelf);
        // 1.9 s of contact (95 frames) is not enough, but 2.1 s is. The cut shows patch 0 only,
        // hides the particle, turns the collider back into a non-trigger and completes the level.
        Host.Run(1.9f);
        Assert.Equal("Playing", manager.GameStatus);
        Host.Run(0.2f);
        Assert.True(cutter.roadPatches[0].activeSelf);
        Assert.False(cutter.roadPatches[1].activeSelf || cutter.Particle.activeSelf || cutter.CutterCollider.isTrigger);
        Assert.Equal("Complete", manager.GameStatus);

        cutter.CutterToggle.isOn = false;
        cutter.ToggleControls();
        Assert.False(cutter.Cutter_Animator.enabled || cutter.cutterSound.enabled);
    }

    [Fact]
    public void CutterStopsAtTheLastPatch()
    {
        Manager();
        var cutter = Cutter(1);
        // Each round turns the trigger back on through ToggleControls and cuts again. With a
        // single patch, c is expected to stay 1 after two cuts.
        for (int cut = 0; cut < 2; cut++)
        {
            cutter.ToggleControls();
            Host.Touch(cutter.CutterCollider, Stone());
            Host.Run(2.1f);
        }
        Assert.Equal(1, cutter.c);
        Assert.True(cutter.roadPatches[0].activeSelf);
    }

    static Excavator_Drill Drill()
    {
        // Unlike the cutter, the drill's collider is made a trigger here.
        var d = LevelScene.Make("Drill").AddComponent<Excavator_Drill>();
        d.Drill_Animator = d.gameObject.AddComponent<Animator>();
        d.Particle = LevelScene.Make("Particle", false);
        d.DrillCollider = d.gameObject.AddComponent<BoxCollider>();
        d.DrillCollider.isTrigger = true;
        d.Tag = "Stone";
        d.TimetoDestroy = 3f;
        d.DrillToggle = d.gameObject.AddComponent<Toggle>();
        d.DrillSound = d.gameObject.AddComponent<AudioSource>();
        d.ControlsObj = LevelScene.Make("DrillControls", false);
        d.CameraBtn = LevelScene.Make("CameraButton", false);
        d.roadPatches = new[] { LevelScene.Make("patch0", false), LevelScene.Make("patch1", false) };
        d.DrillToggle.isOn = true;
        d.ToggleControls();
        return d;
    }

    [Fact]
    public void DrillFinishesACutThenWaitsForTheStoneToLeave()
    {
        var manager = Manager();
        var drill = Drill();
        Host.Step(0.02f);
        // Switching the drill on also shows the camera button.
        Assert.True(drill.ControlsObj.activeSelf && drill.CameraBtn.activeSelf && drill.Drill_Animator.enabled);
        var stone = Stone();
        Host.Touch(drill.DrillCollider, stone);
        Host.Run(2.1f);
        Assert.True(drill.roadPatches[0].activeSelf);
        Assert.Equal("Complete", manager.GameStatus);

        // A second stone entering while the first is still inside does not start a cut, so after 1
        // s the particle is still hidden.
        var next = Stone();
        Host.Touch(drill.DrillCollider, next);
        Host.Run(1f);
        Assert.False(drill.Particle.activeSelf);

        // Once both stones have left and one enters anew, a further 2.1 s shows the second patch.
        Host.Untouch(drill.DrillCollider, stone);
        Host.Untouch(drill.DrillCollider, next);
        Host.Touch(drill.DrillCollider, next);
        Host.Run(2.1f);
        Assert.True(drill.roadPatches[1].activeSelf);
    }

    [Fact]
    public void LeavingEarlyOrSwitchingOffStopsTheCount()
    {
        var manager = Manager();
        var drill = Drill();
        var cutter = Cutter(1);
        var stone = Stone();
        void NothingCut()
        {
            Assert.False(drill.Particle.activeSelf || cutter.Particle.activeSelf);
            Assert.False(drill.roadPatches[0].activeSelf || cutter.roadPatches[0].activeSelf);
            Assert.Equal("Playing", manager.GameStatus);
        }
        // Each tool gets 1.5 s and then 1.9 s of contact, split by an exit. That is 3.4 s in all,
        // yet nothing is cut, so leaving resets the count.
        foreach (Collider tool in new Collider[] { drill.DrillCollider, cutter.CutterCollider })
        {
            Host.Touch(tool, stone);
            Host.Run(1.5f);
            Host.Untouch(tool, stone);
            Host.Touch(tool, stone);
            Host.Run(1.9f);
            Host.Untouch(tool, stone);
            Host.Run(3f);
        }
        NothingCut();

        // Both tools touch the stone at once. Switching both off after 1.5 s keeps anything from
        // being cut over the following 3 s.
        Host.Touch(drill.DrillCollider, stone);
        Host.Touch(cutter.CutterCollider, stone);
        Host.Run(1.5f);
        drill.DrillToggle.isOn = cutter.CutterToggle.isOn = false;
        drill.ToggleControls();
        cutter.ToggleControls();
        Host.Run(3f);
        NothingCut();

        // The drill's earlier contact was never ended, so it keeps getting OnTriggerStay and needs
        // no new Touch. After 2.1 s both tools have cut.
        drill.DrillToggle.isOn = cutter.CutterToggle.isOn = true;
        drill.ToggleControls();
        cutter.ToggleControls();
        // The cutter's collider is a trigger again, so the engine reports the stone in it anew.
        Host.Touch(cutter.CutterCollider, stone);
        Host.Run(2.1f);
        Assert.True(drill.roadPatches[0].activeSelf && cutter.roadPatches[0].activeSelf);
    }

    [Fact]
    public void ModulesShowTheDrillOnlyWhenEnabled()
    {
        // Module 0 has the drill disabled but its objects made active, and module 1 the reverse.
        // One frame later, each module shows the drill and its controls exactly when EnableDrill
        // is set.
        var modules = new ExcavatorModules[2];
        for (int i = 0; i < 2; i++)
        {
            modules[i] = LevelScene.Make("Excavator").AddComponent<ExcavatorModules>();
            modules[i].EnableDrill = i == 1;
            modules[i].Drill = LevelScene.Make("Drill", i == 0);
            modules[i].DrillControls = LevelScene.Make("DrillControls", i == 0);
        }
        Host.Step(0.02f);
        Assert.False(modules[0].Drill.activeSelf || modules[0].DrillControls.activeSelf);
        Assert.True(modules[1].Drill.activeSelf && modules[1].DrillControls.activeSelf);
    }

    /// <summary>
    /// Each argument group becomes one Parts entry, driven by the axis named by its index ("0",
    /// "1", ...), which is set to 1 here. Every attribute gets speed 1, limits -1 to 2 and 30
    /// degrees a second for free rotation. The axes live in a static dictionary that Host.Reset
    /// leaves alone, so each machine sets its own.
    /// </summary>
    static MachineController Machine(params PartMovementType[][] groups)
    {
        var m = LevelScene.Make("Machine").AddComponent<MachineController>();
        m.inputs = new float[groups.Length];
        m.part = new Parts[groups.Length];
        for (int i = 0; i < groups.Length; i++)
        {
            m.part[i] = new Parts { attributes = new PartAttributes[groups[i].Length] };
            for (int j = 0; j < groups[i].Length; j++)
                m.part[i].attributes[j] = new PartAttributes { parts = LevelScene.Make($"part{i}.{j}"), movement = groups[i][j],
                    speed = 1f, positiveLimit = 2f, negativeLimit = -1f, limitlessRotationSpeed = 30f };
            CrossPlatformInputManager.SetAxis(i.ToString(), 1f);
        }
        return m;
    }

    [Fact]
    public void JoystickAxesMoveAndTurnTheMachineParts()
    {
        // After 1 s (50 frames) at input 1, the X and Y parts have moved 1 unit. The RotateY part
        // at -0.4 is expected to stay at 0, and the free RotateZ part turns 30 degrees.
        var m = Machine(new[] { PartMovementType.X, PartMovementType.Y }, new[] { PartMovementType.RotateY }, new[] { PartMovementType.RotateZ });
        m.part[1].attributes[0].positiveLimit = 90f;
        m.part[2].attributes[0].limitlessRotation = true;
        CrossPlatformInputManager.SetAxis("1", -0.4f);
        Host.Run(1f);
        Assert.Equal(1f, m.part[0].attributes[0].parts.transform.localPosition.x, 3);
        Assert.Equal(1f, m.part[0].attributes[1].parts.transform.localPosition.y, 3);
        Assert.Equal(0f, m.part[1].attributes[0].parts.transform.localEulerAngles.y, 3);
        Assert.Equal(30f, m.part[2].attributes[0].parts.transform.localEulerAngles.z, 2);

        CrossPlatformInputManager.SetAxis("1", 1f);
        Host.Run(1f);
        // 90·(1−0.98^50), about 57.2, is what closing 2% of the gap to the 90-degree limit on each
        // of 50 frames gives, starting from 0.
        Assert.Equal(90f * (1f - System.MathF.Pow(0.98f, 50)), m.part[1].attributes[0].parts.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void MovesStopAtTheLimitAndOnlyFreeRotationPassesIts()
    {
        var m = Machine(new[] { PartMovementType.Z }, new[] { PartMovementType.RotateX }, new[] { PartMovementType.RotateX });
        m.part[1].attributes[0].positiveLimit = m.part[2].attributes[0].positiveLimit = 60f;
        m.part[1].attributes[0].speed = 5f;
        m.part[2].attributes[0].limitlessRotation = true;
        // Over 125 frames the Z part stops at its limit of 2, at most one 0.02 step past. The
        // RotateX part at speed 5 settles on 60. The free one ignores its limit and reaches 30 ×
        // 2.5 = 75.
        Host.Run(2.5f);
        Assert.InRange(m.part[0].attributes[0].parts.transform.localPosition.z, 2f, 2.021f);
        Assert.InRange(m.part[1].attributes[0].parts.transform.localEulerAngles.x, 59.9f, 60.01f);
        Assert.InRange(m.part[2].attributes[0].parts.transform.localEulerAngles.x, 74.9f, 75.1f);
    }

    [Fact]
    public void NegativeMovesStopAtTheLowerLimitAndComeBack()
    {
        var m = Machine(new[] { PartMovementType.X, PartMovementType.Y, PartMovementType.Z });
        CrossPlatformInputManager.SetAxis("0", -1f);
        // 75 frames at -1 bring all three parts to the lower limit of -1, at most one step past.
        Host.Run(1.5f);
        // Each part moves along its own axis only, so the sum of its coordinates is its place on it.
        float Along(PartAttributes a) => a.parts.transform.localPosition.x + a.parts.transform.localPosition.y + a.parts.transform.localPosition.z;
        Assert.All(m.part[0].attributes, a => Assert.InRange(Along(a), -1.021f, -1f));

        CrossPlatformInputManager.SetAxis("0", 1f);
        // Half a second at +1 moves each part back by 0.5, to about -0.5.
        Host.Run(0.5f);
        Assert.All(m.part[0].attributes, a => Assert.InRange(Along(a), -0.53f, -0.49f));
    }
}
