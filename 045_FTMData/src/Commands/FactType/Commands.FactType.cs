/*
 * Defines the history command for editing a fact type, whose text is a resource format filled with
 * that type.
 */
using FTM.Shared.Commands;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.FactType
{
    public class CommandEditFactType : CommandBoundary
    {
        public CommandEditFactType(IFactType ft)
            : base(null, CommandManager.Current )
        {
            Name = string.Format( FTM.Data.Properties.Resources.EditFactTypeCommandString, ft );
        }
    }
}
