/*
 * An exception that records which ErrorType caused it. The enum name becomes the message, and the
 * wrapped exception becomes InnerException.
 */
namespace FTM.Media.Views.ScanMedia {
    using System;

    public class DeviceException : Exception {
        public enum ErrorType {
            Unknown,
            NotInstalled,
            CannotConnect,
            ActionFailed
        }

        /// <summary>
        /// Describes the error that triggered the DeviceException.
        /// </summary>
        public ErrorType Error {
            get;
            private set;
        }

        public DeviceException(Exception exception, ErrorType type)
          : base(Enum.GetName(typeof(ErrorType), type), exception) {
            this.Error = type;
        }
    }
}
