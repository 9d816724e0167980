using System;
using System.Linq;
using System.Reflection;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.CommandCreators
{
    /// <summary>
    /// Shared work of the command creators. The project's named undo step T is built from the
    /// arguments its constructor asks for; the boundary a creator hands back records the edits
    /// made while it is open under T's history text, with the owner the caller named.
    /// </summary>
    public static class CommandCreatorHelper
    {
        /// <summary>
        /// The title and history text of the default undo step a change saved outside any command
        /// opens: inside an owner title scope (CommandDescription.DefaultCommandOwnerTitleScope) the
        /// owner's name and the edit-person text; else none, and the step keeps the generic text.
        /// </summary>
        public static (string, string) GetDefaultTitleAndDescription()
        {
            string owner = CommandDescription.DefaultCommandOwnerTitleScope.Current;
            return owner == null ? (null, null) : (owner, string.Format(Properties.Resources.EditPersonCommandString, owner));
        }

        /// <summary>
        /// Builds T and takes its history text and notify flag. T opens itself when built, so it is
        /// taken off the boundary stack again at once: only the returned boundary collects edits,
        /// and an empty one leaves no undo entry.
        /// </summary>
        internal static CreatedCommandBoundary Open<T>(CommandOwner? owner, int? ownerId, bool notify, params object[] arguments) where T : CommandBoundary
        {
            T step = Step<T>(arguments);
            return new CreatedCommandBoundary(step.Name, owner, ownerId, step.Notify || notify);
        }

        /// <summary>
        /// T built for its history text and notify flag only, already off the boundary stack.
        /// </summary>
        internal static T Step<T>(params object[] arguments) where T : CommandBoundary
        {
            T step = Construct<T>(arguments);
            step.Cancel();
            return step;
        }

        /// <summary>
        /// Uses the constructor with the most parameters that the arguments can fill, each
        /// parameter taking the first argument of a fitting type that no earlier parameter took.
        /// </summary>
        internal static T Construct<T>(params object[] arguments)
        {
            foreach (ConstructorInfo constructor in typeof(T).GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var left = arguments.Where(a => a != null).ToList();
                object[] values = constructor.GetParameters().Select(p => Take(left, p.ParameterType)).ToArray();
                if (values.All(v => v != null))
                    return (T)constructor.Invoke(values);
            }
            throw new MissingMethodException(typeof(T).FullName, ".ctor");
        }

        private static object Take(System.Collections.Generic.List<object> arguments, Type type)
        {
            object value = arguments.FirstOrDefault(type.IsInstanceOfType);
            arguments.Remove(value);
            return value;
        }

        /// <summary>
        /// Names the person, relationship, place, media item or citation a command is about as its
        /// owner; any other object leaves the owner as it is.
        /// </summary>
        internal static void SetOwner(CommandBoundary command, object owner)
        {
            switch (owner)
            {
                case IPerson person: command.Owner = CommandOwner.Person; command.OwnerId = (int)person.ID; break;
                case IRelationship relationship: command.Owner = CommandOwner.Relationship; command.OwnerId = (int)relationship.ID; break;
                case IPlace place: command.Owner = CommandOwner.Place; command.OwnerId = (int)place.ID; break;
                case IMedia media: command.Owner = CommandOwner.Media; command.OwnerId = (int)media.ID; break;
                case ICitation citation: command.Owner = CommandOwner.Source; command.OwnerId = (int)citation.ID; break;
            }
        }

        /// <summary>
        /// The id of the one object a command is about; none when there are several or none.
        /// </summary>
        internal static int? SingleId<TItem>(System.Collections.Generic.IList<TItem> items, Func<TItem, int> id)
        {
            return items != null && items.Count == 1 && items[0] != null ? id(items[0]) : (int?)null;
        }
    }

    /// <summary>
    /// The boundary the creators return: the interfaces callers hold it by let them name the
    /// owner once it exists.
    /// </summary>
    internal class CreatedCommandBoundary : CommandBoundary,
        Category.ICategoryCommandPostUpdate, Media.IMediaCommand, Tasks.ITaskEditCommand, Sources.ISourceCommand,
        Person.IPersonCommand, Places.IPlaceCommand, Notes.INoteCommand, Guests.IGuestsCommand
    {
        internal CreatedCommandBoundary(string name, CommandOwner? owner, int? ownerId, bool notify)
            : base(name, CommandManager.Current, owner, ownerId, null, true, notify)
        {
        }

        public void UpdateCommand(int? ownerId)
        {
            OwnerId = ownerId;
        }

        public void UpdateCommand(System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia> media)
        {
            OwnerId = CommandCreatorHelper.SingleId(media, m => (int)m.ID);
        }

        void Sources.ISourceCommand.UpdateCommand(int? sourceId, string sourceName)
        {
            Owner = CommandOwner.MasterSource;
            OwnerId = sourceId;
            Name = string.Format(Name, sourceName);
        }
    }
}
