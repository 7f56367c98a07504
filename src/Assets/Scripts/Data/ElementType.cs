/*
 * The six elements, matching in name and order the non-gold fields of Resources.
 */
namespace Idle.Data
{
    public enum ElementType
    {
        Fire,
        Water,
        Air,
        Ether,
        Mind,
        Spirit
    }
}
