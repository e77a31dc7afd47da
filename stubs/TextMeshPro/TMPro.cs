// Stand-in for TextMeshPro (TMPro): text components that keep their text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
