/*
 * Holds the Publish module's list of chart and report types, grouped by ChartReportGroup, plus
 * entries for saved publications, and tracks which entry is selected. The constructor fills the
 * fixed groups from BaseGroupedChartReportTypes; the saved groups are rebuilt from the
 * PublicationManagerAssistant's GetAll and kept current by event-broker subscriptions for
 * publications saved, updated and removed. The assistant comes from the second constructor or from
 * the WorkItem setter, and every method that reaches it (the IMedia Find and the reload methods)
 * needs one of those to have run first. Lookups are linear scans over the flattened list, and
 * selection is a flat index, with -1 meaning nothing selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Models;
using FTM.Shared;

using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.PersistableReports;
using System.IO;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// ListModel for chart types.
    /// </summary>
    [SmartPart]
    public class ChartReportTypesList : GroupedList<ChartReportGroup, ChartReportTypeInfo>, IDisposable
    {
        #region constructors
        /// <summary>
        /// The public constructor.
        /// </summary>
        public ChartReportTypesList()
            : base(ChartReportGroup.Undefined)
        {
            //load up the collection within this class because we're
            //dealing with an enumeration here. The groups are those of the Publish list's
            //captions (ChartTypeResources A to I), in their order.
            LoadGroup(ChartReportGroup.Charts);
            // Each group's members are appended after the previous group's, so this call order is
            // the order the groups appear in the list.
            LoadGroup(ChartReportGroup.Genealogy);
            LoadGroup(ChartReportGroup.Person);
            LoadGroup(ChartReportGroup.Relationship);
            LoadGroup(ChartReportGroup.Place);
            LoadGroup(ChartReportGroup.Media);
            LoadGroup(ChartReportGroup.Source);
            LoadGroup(ChartReportGroup.Other);
            LoadGroup(ChartReportGroup.Books);
            
            // Selects the first entry of the first loaded group, so a new list never starts with
            // nothing selected.
            SelectedIndex = 0;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the fixed groups are already loaded when
        /// the assistant is stored.
        /// </summary>
        public ChartReportTypesList(PublicationManagerAssistant publicationManagerAssistant)
            : this()
        {
            this.pubManagerAssistant = publicationManagerAssistant;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Loads the listmodel with chart report types.
        /// </summary>
        /// <param name="chartReportGroup"></param>
        private void LoadGroup(ChartReportGroup chartReportGroup)
        {
            // A group with no members yields null here and is skipped, so it adds no entries.
            IList<ChartReportType> types = BaseGroupedChartReportTypes.GroupsMembers(chartReportGroup);
            if (types != null)
            {
                foreach (ChartReportType type in types)
                {
                    // Fixed entries carry a null publication, which is how the Find overloads tell
                    // them apart from saved entries.
                    this.Add(new ChartReportTypeInfo(type, chartReportGroup, null), chartReportGroup);
                }
            }
        }
        #endregion

        #region protected non modifying service requests
        // These output is never modified outside of this class.
        protected WorkItem workItem;
        /// <summary>
        /// Stays null when the parameterless constructor is used and no WorkItem has been injected
        /// yet.
        /// </summary>
        protected PublicationManagerAssistant pubManagerAssistant;
        #endregion

        #region public non modifying service requests
        /// <summary>
        /// ServiceDependency for the work item.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return workItem; }

            set
            {
                workItem = value;
                // Setting the WorkItem also pulls the assistant from the root work item's State,
                // so injection alone wires up the saved-publication methods; a stored object of
                // another type makes this cast throw InvalidCastException.
                this.pubManagerAssistant = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
            }
        }

        /// <summary>
        /// Read-only view of the assistant stored by the constructor or the WorkItem setter.
        /// </summary>
        public PublicationManagerAssistant PublicationManagerAssitant
        {
            get { return this.pubManagerAssistant; }
        }
        #endregion

        /// <summary>
        /// Gets the present chart report groups in the list.
        /// </summary>
        /// <returns>A list of chart report groups.</returns>
        public List<ChartReportGroup> GetChartReportGroups()
        {
            return GetGroupsList();
        }

        /// <summary>
        /// Get the chart report types from the present slide group.
        /// </summary>
        /// <param name="group"></param>
        /// <returns>List of chart report types.</returns>
        public List<ChartReportTypeInfo> GetChartReportGroupMembers(ChartReportGroup group)
        {
            return base.GetGroupMembers(group);
        }

        /// <summary>
        /// Creates a text item publication from a media item and finds it.
        /// </summary>
        /// <param name="story"></param>
        public ChartReportTypeInfo Find(IMedia story)
        {
            // Builds a TextItem publication from the media file's text, registers it with the
            // assistant, adds it to the list and returns its entry.
            string text;

            TextItemReportOptions options = new TextItemReportOptions();

            try
            {
                # region load options
                // A file that can't be read gives an empty RichText below, so a publication is
                // still created.
                text = File.ReadAllText(story.Filename);
                options.RichText = text;
                #endregion
            }
            catch
            {
                options.RichText = "";
            }

            PersistableReport rpt = new PersistableReport(options);

            PublicationData pub = new PublicationData();
            pub.Category = PublicationCategory.PublishModule;
            pub.Type = options.ReportTypeName;
            pub.Xml = rpt.GetXml();
            pub.Name = story.ToString();

            IPublication publication = this.pubManagerAssistant.Create(pub);

            // The entry is added with no group argument, unlike the other additions in this class,
            // which pass the group explicitly.
            this.Add(new ChartReportTypeInfo(ChartReportType.TextItem, ChartReportGroup.SavedOthers, publication));

            // Returns the first entry whose publication Equals the new one, which is the entry
            // just added unless an earlier entry's publication compares equal.
            return Find(publication);
        }
        /// <summary>
        /// Attempts to find a match fromt here list
        /// </summary>
        /// <param name="group"></param>
        /// <param name="displayableText"></param>
        /// <param name="pub"></param>
        public ChartReportTypeInfo Find(ChartReportGroup group, string displayableText, IPublication pub)
        {
            // Matches on displayable text, then group; when pub is given the publication IDs must
            // match as well, and a text-and-group match with another ID is skipped. The first
            // match wins and null means none.
            ChartReportTypeInfo found = null;
            for (int i = 0; i < this.Count; i++)
            {
                ChartReportTypeInfo info = this[i];
                if (info.DisplayableText.Equals(displayableText))
                {
                    if (info.Group.Equals(group))
                    {
                        if (pub != null)
                        {
                            if (pub.ID.Equals(info.Publication.ID))
                            {
                                found = info;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            found = info;
                            break;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Compares by ChartReportTypeInfo.Equals across the whole list and throws
        /// IndexOutOfRangeException when nothing matches, leaving the selection unchanged.
        /// </summary>
        public void Select(ChartReportTypeInfo value)
        {
            bool found = false;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Equals(value))
                {
                    this.SelectedIndex = i;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                throw new IndexOutOfRangeException();
            }
        }

        public void Select(ChartReportGroup group, ChartReportTypeInfo value)
        {
            // The index comes from the group-aware IndexOf of the base list and is assigned
            // without checking.
            this.SelectedIndex = this.IndexOf(group, value);
        }

        /// <summary>
        /// Find a ChartReportTypeInfo
        /// </summary>
        /// <param name="publication"></param>
        public ChartReportTypeInfo Find(IPublication publication)
        {
            // Entries without a publication (the fixed chart types) are skipped, so this only ever
            // returns a saved entry, or null.
            ChartReportTypeInfo found = null;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Publication != null)
                {
                    if (this[i].Publication.Equals(publication))
                    {
                        found = this[i];
                        break;
                    }
                }
            }

            return found;
        }

        public void DeSelectItem()
        {
            // -1 is the "nothing selected" value tested by GetChartReportGroup, the saved-event
            // handler and the reload methods.
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Only forwards to the base property, adding no checks.
        /// </summary>
        public override int SelectedIndex
        {
            get
            {
                return base.SelectedIndex;
            }

            set
            {
                base.SelectedIndex = value;
            }
        }

        public ChartReportGroup GetChartReportGroup(int selectedIndex)
        {
            // -1 maps to Undefined; any other index is read straight from the list.
            ChartReportGroup reportGroup = ChartReportGroup.Undefined;
            if (selectedIndex != -1)
            {
                reportGroup = this[selectedIndex].Group;
            }

            return reportGroup;
        }

        #region Event Handlers
        /// <summary>
        /// Event handler for when an publication gets updated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("PublicationUpdatedToDatabase", ThreadOption.UserInterface)]
        public void OnPublicationUpdatedToDatabase(object sender, EventArgs<IPublication> e)
        {
            // The publication is found with Find(IPublication), so an entry is matched only if its
            // stored publication Equals the event's one.
            if (e != null && e.Data != null)
            {
                // Only a publication already in the list is updated; others are ignored.
                ChartReportTypeInfo info = this.Find(e.Data);
                if (info != null)
                {
                    // Replaces the stored publication object so the entry reflects the updated
                    // data.
                    info.Publication = e.Data;
                }
            }
        }

        /// <summary>
        /// Event handler for when an publication gets saved.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("PublicationSavedToDatabase", ThreadOption.UserInterface)]
        public void OnPublicationSavedToDatabase(object sender, EventArgs<IPublication> e)
        {
            if (e != null && e.Data != null)
            {
                // The entry goes into the saved group mapped from the publication's category, e.g.
                // a category that maps to SavedReports lands in that group.
                ChartReportTypeInfo info = ChartReportTypeInfo.GenerateSavedInfo(e.Data);
                ChartReportGroup category = BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(e.Data.Category);

                Add(info, category);

                // if no items selected originally,
                // then select this one
                if (this.selectedIndex == -1)
                {
                    // Auto-selects the new entry only when nothing was selected, so a user's
                    // existing selection is not moved.
                    this.SelectedIndex = this.IndexOf(info);
                }
            }
        }


        /// <summary>
        /// Event handler for when an publication gets deleted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationRemovedFromDatabase(object sender, EventArgs<IPublication> e)
        {
            if (e != null && e.Data != null)
            {
                // Skips the search when no entry carries a publication, avoiding a lookup over
                // fixed entries only.
                if (this.Any(info => info.Publication != null))
                {
                    // Matching is by publication ID; SingleOrDefault throws
                    // InvalidOperationException if two entries share that ID.
                    ChartReportTypeInfo reportTypeInfo = this
                        .Where(info => info.Publication != null)
                        .SingleOrDefault((info) =>
                            info.Publication.ID == e.Data.ID);

                    if (reportTypeInfo != null)
                    {
                        // remove it
                        this.Remove(reportTypeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// With saveState, the selected entry is remembered, the saved groups are rebuilt and that
        /// entry is reselected via Select(ChartReportTypeInfo).
        /// </summary>
        public void LoadListModelWithAllSavedItems(bool saveState)
        {
            if (saveState)
            {
                ChartReportTypeInfo selItem = null;

                if (this.SelectedIndex != -1)
                {
                    selItem = this.SelectedItem;
                }

                LoadListModelWithAllSavedItems();

                if (selItem != null)
                {
                    try
                    {
                        // The rebuilt entries are new objects, so the old one is found again only
                        // where Equals matches one of them; if not, Select throws and the
                        // exception is swallowed.
                        this.Select(selItem);
                    }
                    catch { };
                }
            }
            else
            {
                LoadListModelWithAllSavedItems();
            }
        }

        public void LoadListModelWithAllSavedItems()
        {
            // Only the four saved groups are cleared, leaving the fixed chart-type groups from the
            // constructor in place before every saved publication is added again.
            this.RemoveGroup(ChartReportGroup.SavedBooks);
            this.RemoveGroup(ChartReportGroup.SavedOthers);
            this.RemoveGroup(ChartReportGroup.SavedReports);
            this.RemoveGroup(ChartReportGroup.SavedChart);

            // Then reload with all saved publications
            foreach (IPublication publication in this.pubManagerAssistant.GetAll())
            {
                ChartReportGroup group = BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(publication.Category);
                // The entry's report type is derived from the publication's Type string through
                // BasePublicationType.Type.
                ChartReportTypeInfo info = new ChartReportTypeInfo(BasePublicationType.Type(publication.Type), group, publication);
                Add(info, group);
            }

            //publish event that chart report type list is reloaded
            PublishChartReportTypeListReLoaded();
        }

        /// <summary>
        /// Uses the assistant's full publication list; the overload below takes a caller-supplied
        /// list instead.
        /// </summary>
        public void LoadListModelWithAllSavedNonBookItems()
        {
            LoadListModelWithAllSavedNonBookItems(this.pubManagerAssistant.GetAll());
        }

        /// <summary>
        /// The same from the publications given.
        /// </summary>
        public void LoadListModelWithAllSavedNonBookItems(IList<IPublication> publications)
        {
            this.RemoveGroup(ChartReportGroup.SavedBooks);
            this.RemoveGroup(ChartReportGroup.SavedOthers);
            this.RemoveGroup(ChartReportGroup.SavedReports);
            this.RemoveGroup(ChartReportGroup.SavedChart);

            // Then reload with all saved publications that are not books
            foreach (IPublication publication in publications)
            {
                // Keeps a publication only when the lowest bit of its Attributes is clear, e.g.
                // Attributes 2 is added, while 1 or 3 is skipped.
                if (((int)publication.Attributes & 1) != 1)
                {
                    ChartReportGroup group = BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(publication.Category);
                    ChartReportTypeInfo info = new ChartReportTypeInfo(BasePublicationType.Type(publication.Type), group, publication);
                    Add(info, group);
                }
            }

            //publish event that chart report type list is reloaded
            PublishChartReportTypeListReLoaded();
        }

        /// <summary>
        /// Registered with the event broker under the ChartReportTypeListReLoaded topic, so
        /// subscribers hear about reloads without a reference to this list.
        /// </summary>
        [EventPublication("ChartReportTypeListReLoaded")]
        public event EventHandler<EventArgs> ChartReportTypeListReLoadedEventHandler;

        public void PublishChartReportTypeListReLoaded()
        {
            if (ChartReportTypeListReLoadedEventHandler != null)
            {
                // Raised with this list as sender and null event arguments, after both reload
                // methods have rebuilt the saved groups.
                ChartReportTypeListReLoadedEventHandler(this, null);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// IDisposable Member
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

    }
}
