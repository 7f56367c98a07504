/*
 * Maps one World to another World; implementations decide what changes.
 */
using Idle.Data;

namespace Idle.User
{
    public interface IWorldConverter
    {
        World Convert(World world);
    }
}
