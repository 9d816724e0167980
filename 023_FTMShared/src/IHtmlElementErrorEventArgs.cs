using System;
using System.Windows.Forms;

namespace FTM.Shared {
    /// <summary>
    /// Provides information about Microsoft lexical analyzer errors during the parsing of an HTML document.
    /// </summary>
    public interface IHtmlElementErrorEventArgs {

        /// <summary>
        /// Indicates whether the frame in which the error occurred is the main frame.
        /// </summary>
        bool IsMainFrame { get; }

        /// <summary>
        /// The description of the error.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Indicates whether error event has been handled.
        /// </summary>
        bool Handled { get; set; }

        /// <summary>
        /// The line number of the error.
        /// </summary>
        int LineNumber { get; }

        /// <summary>
        /// The URL of the file that contains the error.
        /// </summary>
        Uri Url { get; }

        /// <summary>
        /// The code number of the error that occurred.
        /// </summary>
        int ErrorCode { get; }
    }
}
