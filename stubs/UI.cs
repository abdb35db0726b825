// Stand-in for Unity's UI components (UnityEngine.UI) and TextMeshPro: they hold what the scripts
// set and read. A Button keeps its click listener (target, method, argument) as serialized data, as
// Unity's persistent listeners do; the host calls it when the button is tapped.
// The scripts name these two namespaces without using anything in them; a namespace exists in an
// assembly only through a type, so each holds an empty placeholder.
namespace UnityEngine.Events
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public MonoBehaviour onClickTarget;
        public string onClickMethod;
        public int? onClickArgument;

        public Image image => GetComponent<Image>();
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        public float value;
    }

    public class ScrollRect : Behaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}
