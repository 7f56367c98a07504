// Stand-in for Unity: a UI slider holding a value within its range.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float maxValueField = 1f;
        private float valueField;

        public float maxValue
        {
            get { return maxValueField; }
            set
            {
                maxValueField = value;
                this.value = valueField;
            }
        }

        public float value
        {
            get { return valueField; }
            set { valueField = value < 0f ? 0f : value > maxValueField ? maxValueField : value; }
        }
    }
}
