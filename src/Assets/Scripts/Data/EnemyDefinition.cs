/*
 * Per-enemy data: name, element, attack interval and animation delay, and HP and DPS as relative
 * doubles.
 */
namespace Idle.Data
{
    public class EnemyDefinition
    {
        public string Name;
        public ElementType Element;
        public float AttackInterval;
        public float AttackAnimationDelay;
        public double RelativeHP;
        public double RelativeDPS;
    }
}
