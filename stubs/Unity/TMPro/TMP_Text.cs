// Stand-in for Unity: TextMesh Pro's base text component.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string textValue = "";

        public string text
        {
            get { return textValue; }
            set { textValue = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
