using System.Collections.Generic;
using FTM.Data.Commands.Media;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.Media
{
    /// <summary>
    /// A media command; media added inside it are named to it once they exist.
    /// </summary>
    public interface IMediaCommand : System.IDisposable
    {
        void UpdateCommand(IList<IMedia> media);
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    /// <summary>
    /// Opens the media commands (add, edit, link, unlink, rename, delete) around changes of
    /// media items. A single media item becomes the command's owner.
    /// </summary>
    public static class MediaCommandCreator
    {
        public static IMediaCommand Create<T>() where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Media, null, false);
        }

        /// <summary>
        /// showCreationMessage makes the command notify the manager when it is made. isCombinable
        /// is taken as callers give it; this command manager keeps every step on its own.
        /// </summary>
        public static IMediaCommand Create<T>(IList<IMedia> media, IMediaContainer container = null, bool isCombinable = false, bool showCreationMessage = false) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Media, CommandCreatorHelper.SingleId(media, m => (int)m.ID), showCreationMessage, media, container);
        }

        /// <summary>
        /// Media linked to several containers at once.
        /// </summary>
        public static IMediaCommand Create<T>(IList<IMedia> media, int containerCount) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Media, CommandCreatorHelper.SingleId(media, m => (int)m.ID), false, media);
        }

        /// <summary>
        /// A new media folder is added as a media item; the caller names it with UpdateCommand.
        /// </summary>
        public static IMediaCommand Create(string folderName)
        {
            return Create<CommandAddMedia>();
        }
    }
}
