using System.Reflection;
using System.Windows.Controls;

namespace FTM.Shared.Controls.WPFExtensions
{
    /// <summary>
    /// Selection of a PasswordBox, which WPF keeps internal: read through its Selection text range
    /// and set through its Select method.
    /// </summary>
    public static class PasswordBoxExtensions
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Start is the caret offset of the selection's start; Length is 0 when nothing is selected.
        /// </summary>
        public static (int Start, int Length) GetSelection(this PasswordBox passwordBox)
        {
            var asm = typeof(PasswordBox).Assembly;
            var range = asm.GetType("System.Windows.Documents.ITextRange");
            var pointer = asm.GetType("System.Windows.Documents.ITextPointer");
            var selection = typeof(PasswordBox).GetProperty("Selection", Flags).GetValue(passwordBox);
            var start = (int)pointer.GetProperty("Offset").GetValue(range.GetProperty("Start").GetValue(selection));
            var end = (int)pointer.GetProperty("Offset").GetValue(range.GetProperty("End").GetValue(selection));
            return (start, end - start);
        }

        public static void SetSelection(this PasswordBox passwordBox, int start, int length)
        {
            typeof(PasswordBox).GetMethod("Select", Flags).Invoke(passwordBox, new object[] { start, length });
        }
    }
}
