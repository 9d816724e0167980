/*
 * Delegate type for handlers of copy-progress events; each receives the sender and a
 * CopyProgressEventArgs.
 */
namespace FTM.ShellLib {
    public delegate void CopyProgressEventHandler(object sender, CopyProgressEventArgs e);
}
