// Stand-in for the text package (not the package itself): a text keeps the string and colour
// that the scripts give it.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
