// Stand-in for the standard assets' CrossPlatformInputManager: virtual axes by name. SetAxis plays the
// on-screen joystick's part; an axis never set reads 0.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;

        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
