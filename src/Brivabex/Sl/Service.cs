/*
 * Empty MonoGod base for scene-hosted services.
 */
namespace Brivabex.Sl
{
    public class Service : MonoGod
    {
    }
}
