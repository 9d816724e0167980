/*
 * Defines the history commands for adding and removing a bookmark, each with fixed resource text
 * and an Information trace event with id 1.
 */
using static FTM.Shared.Utils;

using FTM.Shared.Commands;

namespace FTM.Data.Commands.Tags
{
    /// <summary>
    /// Command object for adding a bookmark.
    /// </summary>
    public class CommandAddBookmark : CommandBoundary
    {
        public CommandAddBookmark()
            : base(FTM.Data.Properties.Resources.AddBookmarkCommandString, CommandManager.Current)
        {
            // Instrumentation
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddBookmark");
        }
    }

    /// <summary>
    /// Command object for removing a bookmark.
    /// </summary>
    public class CommandRemoveBookmark : CommandBoundary
    {
        /// <summary>
        /// The trace key says Delete while the class says Remove, so code that matches events must
        /// use "People.DeleteBookmark".
        /// </summary>
        public CommandRemoveBookmark()
            : base(FTM.Data.Properties.Resources.RemoveBookmarkCommandString, CommandManager.Current)
        {
            // Instrumentation
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.DeleteBookmark");
        }
    }
}
