/*
 * Toggles the private flag of the selected media as one group. If every item is already private,
 * all become public; otherwise all become private, so two private items and one public item all
 * end up private. The edit runs inside a CommandEditMedia command scope and a database
 * transaction, and MediaPrivatized is then raised with the changed items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Data;
using FTM.Data.Commands.CommandCreators;

using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.WorkItems;

using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    public class PrivatizeMediaController : WorkItemController
    {
        #region Dependency

        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IDataService DataService { get; set; }

        [State("SelectedMediaContainer")]
        public IMediaContainer MediaContainer { get; set; }

        [State("SelectedMedia")]
        public IList<IMedia> MediaList { get; set; }

        #region SupressWarning

        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }

        #endregion

        #endregion

        #region Events

        [EventPublication("MediaPrivatized")]
        public event EventHandler<MediaEventArgs> MediaPrivatized;

        #endregion

        #region Overrides of WorkItemController

        public override void Run()
        {
            // A null or empty selection does nothing and raises no event.
            if ((MediaList != null) && (MediaList.Count > 0))
            {
                var media = new List<IMedia>(MediaList);

                bool areAllPrivatized = media.All(item => item.IsPrivate);

                using (MediaCommandCreator.Create<Data.Commands.Media.CommandEditMedia>(media, (IMediaContainer)null, true, true))
                {
                    // DataService must be a DataManager here; the cast throws otherwise.
                    var db = ((DataManager)DataService).NextDB;

                    using (var transaction = db.BeginTransaction())
                    {
                        // Update operations are suspended while the flags change, and the finally
                        // block resumes them before the commit even if a setter throws.
                        db.SuspendUpdateOperations();
                        try
                        {
                            foreach (IMedia iMedia in media)
                            {
                                iMedia.IsPrivate = !areAllPrivatized;
                            }
                        }
                        finally
                        {
                            db.ResumeUpdateOperations();
                        }

                        transaction.Commit();
                    }
                }
                MediaPrivatized.Raise(this, new MediaEventArgs(media));
            }
        }

        #endregion
    }
}
