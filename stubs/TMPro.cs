// Plain stand-ins for TextMesh Pro's text and for Unity's SceneManagement, which Main.cs names.
namespace UnityEngine.SceneManagement { }

namespace TMPro {
    public class TextMeshProUGUI {
        public string text;
    }
}
