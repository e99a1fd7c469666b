/*
 * Checks the SmoothFollow, TimedObjectActivator and TimedObjectDestructor helpers by adding them
 * to bare objects, setting private serialized fields through Set, and running time with Host. Each
 * test checks just before and just after the moment a helper should act.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

public class UtilityTests : SceneTest
{
    [Fact]
    public void CameraFollowsBehindTheTargetAndLooksAtIt()
    {
        var target = LevelScene.Make("Truck").transform;
        var follow = LevelScene.Make("Camera").AddComponent<SmoothFollow>();
        Set(follow, "target", target);
        Set(follow, "rotationDamping", 2f);
        Set(follow, "heightDamping", 2f);
        // Five seconds with the target at rest let the camera settle before the target moves.
        Host.Run(5f);
        target.position = new Vector3(3f, 1f, 4f);
        target.rotation = Quaternion.Euler(0f, 90f, 0f);

        // One step later the camera has started rising toward the new height, but damping keeps it
        // well short of it.
        Host.Step(0.02f);
        Assert.InRange(follow.transform.position.y, 5.01f, 5.5f);
        Host.Run(10f);

        // Settled, the camera is 10 behind the target's facing (+x after the 90° turn) and 5
        // above: (3 - 10, 1 + 5, 4) = (-7, 6, 4), looking along (10, -5, 0) normalised by √125.
        Near(new Vector3(-7f, 6f, 4f), follow.transform.position);
        Near(new Vector3(10f, -5f, 0f) * (1f / System.MathF.Sqrt(125f)), follow.transform.rotation * Vector3.forward);
    }

    /// <summary>
    /// Compares each axis to two decimal places.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }

    [Fact]
    public void ActivatorActsOnEachEntryAtItsDelay()
    {
        // Resets into a scene named Town so the reload can be recognised by name.
        Host.Reset("Town");
        var (shown, hidden, doomed) = (LevelScene.Make("shown", false), LevelScene.Make("hidden"), LevelScene.Make("doomed"));
        // The timer is created inactive and filled in before it is switched on, so its entries are
        // in place when it starts.
        var timer = LevelScene.Make("Timer", false).AddComponent<TimedObjectActivator>();
        timer.entries.entries = new[] {
            new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Activate, delay = 1f },
            new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Deactivate, delay = 2f },
            new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 3f },
            new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 4f } };
        timer.gameObject.SetActive(true);

        // Each pass checks 0.1 s before a whole second (0.9, 1.9, 2.9, 3.9 s), so an entry with
        // delay d has acted on every pass past d; the cast uses Unity's bool conversion, false
        // once destroyed.
        Host.Run(0.9f);
        for (int second = 1; second <= 4; second++)
        {
            Assert.Equal(second > 1, shown.activeSelf);
            Assert.Equal(second <= 2, hidden.activeSelf);
            Assert.Equal(second <= 3, (bool)doomed);
            Assert.True(timer);
            Host.Run(1f);
        }
        // After the 4 s reload the objects created here are gone and Town is the loaded scene.
        Assert.True(shown == null && timer == null);
        Assert.Equal("Town", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void DestructorRemovesItsObjectAfterTheTimeOut()
    {
        // Two destructors with a 2 s timeout, the second set to detach its children; each starts
        // inactive so its fields are set before it runs.
        var kept = new GameObject[2];
        var destructors = new TimedObjectDestructor[2];
        for (int i = 0; i < 2; i++)
        {
            destructors[i] = LevelScene.Make("Debris", false).AddComponent<TimedObjectDestructor>();
            Set(destructors[i], "m_TimeOut", 2f);
            Set(destructors[i], "m_DetachChildren", i == 1);
            kept[i] = LevelScene.Make("Child");
            kept[i].transform.parent = destructors[i].transform;
            destructors[i].gameObject.SetActive(true);
        }
        Host.Run(1.9f);
        Assert.True(destructors[0] && destructors[1]);
        Host.Run(0.2f);
        // By 2.1 s both are destroyed; the first takes its child with it, while the second's child
        // survives without a parent.
        Assert.False(destructors[0] || destructors[1] || kept[0]);
        Assert.True(kept[1] && kept[1].transform.parent == null);
    }
}
