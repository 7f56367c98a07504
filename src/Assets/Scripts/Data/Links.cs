/*
 * Holds two configured contact strings: an Android market URL and a support email.
 */
namespace Idle.Data
{
    public class Links
    {
        public string AndroidMarketUrl;
        public string SupportEmail;
    }
}
