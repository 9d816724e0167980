using System.Windows.Forms;

namespace FTM.Shared {
    /// <summary>
    /// A message for the main window's status banner: its kind, title and text, and the control
    /// the banner takes the user to when clicked.
    /// </summary>
    public class FtmStatusMessage {

        public FtmStatusMessage(FtmStatusType statusType, string title, string message, Control control = null,
            bool isPreviousUnknownStatus = false, bool showOccurrenceCount = false) {
            StatusType = statusType;
            Title = title;
            Message = message;
            Control = control;
            IsPreviousUnknownStatus = isPreviousUnknownStatus;
            ShowOccurrenceCount = showOccurrenceCount;
        }

        public FtmStatusType StatusType { get; }

        public string Title { get; }

        public string Message { get; }

        public Control Control { get; }

        /// <summary>
        /// A message flagged so is not shown by the main window.
        /// </summary>
        public bool IsPreviousUnknownStatus { get; }

        public bool ShowOccurrenceCount { get; }

        /// <summary>
        /// Whether the user may turn this message off; true unless the message says otherwise.
        /// </summary>
        public bool CanBeStoppedShowing { get; set; } = true;
    }
}
