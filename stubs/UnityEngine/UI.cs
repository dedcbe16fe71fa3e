// A plain stand-in for the Unity engine (UnityEngine.UI, TMPro): the texts of the interface,
// which only hold their text. It is not Unity.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text = string.Empty;
    }
}
