/*
 * Empty ads service interface; NullAds implements it.
 */
namespace Brivabex.Sl
{
    public interface IAds
    {
    }
}
