// Stands in for the sign-in client's adapter that turns service exceptions into messages for the
// user; the shell hands it its message box service at start.
namespace Sync.JALTALOR.Utils
{
    public static class ExceptionToUserMessageAdapter
    {
        public static object DefaultMessageBoxService { get; set; }
    }
}
