// Stand-in for TextMesh Pro (TMPro): a text component that only keeps its text and colour.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic { public string text { get; set; } = ""; }
}
