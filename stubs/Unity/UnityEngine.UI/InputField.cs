// Stand-in for Unity: a UI text input.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string textValue = "";

        public string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }
    }
}
