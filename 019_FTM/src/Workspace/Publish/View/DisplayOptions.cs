using System;

namespace FTM.Workspace.Publish.View
{

    /// <summary>
    /// Each option is a separate bit so they combine, e.g. Export | Print = 0x6; None (0) shows
    /// nothing.
    /// </summary>
    [Flags]
    /// <summary>
    /// These are options to add to the PublishPageViewer.
    /// The display of the options will be determined by the content of the pane or the document.
    /// </summary>
    public enum DisplayOptions
    {
        None = 0x0,
        Send = 0x1,
        Export = 0x2,
        Print = 0x4
    }

}
