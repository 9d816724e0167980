/*
 * Carries a slideshow failure as an exception tagged with an ErrorType and turns it into a message
 * box. FileTooBig and LowDiskSpace become Yes/No questions with their own texts, and every other
 * type becomes a plain error with an OK button. The exception's own message is appended only when
 * a debugger is attached.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using FTM.Media.Properties;
using FTM.Shared;

namespace FTM.Media.Views.Slideshow
{
    class SlideShowError : Exception
    {
        internal ErrorType Error { get; private set; }

        /// <summary>
        /// Without a message, the enum member's name becomes the message.
        /// </summary>
        internal SlideShowError(ErrorType type)
            : this(type, Enum.GetName(typeof(ErrorType), type))
        {
        }

        internal SlideShowError(ErrorType type, string message)
            : this(type, null, message)
        {
        }

        /// <summary>
        /// Wrapping another exception leaves the message empty, so nothing is appended under the
        /// debugger.
        /// </summary>
        internal SlideShowError(ErrorType type, Exception exception)
            : this(type, exception, string.Empty)
        {
        }

        internal SlideShowError(ErrorType type, Exception exception, string message)
            : base(message, exception)
        {
            Error = type;
        }

        internal DialogResult ShowMessageForError()
        {
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon type = MessageBoxIcon.Error;

            string caption = Resources.SlideshowErrorTitle;
            string text = Resources.SlideshowError;
            switch (Error)
            {
                case ErrorType.FileTooBig:
                    caption = Resources.SlideshowTooBigTitle;
                    text = Resources.SlideshowTooBig;
                    buttons = MessageBoxButtons.YesNo;
                    type = MessageBoxIcon.Question;
                    break;
                case ErrorType.LowDiskSpace:
                    caption = Resources.SlideshowLowDiskSpaceTitle;
                    text = Resources.SlideshowLowDiskSpace;
                    buttons = MessageBoxButtons.YesNo;
                    type = MessageBoxIcon.Question;
                    break;
            }

            if (!string.IsNullOrEmpty(Message) && Debugger.IsAttached)
            {
                text = string.Format("{0}\n\n{1}", text, Message);
            }

            // The returned result lets callers act on the Yes or No answer for the two question
            // types.
            return MessageBox.Show(text, caption, buttons, type);
        }
    }
}
