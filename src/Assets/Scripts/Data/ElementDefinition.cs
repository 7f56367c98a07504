/*
 * Attack and defense values attached to one ElementType.
 */
namespace Idle.Data
{
    public class ElementDefinition
    {
        public ElementType Type;
        public float Attack;
        public float Defense;
    }
}
