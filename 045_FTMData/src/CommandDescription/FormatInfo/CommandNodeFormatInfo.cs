namespace FTM.Data.CommandDescription.FormatInfo
{
    /// <summary>
    /// Formats an undo step's history text (a command node) for display, as the Edit menu's
    /// Undo and Redo items show it: the steps' texts are plain text, shown as they are.
    /// </summary>
    public class CommandNodeFormatInfo : TaldaTor.Shared.FormatInfo
    {
        public static CommandNodeFormatInfo Default { get; } = new CommandNodeFormatInfo();
    }
}
