// Stand-in for UnityEngine.UI.Text (Unity UI, not available here).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
