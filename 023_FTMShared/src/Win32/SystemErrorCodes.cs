/*
 * Win32 error codes used by the code: success, 0, and sharing violation, 32.
 */
namespace FTM.Shared.Win32 {
    public static class SystemErrorCodes {
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_SHARING_VIOLATION = 32;
    }

}
