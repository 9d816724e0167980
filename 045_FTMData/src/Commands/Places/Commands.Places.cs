/*
 * Defines the history commands for place changes. Each is a CommandBoundary on
 * CommandManager.Current whose Name is a resource format filled with the place. Only combining
 * takes two places, and it alone passes false as the base's third argument.
 */
using TaldaTor.Shared.Interfaces;

using FTM.Shared.Commands;

namespace FTM.Data.Commands.Places
{
    public class CommandCombinePlaces : CommandBoundary
    {
        public CommandCombinePlaces(IPlaceName dest, IPlaceName src)
            : base(null, CommandManager.Current, false)
        {
            // The format receives src first and dest second, the reverse of the parameter order,
            // so {0} is src and {1} is dest.
            Name = string.Format(FTM.Data.Properties.Resources.CombinePlacesCommandString, src, dest);
        }
    }

    public class CommandCreatePlace : CommandBoundary
    {
        public CommandCreatePlace( IPlaceName name )
            : base( null, CommandManager.Current )
        {
            // The place object itself is formatted, so its ToString gives the text.
            Name = string.Format( FTM.Data.Properties.Resources.CreatePlaceCommandString, name );
        }
    }

    public class CommandDeletePlace : CommandBoundary
    {
        public CommandDeletePlace( IPlaceName name )
            : base( null, CommandManager.Current )
        {
            Name = string.Format( FTM.Data.Properties.Resources.DeletePlaceCommandString, name );
        }
    }

    /// <summary>
    /// Command object for editing place information, primarily the coordinates.
    /// </summary>
    public class CommandEditPlace : CommandBoundary
    {
        public CommandEditPlace(IPlaceName name)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.EditPlaceCommandString, name);
        }
    }

    /// <summary>
    /// Command object for removing a place's coordinates.
    /// </summary>
    public class CommandDeletePlaceLocation : CommandBoundary
    {
        public CommandDeletePlaceLocation(IPlaceName name)
            : base(null, CommandManager.Current)
        {
            // Follows the same pattern as the other place commands; only the resource string
            // differs.
            Name = string.Format(FTM.Data.Properties.Resources.DeletePlaceLocationCommandString, name);
        }
    }

    /// <summary>
    /// Command object for removing a place's short name.
    /// </summary>
    public class CommandDeletePlaceShortName : CommandBoundary
    {
        public CommandDeletePlaceShortName(IPlaceName name)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.DeletePlaceShortNameCommandString, name);
        }
    }
}
