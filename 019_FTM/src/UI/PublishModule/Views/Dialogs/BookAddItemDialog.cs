/*
 * A modal Windows Forms dialog that lets the user pick one item to add, using two linked lists.
 * The left list (listView1) gets one row per displayable report group. Picking a row maps its text
 * back to a group and refills the right list (listView2) with that group's chart and report types,
 * its saved publications of one category, or the saved stories. The constructor registers icons
 * under type-string keys so rows can find their image by key. On OK the chosen row is looked up in
 * the chart report types list and selected there, and the result is exposed through
 * SelectedPublication and CurrentGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using FTM.Shared;

using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;

using TaldaTor.Shared.Interfaces;

using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs {
	/// <summary>
	/// Keeps the dialog out of the designer toolbox.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class BookAddItemDialog : System.Windows.Forms.Form {
		#region Attributes
		/// <summary>
		/// Supplies the group names and item strings for the left list; only InitializeControls
		/// reads it.
		/// </summary>
		private PublicationTypesList _pubTypesList;
		/// <summary>
		/// The group shown in the right list. listView1_SelectedIndexChanged and LoadList set it,
		/// and buttonOK_Click reads it to decide how to look up the chosen row.
		/// </summary>
		private ChartReportGroup _group;
		/// <summary>
		/// LoadSavedPublication points this at _publicationList, and LoadSavedStories resets it to
		/// null for each story.
		/// </summary>
		private IList<IPublication> _items;

		/// <summary>
		/// Catalog used to list a group's members and to find and select the chosen entry on OK.
		/// </summary>
		private ChartReportTypesList _chartReportTypesList;
		private IList<IPublication> _publicationList;
		/// <summary>
		/// Stays null until buttonOK_Click finds a matching entry.
		/// </summary>
		private ChartReportTypeInfo _selectedPublication;

		/// <summary>
		/// Publications that got a row in LoadSavedPublication, kept in enumeration order, which is
		/// not the sorted order of the rows.
		/// </summary>
		private IList<IPublication> _loadedItems = new List<IPublication>();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView listView2;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ImageList imageListChartExamples;
		private System.Windows.Forms.Label labelPubType;
		private System.Windows.Forms.Label labelPubItem;

		#endregion

		#region Properties

		/// <summary>
		/// Null unless OK found a match. The value is whatever the types list reports as selected
		/// right after Select.
		/// </summary>
		public ChartReportTypeInfo SelectedPublication {
			get { return _selectedPublication; }
		}

		public ChartReportGroup CurrentGroup {
			get { return _group; }
		}

		/// <summary>
		/// Must be set to a non-null list before the saved-stories group is chosen, because
		/// LoadSavedStories enumerates it.
		/// </summary>
		public IList<IMedia> SavedStories {
			get;
			set;
		}

		#endregion

		#region Constructors
		/// <summary>
		/// InitializeComponent runs first because the image list and list views it creates are used
		/// by the steps that follow. Icons must be registered before InitializeControls, because
		/// that call selects the first left row, which fills the right list and looks icons up by
		/// key.
		/// </summary>
		public BookAddItemDialog(PublicationTypesList pubTypesList,
				ChartReportTypesList chartreportTypesList,
				IList<IPublication> publicationList) {

			_pubTypesList = pubTypesList;
			_chartReportTypesList = chartreportTypesList;
			_publicationList = publicationList;

			InitializeComponent();

			// Each icon is keyed by BasePublicationType.TypeString of its type, the same key
			// LoadList and LoadSavedStories pass to IndexOfKey. Some types share one image, such
			// as RegisterSimple and RegisterSimpleContinuous, or TextItem and TextItemW.
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_Unknown),
				GlobalResources.publish_unknown);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_StandardPedigree),
				GlobalResources.publish_standard_pedigree);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_DescendantChart),
				GlobalResources.publish_descendant);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_Hourglass),
				GlobalResources.publish_hourglass);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_RelationshipChart),
				GlobalResources.publish_relationship_chart);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_AncestorChart),
				GlobalResources.publish_vertical_ancestor);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_HorizontalHourglass),
				GlobalResources.publish_HorizontalHourglass);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_BowTieChart),
				GlobalResources.publish_BowTieChart);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_HalfCircle),
				GlobalResources.publish_180Fan);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_TreeChart),
				GlobalResources.publish_TreeChart);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_ExtendedFamilyTree),
				GlobalResources.publish_ExtendedFamilyTree);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.CR_FullCircle),
				GlobalResources.publish_Fan);

			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_Register),
				GlobalResources.publish_register);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_Ahnentafel),
				GlobalResources.publish_ahnentafel);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_RegisterSimple),
				GlobalResources.publish_register_simple);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_AhnentafelSimple),
				GlobalResources.publish_ahnentafel_simple);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_RegisterSimpleContinuous),
				GlobalResources.publish_register_simple);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.RP_IndividualSummaryReport),
				GlobalResources.publish_individual_report);

			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_Blank),
				GlobalResources.publish_custom);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_ResearchNote),
				GlobalResources.publish_research_note);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_TaskList),
				GlobalResources.publish_task_list);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_DataErrors),
				GlobalResources.publish_data_errors);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_TimeLine),
				GlobalResources.publish_timeline);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_SurnameList),
				GlobalResources.publish_surname);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_IndexOfIndividuals),
				GlobalResources.publish_index_of_individuals);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_LdsOrdinanceReport),
				GlobalResources.publish_lds_ordinance);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_LdsOrdinanceSummaryReport),
				GlobalResources.publish_lds_ordinance_summary);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_FamilyGroupSheet),
				GlobalResources.publish_family_group_sheet);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_Kinship),
				GlobalResources.publish_kinship);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_Marriage),
				GlobalResources.publish_marriage);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_Parentage),
				GlobalResources.publish_parentage);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_OutlineDescendant),
				GlobalResources.publish_outline_descendant);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_NarativeReport),
				GlobalResources.publish_outline_descendant);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_FamilyView),
				GlobalResources.publish_family_view);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_PlaceUsageReport),
				GlobalResources.publish_place_usage);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_SourceUsageReport),
				GlobalResources.publish_source_usage);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_SourceBibliographyReport),
				GlobalResources.publish_source_biobliography);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_DocumentedFacts),
				GlobalResources.publish_documented_facts);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_UndocumentedFacts),
				GlobalResources.publish_undocumented_facts);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_PageItem),
				GlobalResources.publish_media_item);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_PhotoAlbumItem),
				GlobalResources.publish_photo_album);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.OR_MediaUsageReport),
				GlobalResources.publish_media_usage);

			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.Calendar),
				GlobalResources.publish_Calendar);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.TextItem),
				GlobalResources.publish_TextItem);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.TextItemTOC),
				GlobalResources.publish_book_TOC);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.TextItemIndexPage),
				GlobalResources.publish_book_Index);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.TextItemPlaceHolder),
				GlobalResources.publish_book_Placeholder);
			imageListChartExamples.Images.Add(
				BasePublicationType.TypeString(ChartReportType.TextItemW),
				GlobalResources.publish_TextItem);

			// Set before any help request, since buttonHelp_Click reads HelpNamespace.
			helpProvider.HelpNamespace = Utils.GetHelpFilePath();
			InitializeControls();
		}
		#endregion

		#region Overrides
		/// <summary>
		/// The base class gets the key first. F1 then opens help whatever the base returned, and is
		/// reported as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {

			bool returnValue = base.ProcessCmdKey(ref msg, keyData);

			if (keyData == Keys.F1) {
				buttonHelp_Click(null, null);
				returnValue = true;
			}
			return returnValue;
		}
		#endregion Overrides

		#region Methods
		/// <summary>
		/// Builds one ListViewGroup per publication type name. Each item string is mapped to a
		/// ChartReportGroup and then back to that group's display text, so
		/// listView1_SelectedIndexChanged can map the row text back to the same group.
		/// </summary>
		private void InitializeControls() {
			Dictionary<string, ListViewGroup> groups =
					new Dictionary<string, ListViewGroup>();

			foreach (string group in _pubTypesList.GetPublicationTypes()) {

				ListViewGroup lvGroup = new ListViewGroup(group,
						HorizontalAlignment.Left);
				// Dictionary.Add throws if GetPublicationTypes returns the same name twice.
				groups.Add(group, lvGroup);
				lvGroup.Header = group;
				lvGroup.Name = group;
				listView1.Groups.Add(lvGroup);

				foreach (string item in _pubTypesList.GetPublicationTypeItems(group)) {
					ChartReportGroup reportGroup = ChartReportTypeInfo.MapDisplayableGroup(item);

					string reportGroupDispString =
							ChartReportTypeInfo.MapDisplayableGroup(reportGroup);

					// Items that map to CG_ReportOrOtherPages or CG_Unknown get no row.
					switch (reportGroup) {
					case ChartReportGroup.CG_ReportOrOtherPages:
					case ChartReportGroup.CG_Unknown:
						break;

					default:
						ListViewItem listViewItem = new ListViewItem(reportGroupDispString);
						listViewItem.Group = lvGroup;
						listViewItem.Selected = false;
						// The Tag holds the group, but the selection handler maps from Text
						// instead.
						listViewItem.Tag = reportGroup;
						listView1.Items.Add(listViewItem);
						break;
					}
				}
			}
			// Selecting the first row raises SelectedIndexChanged, which fills the right list when
			// the dialog opens. If no row was added, indexing Items[0] throws
			// ArgumentOutOfRangeException.
			listView1.Items[0].Selected = true;
		}

		/// <summary>
		/// listView2 is single-select, so the loop runs at most once. Saved stories are looked up
		/// by the IMedia stored in the row Tag, and every other group is looked up by group and row
		/// text.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) {
			foreach (ListViewItem item in listView2.SelectedItems) {
				ChartReportTypeInfo reportTypeInfo = null;

				if (_group == ChartReportGroup.CG_SavedStories)
					reportTypeInfo = _chartReportTypesList.Find(item.Tag as IMedia);
				else {
					reportTypeInfo = _chartReportTypesList.Find(_group, item.Text,
							null);
				}

				// With no match, _selectedPublication keeps its earlier value (null at first), yet
				// the dialog still closes with OK, so callers should check SelectedPublication.
				if (reportTypeInfo != null) {
					// Select must come before reading SelectedItem, because the stored value is
					// whatever the types list holds after selecting.
					_chartReportTypesList.Select(reportTypeInfo);
					_selectedPublication = _chartReportTypesList.SelectedItem;
					buttonOK.Enabled = true;
				}
			}
			// Reached also from a double-click, which bypasses the disabled state of buttonOK.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Wired to Load in InitializeComponent; the handler does nothing.
		/// </summary>
		private void BookAddItemDialog_Load(object sender, EventArgs e) {}

		/// <summary>
		/// Uses the help navigator and keyword set on the form from resources in
		/// InitializeComponent.
		/// </summary>
		private void buttonHelp_Click(object sender, EventArgs e) {
			HelpUtility.ShowHelp(helpProvider.HelpNamespace,
				 helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// components owns the image list, so disposing it releases the icons as well.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region VisualDesigner
		/// <summary>
		/// MultiSelect is off, so at most one row is handled. When selection is cleared the event
		/// still fires, but the loop does nothing.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
			foreach (ListViewItem item in listView1.SelectedItems) {
				_group = ChartReportTypeInfo.MapDisplayableGroup(item.Text);
				LoadList(_group);
			}
		}

		/// <summary>
		/// Clears the right list and then refills it according to the group. CG_ReportOrOtherPages
		/// matches no branch, so the list stays empty and OK ends up disabled.
		/// </summary>
		private void LoadList(ChartReportGroup group) {
			_group = group;

			listView2.Items.Clear();
			listView1.Refresh();

			if (_group == ChartReportGroup.SavedChart) {
				LoadSavedPublication(PublicationCategory.Chart, _group);
			} else if (_group == ChartReportGroup.SavedReports) {
				LoadSavedPublication(PublicationCategory.Report, _group);
			} else if (_group == ChartReportGroup.CG_SavedStories) {
				LoadSavedStories();
			} else if (_group != ChartReportGroup.CG_ReportOrOtherPages) {
				BasePublicationType pubType = new BasePublicationType();

				foreach (ChartReportTypeInfo info in
						_chartReportTypesList.GetChartReportGroupMembers(_group)) {

					// Skips entries with empty display text and a fixed set of types, even though
					// icons exist for some of them.
					if (info.Type != ChartReportType.RP_RepositoryReport &&
							info.Type != ChartReportType.CR_HalfCircle &&
							!String.IsNullOrEmpty(info.DisplayableText) &&
							info.Type != ChartReportType.RP_AhnentafelSimple &&
							info.Type != ChartReportType.RP_RegisterSimple &&
							info.Type != ChartReportType.RP_Register) {
						ListViewItem item = new ListViewItem(info.DisplayableText);
						item.Selected = false;
						string typeString = BasePublicationType.TypeString(info.Type);
						// IndexOfKey returns -1 when no image has that key, which leaves the row
						// without an icon.
						item.ImageIndex = imageListChartExamples.Images.IndexOfKey(typeString);
						listView2.Items.Add(item);
					}
				}
				listView2.Visible = true;

				// Selecting the first row makes OK usable at once and triggers
				// listView2_SelectedIndexChanged.
				if (listView2.Items.Count != 0) {
					listView2.Items[0].Selected = true;
				}
			}
			// OK is enabled only while a row is selected. For example, an empty group leaves
			// SelectedIndices at 0 and OK disabled.
			buttonOK.Enabled = listView2.SelectedIndices.Count > 0;

			// Forces a full garbage collection after every reload.
			GC.Collect();
		}

		/// <summary>
		/// Each story becomes a row labelled by its ToString, shown with the TextItemW icon, and
		/// carries the story in its Tag so buttonOK_Click can look it up.
		/// </summary>
		private void LoadSavedStories() {
			List<ListViewItem> listViewItems = new List<ListViewItem>();

			foreach (IMedia story in SavedStories) {
				// Both resets run once per story, so they have no effect when SavedStories is
				// empty.
				_items = null;

				_loadedItems.Clear();

				ListViewItem listItem = new ListViewItem(story.ToString());
				listItem.Selected = false;
				string typeString = BasePublicationType.TypeString(
					ChartReportType.TextItemW);
				listItem.ImageIndex = imageListChartExamples.Images.IndexOfKey(typeString);
				listItem.Tag = story;
				listViewItems.Add(listItem);

			}
			// Rows are sorted by Text with string.CompareTo, which is culture-sensitive.
			listViewItems.Sort(
				(ListViewItem i1, ListViewItem i2) => i1.Text.CompareTo(i2.Text));

			listView2.Items.AddRange(listViewItems.ToArray());
			listView2.Visible = true;

			if (listView2.Items.Count != 0) {
				listView2.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Lists publications of the given category that carry neither the IsPersonalCopy nor the
		/// PreLoaded flag. The mask test means a publication with either flag set among others is
		/// still excluded.
		/// </summary>
		private void LoadSavedPublication(PublicationCategory pubCategory,
				ChartReportGroup group) {

			_items = _publicationList;

			_loadedItems.Clear();

			List<ListViewItem> listViewItems = new List<ListViewItem>();

			foreach (IPublication pub in _items) {

				if (pub.Category == pubCategory &&
						((pub.Attributes & PublicationAttributes.IsPersonalCopy) !=
							PublicationAttributes.IsPersonalCopy) &&
						((pub.Attributes & PublicationAttributes.PreLoaded) !=
							PublicationAttributes.PreLoaded)) {

					// Changes the Type of the publication object itself, so the shared list sees
					// the new value after the dialog closes.
					if (pub.Type == OtherReportsResource.OtherReport_B_DeprecatedTextItem)
						pub.Type = OtherReportsResource.OtherReport_B_TextItem;

					ChartReportType reportType = BasePublicationType.Type(pub.Type);

					// Publications whose type string maps to CR_Unknown get no row.
					if (reportType != ChartReportType.CR_Unknown) {
						ListViewItem listItem = new ListViewItem(
							new ChartReportTypeInfo(BasePublicationType.Type(pub.Type),
							group, pub).DisplayableText);
						listItem.Selected = false;
						// The key here is the enum name, not TypeString. A row gets an icon only
						// when the two strings match; otherwise the index is -1.
						listItem.ImageIndex = imageListChartExamples.Images.IndexOfKey(
							reportType.ToString());
						listViewItems.Add(listItem);

						_loadedItems.Add(pub);
					}
				}
			}
			listViewItems.Sort(
				(ListViewItem i1, ListViewItem i2) => i1.Text.CompareTo(i2.Text));

			listView2.Items.AddRange(listViewItems.ToArray());
			listView2.Visible = true;

			if (listView2.Items.Count != 0) {
				listView2.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Keeps OK in step with the selection, including when the selection is cleared.
		/// </summary>
		private void listView2_SelectedIndexChanged(object sender, EventArgs e) {
			buttonOK.Enabled = listView2.SelectedItems.Count > 0;
		}

		/// <summary>
		/// A double-click acts like OK for the selected row.
		/// </summary>
		private void listView2_DoubleClick(object sender, EventArgs e) {
			buttonOK_Click(this, null);
		}

		/// <summary>
		/// Designer layout code. AcceptButton and CancelButton let Enter and Escape act as OK and
		/// Cancel, and buttonCancel closes the dialog with DialogResult.Cancel without running any
		/// handler.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(
					FTM.UI.PublishModule.Views.Dialogs.BookAddItemDialog));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.labelPubItem = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.listView2 = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.imageListChartExamples = new System.Windows.Forms.ImageList(this.components);
			this.labelPubType = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelPubItem
			// 
			resources.ApplyResources(this.labelPubItem, "labelPubItem");
			this.labelPubItem.Name = "labelPubItem";
			this.helpProvider.SetShowHelp(this.labelPubItem, ((bool)(resources.GetObject("labelPubItem.ShowHelp"))));
			// 
			// listView1
			// 
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Scrollable = false;
			this.listView1.ShowItemToolTips = true;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// listView2
			// 
			resources.ApplyResources(this.listView2, "listView2");
			this.listView2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
			this.listView2.FullRowSelect = true;
			this.listView2.HideSelection = false;
			this.listView2.LargeImageList = this.imageListChartExamples;
			this.listView2.MultiSelect = false;
			this.listView2.Name = "listView2";
			this.listView2.SmallImageList = this.imageListChartExamples;
			this.listView2.UseCompatibleStateImageBehavior = false;
			this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
			this.listView2.DoubleClick += new System.EventHandler(this.listView2_DoubleClick);
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// imageListChartExamples
			// 
			this.imageListChartExamples.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageListChartExamples, "imageListChartExamples");
			this.imageListChartExamples.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// labelPubType
			// 
			resources.ApplyResources(this.labelPubType, "labelPubType");
			this.labelPubType.Name = "labelPubType";
			// 
			// BookAddItemDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelPubItem);
			this.Controls.Add(this.labelPubType);
			this.Controls.Add(this.listView2);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BookAddItemDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BookAddItemDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
