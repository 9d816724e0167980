using System;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.PersistableReports;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// This class serves as an assistant to the PublicationManager. The various
    /// modules (charts & reports) will utilize this class to handle Charts &
    /// Reports Routed to the database for persistence.
    /// </summary>
    public class PublicationManagerAssistant : SavedPublicationAssistant
    {
        /// <summary>
        /// Set by the container through the write-only WorkItem property.
        /// </summary>
        protected WorkItem workItem;

        public PublicationManagerAssistant(PublicationManager pubManager)
            : base(pubManager)
        {
        }

        #region Passthru methods...
        /// <summary>
        /// Service injection.
        /// </summary>
        [ServiceDependency()]
        public WorkItem WorkItem
        {
            set { workItem = value; }
        }

        /// <summary>
        /// Create a new publication. Calls base class method to actually
        /// create the publication.
        /// </summary>
        /// <param name="pubData">Details of the Publication to create - should not be null</param>
        /// <returns>The publication that was created or null</returns>
        public override IPublication Create(PublicationData pubData)
        {
            IPublication result = null;

            // In read-only mode nothing is created, null is returned and no event is raised.
            if (!IsReadOnly)
            {
                result = base.Create(pubData);

                // Raised after the base create; result may be null if the base create made
                // nothing.
                PublishChartOrReportSavedToDatabase(result);

            }
            return result;
        }


        /// <summary>
        /// Delete a publication.
        /// </summary>
        /// <param name="publication">The saved publication object to be deleted</param>
        public override void Delete(IPublication publication)
        {
            // In read-only mode the delete is skipped and no event is raised.
            if (!IsReadOnly)
            {
                base.Delete(publication);

                // Raised after the base delete, so listeners hear of it only once it is gone.
                PublishChartOrReportRemovedFromDatabase(publication);
            }
        }

        /// <summary>
        /// Rename an existing publication.
        /// </summary>
        /// <param name="publication">The pub to rename</param>
        /// <param name="newName">The new name to set (not null or empty)</param>
        /// <param name="mustBeUnique">Insure the name we select is unique</param>
        public override void Rename(IPublication publication, string newName, bool mustBeUnique)
        {
            if (!IsReadOnly)
            {
                base.Rename(publication, newName, mustBeUnique);

                // Raised after the rename so listeners read the new name.
                PublishChartOrReportUpdatedToDatabase(publication);
            }
        }

        /// <summary>
        /// Rename an existing publication (assumes the name is unique)
        /// </summary>
        /// <param name="publication">The pub to rename</param>
        /// <param name="newName">The new name to set (not null or empty)</param>
        public override void Rename(IPublication publication, string newName)
        {
            if (!IsReadOnly)
            {
                base.Rename(publication, newName);

                // Same as the other overload: no rename and no event when read-only.
                PublishChartOrReportUpdatedToDatabase(publication);
            }
        }
        #endregion

        /// <summary>
        /// Event used to transmit a message when an event occurs.
        /// This message will indicate that a publication was saved to the database.
        /// </summary>
        [EventPublication("PublicationSavedToDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPublication>> PublicationSavedToDatabaseEventHandler;

        public void PublishChartOrReportSavedToDatabase(IPublication publication)
        {
            // A null check, since no subscriber may be attached to the global event.
            if (PublicationSavedToDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> eArgs = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationSavedToDatabaseEventHandler(this, eArgs);
            }
        }


        /// <summary>
        /// Event used to transmit a message when an event occurs.
        /// This message will indicate that a publication was removed from the database.
        /// </summary>
        [EventPublication("PublicationRemovedFromDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPublication>> PublicationRemovedFromDatabaseEventHandler;

        public void PublishChartOrReportRemovedFromDatabase(IPublication publication)
        {
            // Skipped when nothing is subscribed.
            if (PublicationRemovedFromDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> eArgs = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationRemovedFromDatabaseEventHandler(this, eArgs);
            }
        }


        /// <summary>
        /// Event used to transmit a message when an event occurs.
        /// This message will indicate that a publication was updated in the database.
        /// </summary>
        [EventPublication("PublicationUpdatedToDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPublication>> PublicationUpdatedToDatabaseEventHandler;

        public void PublishChartOrReportUpdatedToDatabase(IPublication publication)
        {
            // Skipped when nothing is subscribed.
            if (PublicationUpdatedToDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> eArgs = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationUpdatedToDatabaseEventHandler(this, eArgs);
            }
        }

        /// <summary>
        /// Constructs, saves, and publishes a report based on the specified type
        /// and data defined in the book properties.
        /// </summary>
        /// <param name="type">the chart report type</param>
        /// <param name="rootPerson">the root person</param>
        /// <param name="bookProperties">the data required to configure the report</param>
        /// <param name="pubManAss">the pub manager assistant</param>
        /// <param name="dataManager">the data manager</param>
        /// <returns>the newly created IPublication, representing the saved report</returns>
        public static IPublication CreateReportForBook(ChartReportType type, IPerson rootPerson,
                                                       BookProperties bookProperties, PublicationManagerAssistant pubManAss, DataManager dataManager)
        {
            // Generate a ReportConfig object based on the
            // book properties - for a book.
            BaseReportOptions reportOptions = BaseReportOptions.GenerateReportOptionsForBook(type, rootPerson, bookProperties, pubManAss, dataManager);
            // Set again after the options are generated so the report is rooted at the given
            // person.
            reportOptions.RootPerson = rootPerson;

            // Then create a persistable report...
            PersistableReport persistableReport = new PersistableReport(reportOptions);

            // Store that persistable report in a publication, 
            // which will eventually be stored in the database...
            PublicationData pubData = new PublicationData();
            // The name is suggested from the report type and root person and is not checked for
            // uniqueness here.
            pubData.Name = ReportUtils.GetSuggestedReportSaveNameForABook(reportOptions.ChartReportType, rootPerson);
            pubData.Category = PublicationCategory.Report;
            // Marks the report as saved in the database rather than only kept in memory.
            pubData.Attributes = PublicationAttributes.SavedInDB;
            pubData.Type = reportOptions.ReportTypeName;
            pubData.Xml = persistableReport.GetXml();

            // Created through the assistant so the read-only check and the saved event apply; null
            // when read-only.
            return pubManAss.Create(pubData);
        }

        /// <summary>
        /// Constructs, saves, and publishes a copy of a report based on the supplied source report.
        /// </summary>
        /// <param name="source">the source chart report type</param>
        /// <param name="pubManAss">the pub manager assistant</param>
        /// <returns>the newly created IPublication, representing the saved report</returns>
        public static IPublication CopyReportForBook(BaseChartReportTypeInfo source, PublicationManagerAssistant pubManAss)
        {
            // A copy keeps the source's name, type and XML but becomes a new database record.
            PublicationData pubData = new PublicationData();
            pubData.Name = source.Publication.Name;
            pubData.Category = PublicationCategory.Report;
            pubData.Attributes = PublicationAttributes.SavedInDB;
            pubData.Type = source.Publication.Type;
            pubData.Xml = source.Publication.Xml;

            // Goes through the same read-only check and event as any other create.
            return pubManAss.Create(pubData);
        }
    }
}
