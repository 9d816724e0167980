/*
 * Defines the history commands for attaching and detaching people and for setting a preferred
 * relationship. Attach and detach also send an Information trace event with id 1.
 */
using TaldaTor.Shared;

using FTM.Shared.Commands;
using static FTM.Shared.Utils;

using FTM.Data.DB;

namespace FTM.Data.Commands.Relationship
{
    public class CommandAttachPerson : CommandBoundary
    {
        public CommandAttachPerson(string role)
            : base(null, CommandManager.Current)
        {
            // The role string goes through ToKinship before it fills the format.
            Name = string.Format(FTM.Data.Properties.Resources.AttachPersonCommandString, role.ToKinship());

            // Instrumentation
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.Attach");
        }
    }

    public class CommandDetachPerson : CommandBoundary
    {
        /// <summary>
        /// The text is a fixed resource string; only attach takes an argument.
        /// </summary>
        public CommandDetachPerson()
            : base(FTM.Data.Properties.Resources.DetachPersonCommandString, CommandManager.Current)
        {
            // Instrumentation
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.Detach");
        }
    }

    public class CommandSetPreferredRelationship : CommandBoundary
    {
        public CommandSetPreferredRelationship()
            : base(FTM.Data.Properties.Resources.SetPreferredRelationshipCommandString, CommandManager.Current)
        {
        }
    }
}
