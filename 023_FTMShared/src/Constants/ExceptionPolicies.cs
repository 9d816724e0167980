/*
 * Names of exception-handling policies. Default equals the literal that WindowsLog passes to
 * ExceptionPolicy.HandleException.
 */
namespace FTM.Shared.Constants
{
    public class ExceptionPolicies
    {
        public const string Default = "Default Policy";
        public const string Sync = "Sync Policy";
        public const string Warning = "Warn Policy";
    }
}
