using System.Linq;

using FTM.Shared.Commands;
using FTM.Data.DB;

namespace FTM.Data.Commands.Sources
{
    /// <summary>
    /// Attach a citation to an object which supports citation attachment.
    /// </summary>
    public class CommandAttachCitation : CommandBoundary
    {
        /// <summary>
        /// The name is filled in after the base call because it needs the container's text; null is
        /// passed to the base until then.
        /// </summary>
        public CommandAttachCitation(TaldaTor.Shared.Interfaces.ICitationContainer container)
            : base(null, CommandManager.Current)
        {
            // The container is formatted with its ToString, so the history text depends on how
            // that type renders.
            Name = string.Format(FTM.Data.Properties.Resources.AttachCitationCommandString, container);
        }
    }

    /// <summary>
    /// Copy a citation attached to an object.
    /// </summary>
    public class CommandCopyCitation : CommandBoundary
    {
        /// <summary>
        /// Named history step only; the citation copy itself is recorded by commands run inside
        /// this boundary.
        /// </summary>
        public CommandCopyCitation()
            : base(FTM.Data.Properties.Resources.CopyCitationCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Create a citation to a source.
    /// </summary>
    public class CommandCreateCitation : CommandBoundary
    {
        public CommandCreateCitation()
            : base(FTM.Data.Properties.Resources.CreateCitationCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Create a source.
    /// </summary>
    public class CommandCreateSource : CommandBoundary
    {
        public CommandCreateSource()
            : base(FTM.Data.Properties.Resources.CreateSourceCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Delete a citation attached to an object.
    /// </summary>
    public class CommandDeleteCitation : CommandBoundary
    {
        public CommandDeleteCitation()
            : base(FTM.Data.Properties.Resources.DeleteCitationCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Delete a source.
    /// </summary>
    public class CommandDeleteSource : CommandBoundary
    {
        public CommandDeleteSource()
            : base(FTM.Data.Properties.Resources.DeleteSourceCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Detach a citation from an object which supports citation attachment.
    /// </summary>
    public class CommandDetachCitation : CommandBoundary
    {
        /// <summary>
        /// Same naming pattern as attaching: the base receives null and the formatted name is set
        /// afterwards.
        /// </summary>
        public CommandDetachCitation(TaldaTor.Shared.Interfaces.ICitationContainer container)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.DetachCitationCommandString, container);
        }
    }

    /// <summary>
    /// Edit a citation.
    /// </summary>
    public class CommandEditCitation : CommandBoundary
    {
        public CommandEditCitation()
            : base(FTM.Data.Properties.Resources.EditCitationCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit a source.
    /// </summary>
    public class CommandEditSource : CommandBoundary
    {
        public CommandEditSource()
            : base(FTM.Data.Properties.Resources.EditSourceCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Replace a citation on an object which supports citation attachment.
    /// </summary>
    public class CommandReplaceCitation : CommandBoundary
    {
        /// <summary>
        /// Named history step for swapping one citation for another on a container.
        /// </summary>
        public CommandReplaceCitation()
            : base(FTM.Data.Properties.Resources.ReplaceCitationCommandString, CommandManager.Current)
        {
        }
    }
}
