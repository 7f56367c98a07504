/*
 * Empty IAds implementation with no behavior.
 */
namespace Brivabex.Sl
{
    public class NullAds : IAds
    {
    }
}
