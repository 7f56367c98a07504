/*
 * Flags that tell the dialog view which buttons also close the window. The two factories return
 * the confirmation preset and the yes/no preset, leaving every other flag false.
 */
namespace Idle.Ui
{
    public class DialogSettings
    {
        public bool CloseAfterConfirmation;
        public bool CloseAfterYes;
        public bool CloseAfterNo;


        public static DialogSettings DefaultConfirmation()
        {
            return new DialogSettings() {CloseAfterConfirmation = true};
        }

        public static DialogSettings DefaultYesNo()
        {
            return new DialogSettings() {CloseAfterYes = true, CloseAfterNo = true};
        }
    }
}
