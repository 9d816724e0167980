using FTM.Data.Commands.CommandCreators;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.Places
{
    /// <summary>
    /// A command open around changes of one place.
    /// </summary>
    public interface IPlaceCommand : System.IDisposable
    {
    }
}

namespace FTM.Data.Commands.Places.CommandCreators
{
    /// <summary>
    /// Opens the place commands (edit, delete, combine, and the edits of a place's location and
    /// short name). The place the command is about becomes its owner.
    /// </summary>
    public static class PlacesCommandCreator
    {
        /// <summary>
        /// name is the place's new name; id the place's.
        /// </summary>
        public static IPlaceCommand Create<T>(IPlaceName name, int id) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Place, id, false, name);
        }

        public static IPlaceCommand Create<T>(IPlace place) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Place, (int)place.ID, false, place.Name);
        }

        /// <summary>
        /// target.ReplaceWith(source) moves target's references onto source and deletes target, so
        /// source is the place that stays and owns the command.
        /// </summary>
        public static IPlaceCommand Create<T>(IPlace source, IPlace target) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Place, (int)source.ID, false, source.Name, target.Name);
        }

        /// <summary>
        /// A description added to the facts of the count references of place.
        /// </summary>
        public static IPlaceCommand Create(IPlace place, string description, int count)
        {
            return Create<CommandEditPlace>(place);
        }

        public static IPlaceCommand CreateCommandEditPlaceLocation(IPlace place)
        {
            return Create<CommandEditPlace>(place);
        }

        public static IPlaceCommand CreateCommandEditPlaceShortName(IPlace place)
        {
            return Create<CommandEditPlace>(place);
        }

        /// <summary>
        /// A new name for a place that more than one object refers to.
        /// </summary>
        public static IPlaceCommand CreateCommandEditPlaceNameForManyLinkedObjects(IPlaceName name, int id)
        {
            return Create<CommandEditPlace>(name, id);
        }
    }
}
