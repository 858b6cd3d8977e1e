// Stand-in for TextMeshPro's TextMeshProUGUI: a UI text with its string, colour and enabled state.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
