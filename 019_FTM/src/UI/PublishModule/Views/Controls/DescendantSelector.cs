using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Shared;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;

using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models;

namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// This is a control for use in the right hand side docking bar of the Main2 form
    /// which contains the person selector combo box.
    ///
    /// This control supports the the publish functionality and need to load new descendant
    /// combos following a change of descendant root through the descendant chart
    /// 
    /// </summary>
    [ToolboxItem(false), SmartPart()]
    public class DescendantSelector : UserControl
    {
        public DescendantSelector()
        {
            // Raised while the designer code runs, so no selection made during construction
            // publishes an event.
            suppressMessages = true;
            InitializeComponent();
            suppressMessages = false;

           }

        /// <summary>
        /// The WorkItem reference is needed in order to wire the 
        /// "sync to session" event handler so we can get deregister this control
        /// when the session (tab) is closed and the instance destroyed.
        /// Otherwise, once the tab is closed, if someone clicks on another
        /// tree we get an error that the corresponding workitem has been disposed
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        /// <summary>
        /// Only intializes the descendant selector Combo box if the chart type is Descendant as the
        /// descendant selector functionality only applies to Descendant Chart's
        /// </summary>
        /// <param name="chartOptions"></param>
        public void Setup(BaseChartOptions chartOptions)
        {
            if (chartOptions != null && chartOptions.ChartReportType == ChartReportType.DescendantChart)
            {
                PublishDetailsPreviewView previewView = PublishDetailsPreviewView;
                if (previewView != null)
                {
                    // The same gadgets-loaded message id never rebuilds the list twice. The id is
                    // recorded only once gadgets are loaded, so an early call does not use up the
                    // id.
                    if (previewView.GadgetsLoadedMessageId != lastGadgetsMessageId)
                    {
                        if (previewView.GadgetsAreLoaded)
                        {
                            lastGadgetsMessageId = previewView.GadgetsLoadedMessageId;

                            IList<IPerson> descendants = GenerateDescendantsList(chartOptions);
                            LoadDescendantList(descendants);
                            // A null person, or one not in the list, selects index 0.
                            SelectPerson(chartOptions.DirectDescendantPerson);

                            string rootsPersonDisplayName = string.Empty;
                            if (chartOptions.RootPerson != null)
                            {
                                // The tooltip names the root in "LFM" format. Without a root
                                // person, the name is left empty.
                                rootsPersonDisplayName = chartOptions.RootPerson.ToString("LFM");
                            }
                            // Items.Count - 1 leaves out the designer's resource item, which
                            // ClearCombobox never removes. For example, 3 descendants give 4
                            // items, and the tooltip shows 3.
                            toolTip.SetToolTip(this.comboBoxDescendants,
                                               string.Format(GlobalStrings.DescendantListInfo, (comboBoxDescendants.Items.Count - 1), rootsPersonDisplayName));
                        }
                    }
                }
            }
            else
            {
                // just in case there are leftover items from a previous chart
                ClearCombobox();
            }
        }

        /// <summary>
        /// This loads the Display name list into the combo box. The combo box items also require
        /// Person object for the selector(on selection changed) to pass the selected person
        /// object the other parts of the publisher module
        /// </summary>       
        internal void LoadDescendantList(IList<IPerson> descendantList)
        {
            // Rebuilding the list changes the selection, so publishing is held off until every
            // item is added.
            suppressMessages = true;
            ClearCombobox();
            if (descendantList != null)
            {
                foreach (IPerson person in descendantList)
                {
                    string displayName = person.ToString("LFM");
                    displayName = displayName + " " + person.ToString("ls");
                    SimpleListBoxItem<IPerson> selectorItem = new SimpleListBoxItem<IPerson>(person, displayName);
                    comboBoxDescendants.Items.Add(selectorItem);
                }
            }
            suppressMessages = false;
        }

        /// <summary>
        /// This is the public function that is the "Select the person" inside the combobox
        /// strange naming because select person is an event handler
        /// </summary>
        /// <param name="person">the person the combo should show as selected</param>
        public void SelectPerson(IPerson person)
        {
            int index = PersonIndex(person);
            int defaultZeroIndex = 0;
            // -1 means not found. The default of 0 is then kept.
            if (-1 != index) // invalid
            {
                defaultZeroIndex = index;
            }
            SelectIndex(defaultZeroIndex);
        }

        /// <summary>
        /// Index is zero based index for the comboItems list. Zero means first. If the comboitemslist
        /// is invalid or empty then the selection won't change.
        /// <param name="index">zero based</param>
        /// </summary>

        public void SelectIndex(int index)
        {
            // An out-of-range index, including -1 or any index on an empty list, leaves the
            // selection unchanged.
            if (index >= 0 && index < comboBoxDescendants.Items.Count)
            {
                suppressMessages = true; // because this is setup code
                comboBoxDescendants.SelectedIndex = index;
                suppressMessages = false;
            }
        }

        /// <summary>
        /// Zero based index for the combo list if the person is in the list. -1 If not
        /// </summary>
        /// <param name="person"> Find the index of this person</param>
        public int PersonIndex(IPerson person)
        {
            int retVal = -1; // not found
            if (person != null)
            {
                for (int i = 0; i < comboBoxDescendants.Items.Count; i++)
                {
                    SimpleListBoxItem<IPerson> comboItem = comboBoxDescendants.Items[i] as SimpleListBoxItem<IPerson>;
                    if (comboItem != null)
                    {
                        // Matches by ID rather than by reference, so a different IPerson instance
                        // for the same person is still found. The first match wins.
                        if (comboItem.Item.ID.Equals(person.ID))
                        {
                            retVal = i;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Clear the person items from the combo box
        /// </summary>
        public void ClearCombobox()
        {
            // Items cannot be removed while the collection is being enumerated, so the removals
            // are collected first.
            IList itemsToDelete = new ArrayList(); // iterating a list and you can't delete while iterating
            foreach (object o in comboBoxDescendants.Items)
            {
                // Only person items are removed. The resource-string item added in
                // InitializeComponent stays at index 0, so SelectPerson's fallback to index 0
                // lands on it.
                if (o is SimpleListBoxItem<IPerson>)
                { itemsToDelete.Add(o); }
            }
            foreach (object o in itemsToDelete)
            {
                comboBoxDescendants.Items.Remove(o);
            }
        }

        private void comboBoxDescendants_SelectedIndexChanged(Object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Handler for selecting new person from the descendant combo box
        /// Send event to the Publish Preview Chart Control, which 
        /// in turns reloads the PersonPRGraph (what the chart means)
        /// and Regenerates the chart graphics
        /// </summary>
        private void SendDescendantSelected()
        {
            // Every path that fills or resets the combo raises this flag, so only user commits
            // reach the preview.
            if (!suppressMessages)
            {
                // The selected item can be the resource-string entry, which is not a person item.
                // In that case the event carries a null DESCENDANT.
                SimpleListBoxItem<IPerson> comboItem = comboBoxDescendants.SelectedItem as SimpleListBoxItem<IPerson>;
                FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs args = new FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs();
                IPerson selectedDescendant = null;
                if (comboItem != null)
                {
                    selectedDescendant = comboItem.Item;
                }
                args.Add(EventArgConstants.DESCENDANT, selectedDescendant);
                // Published with global scope through the event broker, so the preview receives it
                // across modules.
                SelectToThisDescendantEvent(args);
            }
            
        }

        /// <summary>
        /// Occurs when the selected item in the combo box has changed and the item has been committed
        /// i.e. the user has either selected another item or pressed enter to confirm the current selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxDescendants_SelectionChangeCommitted(object sender, EventArgs e)
        {
            SendDescendantSelected();
            // Recorded after publishing, so a later Esc falls back to this committed choice.
            selectedIndexState = comboBoxDescendants.SelectedIndex;
        }

        // keep track of the selected index before entering a new selection
        private void comboBoxDescendants_DropDown(object sender, EventArgs e)
        {
            // Snapshot taken as the list opens, so Esc can return to the choice made before
            // browsing.
            selectedIndexState = comboBoxDescendants.SelectedIndex;
        }

        // reset the combo box selected index on Esc
        private void comboBoxDescendants_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Char 27 is Esc. Setting SelectedIndex in code does not raise
            // SelectionChangeCommitted, so no event is published here. The flag is also raised to
            // cover that.
            if (e.KeyChar == 27)
            {
                // Restores the earlier flag value rather than false, so a surrounding suppressed
                // section stays suppressed.
                bool historyValue = suppressMessages;
                suppressMessages = true; // this is just a setup operation so don't send a message
                comboBoxDescendants.SelectedIndex = selectedIndexState;
                suppressMessages = historyValue;
            }
        }

        #region Smart Client Entities

        /// <summary>
        ///E5 Section - For Notifications and Action Completion (Cross Module Event)
        /// 
        /// Right hand bar sends this to the Publish Previewer
        /// </summary>
        [EventPublication("SelectToThisDescendantEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> SelectToThisDescendantEventEventHandler;

        public void SelectToThisDescendantEvent(StringDictionaryEventArgs args)
        {
            // The broker wires this handler. With no subscribers, nothing is raised.
            if (SelectToThisDescendantEventEventHandler != null)
            {
                SelectToThisDescendantEventEventHandler(this, args);
            }
        }

        /// <summary>
        /// E5 Section - For Notifications and Action Completion (Cross Module Event)
        /// 
        /// Publish Previewer sends, fires this event. and the cross module event gets
        /// Connected to this object.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/GadgetsLoaded", ThreadOption = ThreadOption.UserInterface)]
        public void OnGadgetsLoaded(object sender, StringDictionaryEventArgs e)
        {
            PublishMetaChart metaChart = e["PUBLISHMETACHART"] as PublishMetaChart;
            BaseChartOptions chartOptions = metaChart.ChartOptions;
            // Any other chart type empties the list, so people from an earlier descendant chart do
            // not linger.
            if (chartOptions != null && chartOptions.ChartReportType == ChartReportType.DescendantChart)
            {
                Setup(chartOptions);

            }
            else
            {
                ClearCombobox();
            }

        }

        /// <summary>
        /// The workitem object for this instance
        /// </summary>
        public PublishDetailsPreviewView PublishDetailsPreviewView
        {
            get
            {
                // Returns null when the WorkItem holds no item of that name or of that type.
                // Callers check for this.
                return WorkItem.Items["PublishDetailsPreviewView"] as PublishDetailsPreviewView;
            }
        }

        public PublishMetaChart PublishMetaChart
        {
            get
            {
                PublishMetaChart metaChart = null;
                PublishDetailsPreviewView previewView = PublishDetailsPreviewView;
                if (previewView != null)
                {
                    metaChart = previewView.MetaChart;
                }
                return metaChart;
            }
        }

        /// <summary>
        /// Do a descendant chart before this object is read to go, this 
        /// Generates the Descendants chart, with no graphics.
        /// Locates and returns the Direct Descendants List
        /// </summary>
        /// <param name="chartOptions"></param>
        /// <returns></returns>
        public static IList<IPerson> GenerateDescendantsList(BaseChartOptions chartOptions)
        {
            IList<IPerson> descendantList = null;
            PersonPRGraph personGraph = new PersonPRGraph();
            using (personGraph)
            {
                // don't use graphics generator here - the graph is only wanted for the descendant list
                personGraph.InitializeGraph(chartOptions.RootPerson, 1, chartOptions, null, null);
                // Read inside the using block, before the graph is disposed.
                descendantList = personGraph.DirectDescendantsOfRoot;
            }
            return descendantList;
        }
        #endregion Smart Client Entities


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantSelector));
            this.comboBoxDescendants = new ComboBox();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // comboBoxDescendants
            // 
            this.comboBoxDescendants.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.comboBoxDescendants.AutoCompleteSource = AutoCompleteSource.ListItems;
            resources.ApplyResources(this.comboBoxDescendants, "comboBoxDescendants");
            this.comboBoxDescendants.DropDownStyle = ComboBoxStyle.DropDownList; // no typing allowed
            this.comboBoxDescendants.FormattingEnabled = true;
            this.comboBoxDescendants.Items.AddRange(new object[] {
            resources.GetString("comboBoxDescendants.Items")});
            this.comboBoxDescendants.Name = "comboBoxDescendants";
            this.comboBoxDescendants.DropDown += new System.EventHandler(this.comboBoxDescendants_DropDown);
            this.comboBoxDescendants.SelectedIndexChanged += new System.EventHandler(this.comboBoxDescendants_SelectedIndexChanged);
            this.comboBoxDescendants.SelectionChangeCommitted += new EventHandler(this.comboBoxDescendants_SelectionChangeCommitted);
            this.comboBoxDescendants.KeyPress += new KeyPressEventHandler(comboBoxDescendants_KeyPress);

            // 
            // DescendantSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxDescendants);
            this.Name = "DescendantSelector";
            this.ResumeLayout(false);
        }


        #endregion

        private ComboBox comboBoxDescendants;
        private ToolTip toolTip;
        private IContainer components;
        protected bool suppressMessages;
        protected WorkItem _workItem;
        protected int selectedIndexState;
        /// <summary>
        /// Starts at -1 so that the first gadgets-loaded message counts as new.
        /// </summary>
        protected long lastGadgetsMessageId = -1;
    }
}
