/*
 * Reports a data download failure with a numeric code and message.
 */
namespace Idle
{
    public interface IErrorHandler
    {
        void HandleDownloadDataError(long code, string message);
    }
}
