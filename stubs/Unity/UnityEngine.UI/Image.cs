// Stand-in for Unity: a UI image showing a sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
