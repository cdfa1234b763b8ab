// Stand-in for TextMeshPro (TMPro): the text components the game sets, holding their text and
// colour for the player's screen. Nothing is rendered.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>World-space text, drawn in a sorting order like a sprite.</summary>
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }

    /// <summary>Text on the UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
