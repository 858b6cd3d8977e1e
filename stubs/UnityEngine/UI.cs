// Stand-in for UnityEngine.UI (uGUI): Image, Button and InputField as the game's scripts use them.
// Nothing is drawn; the host reads their state.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
