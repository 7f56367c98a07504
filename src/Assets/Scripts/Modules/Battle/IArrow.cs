/*
 * Empty marker interface in the battle namespace, with no members.
 */
namespace Idle.Battle
{
    public interface IArrow
    {
    }
}
