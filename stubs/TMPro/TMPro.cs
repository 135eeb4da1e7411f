// Stand-in for TextMesh Pro (TMPro): UI text that keeps its string and font size.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
        [field: SerializeField] public float fontSize { get; set; } = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
