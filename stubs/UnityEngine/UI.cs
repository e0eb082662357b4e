// Stand-in for Unity's UI components (UnityEngine.UI): plain fields that the game's scripts set
// and the player prints. Not Unity's code; only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
