using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
    }

    /// <summary>
    /// Sets a serialized field as the scene would, private ones included; given a type, sets its static
    /// field as a fresh start of the game would find it.
    /// </summary>
    protected static void Set(object target, string field, object value)
    {
        var type = target as System.Type ?? target.GetType();
        type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .SetValue(target is System.Type ? null : target, value);
    }
}
