using System;
using TaldaTor.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Charting.Shared.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.Data;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Wraps the base publication operations. Each change is skipped in read-only mode, and after a
    /// successful change a global event tells other modules about it.
    /// </summary>
    public partial class PublicationManagerAssistant : SavedPublicationAssistant
    {
        protected WorkItem workItem = null;

        public PublicationManagerAssistant(PublicationManager pubManager)
            : base(pubManager) { }


        /// <summary>
        /// The work item is injected by the Composite UI Application Block through this setter,
        /// which is the only way to set it.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { workItem = value; }
        }

        /// <summary>
        /// The first saved publication of the category stored under this type name, or null.
        /// </summary>
        public IPublication Find(PublicationCategory category, string typeName)
        {
            foreach (IPublication publication in GetAll())
            {
                if (publication.Category == category && publication.Type == typeName)
                {
                    return publication;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the chart's options as the hidden default chart of its type, under the name
        /// ChartReportTypeInfo gives that type (a type without one keeps none); an existing hidden
        /// chart of that name gets the new options. Nothing is kept in read-only mode, and no saved
        /// event is raised (the chart is not listed among the saved ones).
        /// </summary>
        public void SaveHiddenDefaultChart(MetaChart metaChart)
        {
            BaseChartOptions chartOptions = metaChart.ChartOptions;
            string name = FTM.UI.PublishModule.Models.ChartReportTypeInfo.MapTypeToHiddenDefaultChartName(chartOptions.ChartReportType);
            if (IsReadOnly || String.IsNullOrEmpty(name))
            {
                return;
            }

            string xml = PersistableChart.Factory(metaChart).GetPersistablePayload();
            foreach (IPublication publication in GetAll())
            {
                if ((publication.Attributes & PublicationAttributes.Hidden) != 0 && publication.Name == name)
                {
                    publication.Xml = xml;
                    return;
                }
            }

            PublicationData pubData = new PublicationData();
            pubData.Name = name;
            pubData.Category = PublicationCategory.Chart;
            pubData.Attributes = PublicationAttributes.Hidden;
            pubData.Type = BasePublicationType.TypeString(chartOptions.ChartReportType);
            pubData.Xml = xml;
            pubManager.Create(pubData);
        }

        #region Overridden Functions
        /// <summary>
        /// Returns null in read-only mode, so callers must allow for that. The saved event fires
        /// only after base.Create returns, so an exception raises no event.
        /// </summary>
        public override IPublication Create(PublicationData pubData)
        {
            IPublication publication = null;
            //Only create a new publication if we are not in read-only mode.
            if (!IsReadOnly)
            {
                publication = base.Create(pubData);
                //Publish event that a new publication was saved to the database.
                PublishChartOrReportSavedToDatabase(publication);
            }
            return publication;
        }

        /// <summary>
        /// In read-only mode this silently does nothing, and no event is raised.
        /// </summary>
        public override void Delete(IPublication publication)
        {
            //Only delete a publication if we are not in read-only mode.
            if (!IsReadOnly)
            {
                base.Delete(publication);
                //Publish event that the publication has been removed from the database.
                PublishChartOrReportRemovedFromDatabase(publication);
            }
        }

        /// <summary>
        /// The updated event fires only if the base rename returns without throwing.
        /// </summary>
        public override void Rename(IPublication publication, string newName, bool mustBeUnique)
        {
            //Only rename a publication if we are not in read-only mode.
            if (!IsReadOnly)
            {
                base.Rename(publication, newName, mustBeUnique);
                //Publish event that the publication has been updated.
                PublishChartOrReportUpdatedToDatabase(publication);
            }
        }
        public override void Rename(IPublication publication, string newName)
        {
            //Only rename a publication if we are not in read-only mode.
            if (!IsReadOnly)
            {
                base.Rename(publication, newName);
                //Publish event that the publication has been updated.
                PublishChartOrReportUpdatedToDatabase(publication);
            }
        }
        #endregion

        #region Publication Saved To Database
        /// <summary>
        /// Informs that the publication has been saved to the database. 
        /// </summary>
        [EventPublication("PublicationSavedToDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IPublication>> PublicationSavedToDatabaseEventHandler;
        /// <summary>
        /// Called after a publication has been saved to the database.
        /// This function publishes PublicationSavedToDatabase events to other modules.
        /// </summary>
        public void PublishChartOrReportSavedToDatabase(IPublication publication)
        {
            // With no subscribers nothing happens. Subscribers must use the topic name
            // "PublicationSavedToDatabase" exactly.
            if (PublicationSavedToDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> args = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationSavedToDatabaseEventHandler(this, args);
            }
        }
        #endregion

        #region Publication Removed From Database
        /// <summary>
        /// Informs that the publication has been removed from the database.
        /// </summary>
        [EventPublication("PublicationRemovedFromDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IPublication>> PublicationRemovedFromDatabaseEventHandler;
        /// <summary>
        /// Called after a publication has been removed from the database.
        /// This function publishes PublicationRemovedFromDatabase events to other modules.
        /// </summary>
        public void PublishChartOrReportRemovedFromDatabase(IPublication publication)
        {
            // With no subscribers nothing happens. The topic name "PublicationRemovedFromDatabase"
            // must match on the subscriber side.
            if (PublicationRemovedFromDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> args = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationRemovedFromDatabaseEventHandler(this, args);
            }
        }
        #endregion

        #region Publication Updated To Database
        /// <summary>
        /// Informs that the publication has been updated to the database.
        /// </summary>
        [EventPublication("PublicationUpdatedToDatabase", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IPublication>> PublicationUpdatedToDatabaseEventHandler;
        /// <summary>
        /// Called after a publication has been updated to the database.
        /// This function publishes PublicationUpdatedToDatabase events to other modules.
        /// </summary>
        public void PublishChartOrReportUpdatedToDatabase(IPublication publication)
        {
            // With no subscribers nothing happens. The topic name "PublicationUpdatedToDatabase"
            // must match on the subscriber side.
            if (PublicationUpdatedToDatabaseEventHandler != null)
            {
                FTM.Shared.EventArgs<IPublication> args = new FTM.Shared.EventArgs<IPublication>(publication);
                PublicationUpdatedToDatabaseEventHandler(this, args);
            }
        }
        #endregion

        /// <summary>
        /// Copies the name, type and XML unchanged. The copy is always filed as a book item,
        /// and its name is not made unique here.
        /// </summary>
        public static IPublication CopyReportForBook(BaseChartReportTypeInfo source, PublicationManagerAssistant pubManAss)
        {
            return CopyForBook(source, PublicationCategory.Report, pubManAss);
        }
    }
}
