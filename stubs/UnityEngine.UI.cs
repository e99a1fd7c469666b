// Stand-in for Unity's UI types (UnityEngine.UI) that src/ reads and writes: Text, Slider and Toggle
// hold their values only; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
