using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.Sources
{
    /// <summary>
    /// A command open around changes of sources and citations.
    /// </summary>
    public interface ISourceCommand : System.IDisposable
    {
        /// <summary>
        /// The master source a new citation is made from names the command and owns it.
        /// </summary>
        void UpdateCommand(int? sourceId, string sourceName);
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Sources;

    /// <summary>
    /// Opens the source and citation commands (create, attach, detach, copy, delete).
    /// </summary>
    public static class SourceCommandCreator
    {
        public static ISourceCommand Create<T>() where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Source, null, false);
        }

        /// <summary>
        /// A change of the fact's citations; the fact is the container the citation is attached
        /// to, and a person owning it becomes the command's owner.
        /// </summary>
        public static ISourceCommand Create<T>(IFactContainer owner, IFact fact) where T : CommandBoundary
        {
            IPerson person = owner as IPerson;
            return CommandCreatorHelper.Open<T>(person != null ? CommandOwner.Person : (CommandOwner?)null, person != null ? (int)person.ID : (int?)null, false, fact, owner);
        }

        /// <summary>
        /// id and name are the citation's, or for a copied citation the person's it is copied to.
        /// </summary>
        public static ISourceCommand Create<T>(int? id, string name) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(typeof(T) == typeof(CommandCopyCitation) ? CommandOwner.Person : CommandOwner.Source, id, false, name);
        }
    }
}
