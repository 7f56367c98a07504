/*
 * Shows a download error in a confirmation dialog; message "Timeout" with code 5 reads "Timeout
 * (5)".
 */
using Idle.Ui;

namespace Idle
{
    public class ErrorHandler : IErrorHandler
    {
        public void HandleDownloadDataError(long code, string message)
        {
            DialogWindowController.Show(message + " (" + code + ")", DialogSettings.DefaultConfirmation());
        }
    }
}
