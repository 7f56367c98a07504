// Stand-in for Unity: a UI slider holding a value within its range.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float minValueField;
        private float maxValueField = 1f;
        private float valueField;

        public float minValue
        {
            get { return minValueField; }
            set
            {
                minValueField = value;
                this.value = valueField;
            }
        }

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
            set { valueField = value < minValueField ? minValueField : value > maxValueField ? maxValueField : value; }
        }
    }
}
