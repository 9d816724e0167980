using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.Guests
{
    /// <summary>
    /// A command open around changes of the tree's guest list.
    /// </summary>
    public interface IGuestsCommand : System.IDisposable
    {
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Guests;

    /// <summary>
    /// Opens the guest commands (add, edit, delete, match to a person, invitation edits).
    /// </summary>
    public static class GuestsCommandCreator
    {
        public static IGuestsCommand Create<T>() where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, null, false);
        }

        /// <summary>
        /// name is the guest's, or the email when the guest has no name.
        /// </summary>
        public static IGuestsCommand Create<T>(string name) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, null, false, name);
        }

        /// <summary>
        /// Several guests at once, described by count.
        /// </summary>
        public static IGuestsCommand Create<T>(int count) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(null, null, false, count);
        }

        /// <summary>
        /// A guest matched to, or unmatched from, a person of the tree, who owns the command.
        /// </summary>
        public static IGuestsCommand Create<T>(string guestName, IPerson person) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(person != null ? CommandOwner.Person : (CommandOwner?)null, person != null ? (int)person.ID : (int?)null, false, guestName, person);
        }
    }
}
