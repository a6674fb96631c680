/*
 * Immutable payloads for a message box's texts: MessageBoxInfo for a plain box with only a cancel
 * button, MessageBoxRequestInfo for a box that also has an action button. The view casts each
 * payload straight back, so each type must travel with its matching event.
 */
namespace ShooterEngine.General.MessageBox.Data
{
    public class MessageBoxInfo
    {
        public MessageBoxInfo(string caption, string message, string cancelButtonText)
        {
            Caption = caption;
            Message = message;
            CancelButtonText = cancelButtonText;
        }

        public string Caption { get; }
        public string Message { get; }
        public string CancelButtonText { get; }
    }

    public class MessageBoxRequestInfo
    {
        public MessageBoxRequestInfo(string caption, string message, string cancelButtonText, string actionButtonText)
        {
            Caption = caption;
            Message = message;
            CancelButtonText = cancelButtonText;
            ActionButtonText = actionButtonText;
        }

        public string Caption { get; }
        public string Message { get; }
        public string CancelButtonText { get; }
        public string ActionButtonText { get; }
    }
}
