using FTM.Shared.Commands;

namespace FTM.Data.Commands.Person
{
    /// <summary>
    /// A command open around changes of one person; a person created inside it is named to it
    /// once it exists.
    /// </summary>
    public interface IPersonCommand : System.IDisposable
    {
        void UpdateCommand(int? personId);
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Person;

    /// <summary>
    /// Opens the person commands (create, add spouse, delete, set home person, set, edit or remove
    /// the photo). The person the command is about becomes its owner.
    /// </summary>
    public static class PersonCommandCreator
    {
        /// <summary>
        /// name is the person's as shown, id the person's id.
        /// </summary>
        public static IPersonCommand Create<T>(string name, int id) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Person, id, false, name);
        }

        /// <summary>
        /// A new relative named name added to the person personName with id, who owns the command.
        /// </summary>
        public static IPersonCommand Create<T>(string name, string personName, int id) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Person, id, false, name, personName);
        }

        /// <summary>
        /// A person that does not exist yet; the caller names it with UpdateCommand.
        /// </summary>
        public static IPersonCommand Create<T>(string name) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Person, null, false, name);
        }

        /// <summary>
        /// Several people at once, described by count.
        /// </summary>
        public static IPersonCommand Create<T>(int count) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Person, null, false, count);
        }
    }
}
