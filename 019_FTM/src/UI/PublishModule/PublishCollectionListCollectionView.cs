/*
 * A WinForms list shows either the publication types of a chosen group, with pictures, or the
 * user's saved books, reports or charts, and hands each selection and activation to a presenter.
 * The constructor fills an image list keyed by publication type strings, and every row later looks
 * up its picture by that same key. Setting Presenter links the presenter back to this view and
 * loads its model, so it has to happen before LoadList, the key handlers or the menu handlers run.
 * LoadList reads the group's members from the presenter and builds rows whose Tag carries a
 * publication ID. Selecting a row stores the presenter's answer in savedPublication, and Delete,
 * Rename, the context menu and the open action all read that shared field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models;
using FTM.Charting.Shared.Models;
using System.Collections.Generic;
using FTM.Shared;
using FTM.UI.PublishModule.Views.PublishCollectionListCollectionView;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
	#region PublishCollectionListCollectionView
	/// <summary>
	/// Hidden from the designer toolbox and marked as a smart part, so the composite UI framework
	/// can host it. The state that ties the handlers together is currentGroup, which decides how
	/// rows are built and which commands apply, and savedPublication, which is the last publication
	/// the presenter reported as selected.
	/// </summary>
	[ToolboxItem(false)]
	[SmartPart]
	public class PublishCollectionListCollectionView : UserControl, IPublishCollectionListCollectionView
	{
		#region Construction

		/// <summary>
		/// Every picture is registered under BasePublicationType.TypeString of its ChartReportType,
		/// because rows find their picture with IndexOfKey on that same string. A type whose key is
		/// never added gets ImageIndex -1.
		/// </summary>
		public PublishCollectionListCollectionView()
		{
			InitializeComponent();

			// The Unknown type gets a picture of its own, so rows for unrecognised saved types
			// still have a key to look up.
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Unknown), FTM.Shared.GlobalResources.publish_unknown);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_A_Pedigree), FTM.Shared.GlobalResources.publish_standard_pedigree);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_B_Descendant), FTM.Shared.GlobalResources.publish_descendant);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_D_Hourglass), FTM.Shared.GlobalResources.publish_hourglass);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_F_Relationship), FTM.Shared.GlobalResources.publish_relationship_chart);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_E_VerticalPedigree), FTM.Shared.GlobalResources.publish_vertical_ancestor);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_G_HorizontalHourglass), FTM.Shared.GlobalResources.publish_HorizontalHourglass);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_I_BowTie), FTM.Shared.GlobalResources.publish_BowTieChart);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_J_180fan), FTM.Shared.GlobalResources.publish_180Fan);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_K_Tree), FTM.Shared.GlobalResources.publish_TreeChart);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_K_ExtendedFamily), FTM.Shared.GlobalResources.publish_ExtendedFamilyTree);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_M_FanChart), FTM.Shared.GlobalResources.publish_Fan);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorChart_N_AllInOne), FTM.Shared.GlobalResources.publish_allInOne);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Register), FTM.Shared.GlobalResources.publish_register);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.GenealogyReport_B_Ahnentafel), FTM.Shared.GlobalResources.publish_ahnentafel);
			// Several types can share one picture, as the descendant and simple register entries
			// do here. The keys are still added separately, because the lookup is by key and not
			// by picture.
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.GenealogyReport_E_Descendant), FTM.Shared.GlobalResources.publish_register_simple);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FTMReportAhnentafelSimple), FTM.Shared.GlobalResources.publish_ahnentafel_simple);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FTMReportRegisterSimpleNCP), FTM.Shared.GlobalResources.publish_register_simple);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_A_Individual), FTM.Shared.GlobalResources.publish_individual_report);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_B_Custom), FTM.Shared.GlobalResources.publish_custom);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_C_ResearchNote), FTM.Shared.GlobalResources.publish_research_note);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_E_TaskList), FTM.Shared.GlobalResources.publish_task_list);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_F_DataErrors), FTM.Shared.GlobalResources.publish_data_errors);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_G_Timeline), FTM.Shared.GlobalResources.publish_timeline);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_H_Surname), FTM.Shared.GlobalResources.publish_surname);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_I_ListOfIndividuals), FTM.Shared.GlobalResources.publish_index_of_individuals);

			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS), FTM.Shared.GlobalResources.publish_lds_ordinance);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS_Summary), FTM.Shared.GlobalResources.publish_lds_ordinance_summary);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FamilyGroupSheet), FTM.Shared.GlobalResources.publish_family_group_sheet);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_B_Kinship), FTM.Shared.GlobalResources.publish_kinship);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_C_Marriage), FTM.Shared.GlobalResources.publish_marriage);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_D_Parentage), FTM.Shared.GlobalResources.publish_parentage);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_E_Outline), FTM.Shared.GlobalResources.publish_outline_descendant);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_G_OutlineAncestor), FTM.Shared.GlobalResources.publish_outline_descendant);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipReport_F_Family_View), FTM.Shared.GlobalResources.publish_family_view);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PlaceReport_A_PlaceUsage), FTM.Shared.GlobalResources.publish_place_usage);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_A_Source_Usage), FTM.Shared.GlobalResources.publish_source_usage);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_B_Bibilography), FTM.Shared.GlobalResources.publish_source_biobliography);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_C_Documented_Events), FTM.Shared.GlobalResources.publish_documented_facts);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_D_UnDocumented_Events), FTM.Shared.GlobalResources.publish_undocumented_facts);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_A_MediaItem), FTM.Shared.GlobalResources.publish_media_item);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_B_PhotoAlbum), FTM.Shared.GlobalResources.publish_photo_album);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_C_MediaUsage), FTM.Shared.GlobalResources.publish_media_usage);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_A_Calendar), FTM.Shared.GlobalResources.publish_Calendar);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_B_TextItem), FTM.Shared.GlobalResources.publish_TextItem);//TEXT ITEM Image
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FTMFenberaPress), FTM.Shared.GlobalResources.publish_fenbera_press);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_B_FenberaPress_Start), FTM.Shared.GlobalResources.publish_fenbera_press2);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_C_FenberaPress_Existing), FTM.Shared.GlobalResources.publish_fenbera_press2);
			// These gray variants are keyed by the type string plus GlobalStrings.Disabled.
			// LoadList asks for exactly that key when it shows the press entries as unavailable on
			// a synced tree.
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FTMFenberaPress) + GlobalStrings.Disabled, FTM.Shared.GlobalResources.publish_fenbera_press_gray);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_B_FenberaPress_Start) + GlobalStrings.Disabled, FTM.Shared.GlobalResources.publish_fenbera_press2_gray);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_C_FenberaPress_Existing) + GlobalStrings.Disabled, FTM.Shared.GlobalResources.publish_fenbera_press2_gray);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_A_GenealogyBook), FTM.Shared.GlobalResources.publish_genealogy_book);

			// Saved charts carry the chart options' type names: each has the picture of the list's
			// chart it stands for.
			foreach (KeyValuePair<ChartReportType, ChartReportType> chart in ChartReportTypeInfo.OptionsChartTypes)
				imageListChartExamples.Images.Add(BasePublicationType.TypeString(chart.Key), imageListChartExamples.Images[BasePublicationType.TypeString(chart.Value)]);

			// A book's title page, table of contents, index and placeholder are listed with the
			// saved reports, saved books as BOOK.
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_C_TitlePage), FTM.Shared.GlobalResources.publish_book_TitlePage);
			// The book part pictures are added after the chart option aliases, and the loop below
			// can then copy any of these keys to the options type they map to.
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_D_TableOfContents), FTM.Shared.GlobalResources.publish_book_TOC);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_E_Index), FTM.Shared.GlobalResources.publish_book_Index);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_F_PlaceHolder), FTM.Shared.GlobalResources.publish_book_Placeholder);
			imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.BOOK), FTM.Shared.GlobalResources.publish_genealogy_book);
			// Saved reports carry the report option models' type names: each has the picture of
			// the list's report it stands for.
			foreach (ChartReportType listType in Enum.GetValues(typeof(ChartReportType)))
			{
				// For each enum value, optionsKey is the type string of the options type that the
				// value maps to. If the value already has a picture, that picture is copied under
				// optionsKey. The ContainsKey check stops a key that already exists from being
				// added a second time, so a picture registered above is never shadowed by a later
				// alias.
				string optionsKey = BasePublicationType.TypeString(ChartReportTypeInfo.MapReportOptionsType(listType));
				int index = imageListChartExamples.Images.IndexOfKey(BasePublicationType.TypeString(listType));
				if (index != -1 && !imageListChartExamples.Images.ContainsKey(optionsKey))
					imageListChartExamples.Images.Add(optionsKey, imageListChartExamples.Images[index]);
			}

			// LoadList leaves out these two report types when Settings.Default.LDSSupport is
			// false.
			ldsReports = new List<ChartReportType>(new ChartReportType[] { ChartReportType.PersonReport_D_LDS, ChartReportType.PersonReport_D_LDS_Summary });
		}

		#endregion Construction

		#region IPublishCollectionListCollectionView Members

		#region Presenter

		/// <summary>
		/// The object builder creates a new presenter for each view and injects it through this
		/// setter. The setter gives the presenter this view as its View first and then loads every
		/// saved item into the presenter's list model.
		/// </summary>
		[CreateNew]
		public PublishCollectionListCollectionViewPresenter Presenter
		{
			set
			{
				presenter = value;
				presenter.View = this;
				presenter.LoadListModelWithAllSavedItems();
			}
		}

		#endregion Presenter

		#region ClearList

		/// <summary>
		/// Update repaints the emptied list at once rather than waiting for the next paint message.
		/// </summary>
		public void ClearList()
		{
			listView1.Items.Clear();
			listView1.Update();
		}

		#endregion ClearList

		#region LoadList

		private PublishCollectionListCollectionViewPresenter presenter;
		private System.ComponentModel.IContainer components;
		private PublishCollectionThemedListView listView1;
		private ImageList imageListChartExamples;
        private System.Windows.Forms.ColumnHeader colReport;
        /// <summary>
        /// This starts as Undefined, so the first LoadList for any real group cannot restore a
        /// previous selection. LoadList updates it, and the key, menu and selection handlers all
        /// branch on it.
        /// </summary>
        private ChartReportGroup currentGroup = ChartReportGroup.Undefined;
        /// <summary>
        /// This is replaced on each selection by the result of presenter.SelectItem and stays null
        /// for rows that are not saved publications. Delete, rename and the context menu act only
        /// when it is not null.
        /// </summary>
        private IPublication savedPublication = null;
        private ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// This list holds the LDS report types, which LoadList hides unless LDS support is on.
        /// </summary>
        private readonly List<ChartReportType> ldsReports;
        private ToolStripMenuItem createChartToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemRenamePublication;
        private ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem iconViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailViewToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader colModified;

		/// <summary>
		/// The list is rebuilt for the given group. The three saved groups reload every saved item
		/// from the presenter and then go through LoadSavedPublication. Any other group lists the
		/// presenter's members for that group, with some types filtered out.
		/// </summary>
		public void LoadList(ChartReportGroup group)
		{
			// The defaults are row 0 and a fresh PublicationID. These stay in place unless the
			// same group is being reloaded while a row is selected.
			int selectedIndex = 0;
			PublicationID selID = new PublicationID();

			// If we are coming back to a previous selection, restore the row position
			if ((currentGroup == group) && (listView1.SelectedIndices.Count > 0))
			{
				// Both the row index and the row's publication ID are kept. Type groups restore
				// the selection by index, and saved groups restore it by matching the ID.
				selectedIndex = listView1.SelectedIndices[0];
				if (listView1.Items[selectedIndex].Tag != null)
					selID = (PublicationID)listView1.Items[selectedIndex].Tag;
			}

			// The group is assigned only after the comparison above, so a change of group always
			// starts from the default selection.
			currentGroup = group;

			ClearList();

			switch (currentGroup)
			{
				// The saved item list is reloaded on every visit, so the rows reflect publications
				// saved, renamed or deleted since the last load.
				case ChartReportGroup.SavedBooks:
					presenter.LoadListModelWithAllSavedItems();
					LoadSavedPublication(PublicationCategory.Book, currentGroup, selID);
					break;

				case ChartReportGroup.SavedReports:
					presenter.LoadListModelWithAllSavedItems();
					LoadSavedPublication(PublicationCategory.Report, currentGroup, selID);
					break;

				case ChartReportGroup.SavedChart:
					presenter.LoadListModelWithAllSavedItems();
					LoadSavedPublication(PublicationCategory.Chart, currentGroup, selID);
					break;

				default:
					List<FTM.UI.PublishModule.Models.ChartReportTypeInfo> chartReportTypeInfoList = presenter.GetChartReportGroupMembers(currentGroup);

                    for (var i = 0; i < chartReportTypeInfoList.Count; i++)
					{
                        var chartReportTypeInfo = chartReportTypeInfoList[i];
						// LDS entries are skipped while LDS support is off. No row is created for
						// them, so they are never selectable.
						if (ldsReports.Contains(chartReportTypeInfo.Type) && !Settings.Default.LDSSupport)
							continue;
                        // A row is added only when the entry has non-empty display text and its
                        // type is not one of the excluded types listed here.
                        if (chartReportTypeInfo.DisplayableText != null && chartReportTypeInfo.DisplayableText != "" &&
					 chartReportTypeInfo.Type != ChartReportType.PersonalStory &&
					 chartReportTypeInfo.Type != ChartReportType.OtherReport_C_TitlePage &&
					 chartReportTypeInfo.Type != ChartReportType.OtherReport_D_TableOfContents &&
					 chartReportTypeInfo.Type != ChartReportType.OtherReport_E_Index &&
					 chartReportTypeInfo.Type != ChartReportType.FTMIndividualHalfFanChart &&
					 chartReportTypeInfo.Type != ChartReportType.FTMReportRegister &&
					 chartReportTypeInfo.Type != ChartReportType.FTMReportRegisterSimple &&
					 chartReportTypeInfo.Type != ChartReportType.FTMReportAhnentafelSimple)
						{
							ListViewItem titleItem = new ListViewItem(chartReportTypeInfo.DisplayableText);
							titleItem.Selected = false;

                            // Only entries with a publication get a Tag. The selection handlers
                            // use this Tag to fetch the publication from DataManager, and pass
                            // null when it is missing.
                            if (null != chartReportTypeInfo.Publication)
                                titleItem.Tag = chartReportTypeInfo.Publication.ID;
                            string titleString = BasePublicationType.TypeString(chartReportTypeInfo.Type);
							titleItem.ImageIndex = imageListChartExamples.Images.IndexOfKey(titleString);

							// On a synced tree, the two press entries are shown grayed out, with
							// the gray picture and with Checked set. The context menu's Opening
							// handler reads that Checked flag to refuse the menu for these rows.
							if (presenter.IsTreeSynced)
							{
								/* When the tree is synced, the Press items are marked as unavailable:
								 * they are grayed out, checked and shown with the grayed image
								 */
								if (chartReportTypeInfo.Type == ChartReportType.Books_B_FenberaPress_Start || chartReportTypeInfo.Type == ChartReportType.Books_C_FenberaPress_Existing)
								{
									titleItem.ForeColor = SystemColors.GrayText;
									titleItem.Checked = true;
									titleItem.ImageIndex = imageListChartExamples.Images.IndexOfKey(titleString + GlobalStrings.Disabled);
								};
							}

							listView1.Items.Add(titleItem);
						}
					} //end for

					listView1.Visible = true;

					// The remembered index is reused only when it still fits. For example, if row
					// 4 was selected and the group now has 3 rows, row 0 is selected instead.
					if (listView1.Items.Count != 0)
						if (selectedIndex < listView1.Items.Count)
							listView1.Items[selectedIndex].Selected = true;
						else
							listView1.Items[0].Selected = true;

					break;
			}

			GC.Collect();
		}

		/// <summary>
		/// This builds the rows for one saved category. The group's members are sorted by display
		/// text, entries of other categories are dropped, and private or remote publications are
		/// hidden unless the Alt key combinations below say otherwise. The row whose publication ID
		/// matches pubID starts out selected.
		/// </summary>
		private void LoadSavedPublication(PublicationCategory pubCategory, ChartReportGroup group, PublicationID pubID)
		{
			List<FTM.UI.PublishModule.Models.ChartReportTypeInfo> chartReportTypeInfoList = presenter.GetChartReportGroupMembers(group);

			// The sort is ordinal by display text through string.CompareTo, so the rows appear in
			// alphabetical order and not in the order the presenter returns them.
			chartReportTypeInfoList.Sort(delegate(FTM.UI.PublishModule.Models.ChartReportTypeInfo g1, FTM.UI.PublishModule.Models.ChartReportTypeInfo g2)
			{
				return g1.DisplayableText.CompareTo(g2.DisplayableText);
			});

			// BeginUpdate and EndUpdate stop the list from repainting for each row while it is
			// filled.
			listView1.BeginUpdate();
			foreach (FTM.UI.PublishModule.Models.ChartReportTypeInfo chartReportTypeInfo in chartReportTypeInfoList)
			{
				if (chartReportTypeInfo.Publication.Category != pubCategory)
					continue;
				
				bool isPrivate = (chartReportTypeInfo.Publication.Attributes & PublicationAttributes.Private) == PublicationAttributes.Private;
                bool isRemote = (chartReportTypeInfo.Publication.Attributes & PublicationAttributes.Remote) == PublicationAttributes.Remote;
				// By default, only publications that are neither private nor remote are listed.
				bool show = (!isPrivate && !isRemote);

                // check special case where ALT key is pressed, show 
                if ((pubCategory == PublicationCategory.Chart) &&
                    ((Control.ModifierKeys & Keys.Alt) == Keys.Alt))
                {
                    // For saved charts, holding Alt replaces the default filter instead of adding
                    // to it. Alt+Ctrl+Shift shows everything. Alt+Shift shows only remote items
                    // that are not private. Alt+Ctrl shows only private items. Alt alone shows
                    // nothing. For example, with Alt+Shift an ordinary local chart is hidden, and
                    // so is a private remote one.
                    bool shift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
                    bool ctrl = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
                    if (shift && ctrl) // alt+ctrl+shift - show everything
                        show = true;
                    else if (shift && !isPrivate && isRemote) // alt+shift - add remote
                        show = true;
                    else if (ctrl && isPrivate) // alt+ctrl - add private
                        show = true;
                    else
                        show = false;
                }

				if (show)
				{
					ListViewItem titleItem = new ListViewItem(chartReportTypeInfo.DisplayableText);
					titleItem.Selected = false;
					// The modification date fills the second column, which is the modified column
					// shown in the details view.
					titleItem.SubItems.Add(chartReportTypeInfo.Publication.ModifyDate.ToString());

                    if (null != chartReportTypeInfo.Publication)
					{
						titleItem.Tag = chartReportTypeInfo.Publication.ID;
						// Both IDs are compared as ints. A match marks the row selected before it
						// is added, and this is how a reload keeps the previously selected saved
						// item.
						titleItem.Selected = ((int)chartReportTypeInfo.Publication.ID == (int)pubID);
					}

					string titleString = BasePublicationType.TypeString(chartReportTypeInfo.Type);
					titleItem.ImageIndex = imageListChartExamples.Images.IndexOfKey(titleString);

					listView1.Items.Add(titleItem);
				}
			}
			listView1.EndUpdate();

			listView1.Visible = true;

			// If rows exist but none matched the remembered ID, the first row is selected. That
			// selection raises SelectedIndexChanged, which informs the presenter, and the method
			// returns.
			if ((listView1.Items.Count != 0) && (listView1.SelectedIndices.Count == 0))
			{
				listView1.Items[0].Selected = true;
				return;
			}

            // Reached when the list is empty or when a row already matched the remembered ID. The
            // presenter's saved publication, its details view and its item selection are all
            // cleared.
            presenter.SelectSavedPublication(null);
			presenter.DisableDetailsView();
			presenter.DeselectItem();
		}
		#endregion LoadList

		#region Events

		/// <summary>
		/// MultiSelect is off, so the loop runs at most once. Each selection asks the presenter to
		/// select the item by group, row title and publication, and keeps the presenter's answer as
		/// the current saved publication. A change that leaves nothing selected calls DeselectItem
		/// instead.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection chartTypesItemCollection = listView1.SelectedItems;
			if (chartTypesItemCollection.Count > 0)
			{
                foreach (ListViewItem chartTypeListViewItem in chartTypesItemCollection)
                {
                    string title = chartTypeListViewItem.Text;
                    // The Tag holds a PublicationID, which is resolved against the presenter's
                    // DataManager publications. Rows without a Tag select by title alone.
                    IPublication publication = (null != chartTypeListViewItem.Tag) ? this.presenter.DataManager.Publications.Get((PublicationID)chartTypeListViewItem.Tag) : null;

                    // If we successfully selected a saved publication, tell the presenter
                    savedPublication = presenter.SelectItem(currentGroup, title, publication);
                }
			}
			else
				presenter.DeselectItem();
		}

		#endregion Events

		#region CreateChartReport

		/// <summary>
		/// The selected row is opened or created. The item is selected again through the presenter,
		/// and then the action is chosen by comparing the row's title with the book resource
		/// strings: start press upload, launch an existing press, open genealogy book details
		/// unless read-only, edit a saved publication of a known type, or otherwise open details
		/// for a new chart or report.
		/// </summary>
		public void CreateChartReport()
		{
			this.Cursor = Cursors.WaitCursor;

			ListView.SelectedListViewItemCollection chartTypesItemCollection = listView1.SelectedItems;
			foreach (ListViewItem chartType in chartTypesItemCollection)
			{
				string chartTitle = chartType.Text;
				IPublication publication = (null != chartType.Tag) ? this.presenter.DataManager.Publications.Get((PublicationID)chartType.Tag) : null;
                
                // If we successfully selected a saved publication, tell the presenter
                savedPublication = presenter.SelectItem(currentGroup, chartTitle, publication);

				// Group and type are read from the presenter's selected item only for the trace
				// event name. They fall back to Undefined and Unknown when there is none.
				FTM.UI.PublishModule.Models.ChartReportTypeInfo info = presenter.SelectedItem;
				ChartReportGroup group = (null != info) ? info.Group : ChartReportGroup.Undefined;
				ChartReportType type = (null != info) ? info.Type : ChartReportType.Unknown;

                if (chartTitle == BooksChartResource.Books_B_FenberaPress_Start)
				{
					presenter.UploadToAPress();
                }
                else if (chartTitle == BooksChartResource.Books_C_FenberaPress_Existing)
				{
                    presenter.LaunchAPress();
				}
                else if (chartTitle == BooksChartResource.Books_A_GenealogyBook)
				{
                    // The genealogy book does nothing in read-only mode. The other branches do not
                    // check for read-only.
                    if (!presenter.IsReadOnly()) presenter.ActivateChartDetails();
				}
				else if (null != savedPublication)
				{
					// For a saved publication, the type is taken from the publication itself. A
					// type that resolves to Unknown opens nothing, though the trace event below is
					// still written with that type.
					type = BasePublicationType.Type(savedPublication.Type);

					if (type != ChartReportType.Unknown)
					{
						// If we successfully selected a saved publication, go edit that publication
						presenter.ActivateChartDetails();
					}
				}
				else
				{
                    presenter.ActivateChartDetails();
				}
	
				// Trace Instrumentation Event Creation
				string eventName = string.Format("Publish.{0}_{1}.Create", group, type);
				// The event name comes from the format Publish.{group}_{type}.Create. For example,
				// with no selected item it becomes Publish.Undefined_Unknown.Create. It is traced
				// as an Information event with id 5.
				Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 5, eventName);
			}

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Double-click and the context menu's create item both end up in CreateChartReport. The
		/// designer wires that menu item's Click to this handler.
		/// </summary>
		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			CreateChartReport();
		}

		/// <summary>
		/// Return opens the selected row. Delete removes the current saved publication, but only in
		/// a saved group, when not read-only, and when one is selected. Shift+F10 opens the context
		/// menu. Left and Right move the selection by one row.
		/// </summary>
		private void listView1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				CreateChartReport();
			else if ((e.KeyCode == Keys.Delete) && !presenter.IsReadOnly())
			{
				if ((currentGroup.Equals(ChartReportGroup.SavedBooks) ||
					 currentGroup.Equals(ChartReportGroup.SavedReports) ||
					 currentGroup.Equals(ChartReportGroup.SavedChart)) &&
					 (null != savedPublication))
				{
					presenter.DeleteSavedPublication(savedPublication);
				}
			}
            else if ((e.KeyCode == Keys.F10) && (e.Modifiers == Keys.Shift))
            {
                // The menu is shown at the mouse pointer position, not at the selected row.
                contextMenuStrip1.Show(Control.MousePosition);
            }
            else if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right))
            {
                e.Handled = true;
                // The key is marked handled so that only this code moves the selection. Moving
                // past either end does nothing: for example, Left on row 0 gives index -1, which
                // fails the range check.
                if (listView1.SelectedIndices.Count > 0)
                {
                    int index = listView1.SelectedIndices[0];

                    // Move to the previous or next item if one exists.
                    index += (e.KeyCode == Keys.Left) ? -1 : 1;
                    if (index >= 0 && index < listView1.Items.Count)
                    {
                        ListViewItem itemNext = listView1.Items[index];
                        itemNext.Selected = true;
                        listView1.FocusedItem = itemNext;
                    }
                }
            }
		}

	    private void listView1_DrawListItem(object sender, Shared.Controls.DrawThemedListViewItemEventArgs e)
	    {
            // The item is owner drawn: its picture is centered horizontally 2 pixels below the top
            // of the bounds, and its text is centered in a box 2 pixels below the picture.
            Image image = listView1.LargeImageList.Images[e.Item.ImageIndex];
            SizeF textSize = e.Graphics.MeasureString(e.Item.Text, this.Font);
            int textSizeWidth = (int)textSize.Width;
            int textSizeHeight = (int)textSize.Height;

            Rectangle rect;
            StringFormat format;
            
            // Add Image
            rect = e.Bounds;
            rect.Width = image.Width;
            rect.Height = image.Height;
            rect.X = rect.X + (e.Bounds.Width / 2 - image.Width / 2);
            rect.Y = rect.Y + 2;
            listView1.DrawImage(e.Graphics, rect, e.BackColor, image, e.Item.Selected);

            // Add Text
            rect = e.Bounds;
            // Text narrower than the cell gets a box one pixel larger than its measured size.
            // Wider text is wrapped over as many lines as the width ratio needs. For example, text
            // 250 wide and 14 high in a cell 100 wide gives ceil(2.5) = 3 lines, so the box is 42
            // high and 96 wide.
            if (textSizeWidth < e.Bounds.Width)
            {
                rect.Width = textSizeWidth + 1;
                rect.Height = textSizeHeight + 1;
            }
            else
            {
                double lines = Math.Ceiling(((double)textSizeWidth / (double)e.Bounds.Width));
                rect.Height = (int)Math.Ceiling((double)textSizeHeight * lines);
                rect.Width = e.Bounds.Width - 4;
            }
            // The box is centered: with the 96 wide box above in a 100 wide cell, the offset is 50
            // - 48 = 2 pixels.
            rect.X = rect.X + (e.Bounds.Width / 2 - rect.Width / 2);
            rect.Y = rect.Y + 2 + image.Height + 2;
            // The text box is filled with the background color first, so text from an earlier draw
            // does not show through.
            listView1.FillRectangle(e.Graphics, rect, e.BackColor);

            format = new StringFormat();
            using (format)
            {
                format.Alignment = StringAlignment.Center;
                // Text that still does not fit is shortened with an ellipsis in the middle, as
                // path trimming does.
                format.Trimming = StringTrimming.EllipsisPath;
                listView1.DrawText(e.Graphics, rect, e.ForeColor, format, e.Item.Text);
            }
		}
		#endregion CreateChartReport

        //Ctrl+PageUp and Ctrl+PageDown are consumed here
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// For Ctrl+PageUp and Ctrl+PageDown, the base processing still runs, but true is
			// returned whatever the base reports. Every other key returns the base result
			// unchanged.
			if (keyData == (Keys.Control | Keys.PageUp) ||
				keyData == (Keys.Control | Keys.PageDown))
			{
				base.ProcessCmdKey(ref msg, keyData);
				return true;
			}
			else
				return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Focus goes to the list itself, so the list's key handler receives the keyboard input.
		/// </summary>
		public void ReceiveFocus()
		{
			listView1.Focus();
		}

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // All three items are re-enabled first, because the enabled and visible states set on
            // the last opening carry over.
            createChartToolStripMenuItem.Enabled = true;
            deleteToolStripMenuItem.Enabled = true;
            toolStripMenuItemRenamePublication.Enabled = true;

            // In saved groups, the create item reads as Open and Delete and Rename are shown. In
            // type groups, it reads as Create and both are hidden. Each text is formatted with the
            // chart, report or book type string.
            if (currentGroup.Equals(ChartReportGroup.SavedChart))
            {
                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.OpenCombined, GlobalStrings.ChartType);
                deleteToolStripMenuItem.Text = string.Format(GlobalStrings.DeleteCombined, GlobalStrings.ChartType);
                deleteToolStripMenuItem.Visible = true;
                toolStripMenuItemRenamePublication.Text = string.Format(GlobalStrings.RenameCombined, GlobalStrings.ChartType);
                toolStripMenuItemRenamePublication.Visible = true;
            }
            else if (currentGroup.Equals(ChartReportGroup.SavedReports))
            {
                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.OpenCombined, GlobalStrings.ReportType);
                deleteToolStripMenuItem.Text = string.Format(GlobalStrings.DeleteCombined, GlobalStrings.ReportType);
                deleteToolStripMenuItem.Visible = true;
                toolStripMenuItemRenamePublication.Text = string.Format(GlobalStrings.RenameCombined, GlobalStrings.ReportType);
                toolStripMenuItemRenamePublication.Visible = true;
            }
            else if (currentGroup.Equals(ChartReportGroup.SavedBooks))
            {
                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.OpenCombined, GlobalStrings.BookType);
                deleteToolStripMenuItem.Text = string.Format(GlobalStrings.DeleteCombined, GlobalStrings.BookType);
                deleteToolStripMenuItem.Visible = true;
                toolStripMenuItemRenamePublication.Text = string.Format(GlobalStrings.RenameCombined, GlobalStrings.BookType);
                toolStripMenuItemRenamePublication.Visible = true;
            }
                // Charts
            else if (currentGroup.Equals(ChartReportGroup.HourglassCharts))
            {
                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.CreateChartReport, GlobalStrings.ChartType);
                deleteToolStripMenuItem.Visible = false;
                toolStripMenuItemRenamePublication.Visible = false;
            }
                // Books
            else if (currentGroup.Equals(ChartReportGroup.Books))
            {
                //can't open PRESS item from list, as it is already to be set up on the tree, so do not show it:
                if (listView1.SelectedItems.Count > 0 && listView1.SelectedItems[0].Checked) 
                {
                    // A checked row in Books is a press entry that LoadList marked unavailable on
                    // a synced tree, so the menu is cancelled and does not open.
                    e.Cancel = true;
                    return;
                }

                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.CreateChartReport, GlobalStrings.BookType);
                deleteToolStripMenuItem.Visible = false;
                toolStripMenuItemRenamePublication.Visible = false;
            }
                // Reports
            else
            {
                createChartToolStripMenuItem.Text = string.Format(GlobalStrings.CreateChartReport, GlobalStrings.ReportType);
                deleteToolStripMenuItem.Visible = false;
                toolStripMenuItemRenamePublication.Visible = false;
            }

            // Disable if no items are selected.
            createChartToolStripMenuItem.Enabled = (listView1.SelectedIndices.Count != 0);
            // The enabled states depend only on whether a row is selected. Delete and Rename are
            // hidden outside the saved groups anyway.
            deleteToolStripMenuItem.Enabled = (listView1.SelectedIndices.Count != 0);
            toolStripMenuItemRenamePublication.Enabled = (listView1.SelectedIndices.Count != 0);
            // A saved publication whose type resolves to Unknown can still be deleted, but it
            // cannot be opened or renamed.
            if (null != savedPublication && BasePublicationType.Type(savedPublication.Type) == ChartReportType.Unknown)
            {
                createChartToolStripMenuItem.Enabled = false;
                toolStripMenuItemRenamePublication.Enabled = false;
            }

            // Exactly one of the three view items is checked, the one matching the list's current
            // View.
            this.iconViewToolStripMenuItem.Checked = (this.listView1.View == System.Windows.Forms.View.LargeIcon);
            this.tileViewToolStripMenuItem.Checked = (this.listView1.View == System.Windows.Forms.View.Tile);
            this.detailViewToolStripMenuItem.Checked = (this.listView1.View == System.Windows.Forms.View.Details);

            // Read-only mode disables Delete and Rename whatever was decided above.
            if (presenter.IsReadOnly())
            {
                deleteToolStripMenuItem.Enabled = false;
                toolStripMenuItemRenamePublication.Enabled = false;
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Like the Delete key, this acts only in the saved groups and only when a saved
			// publication is selected. The presenter performs the deletion.
			if (currentGroup.Equals(ChartReportGroup.SavedBooks) ||
				currentGroup.Equals(ChartReportGroup.SavedReports) ||
				currentGroup.Equals(ChartReportGroup.SavedChart))
			{
				if (null != savedPublication)
					presenter.DeleteSavedPublication(savedPublication);
			}
		}

		private void toolStripMenuItemRenamePublication_Click(object sender, EventArgs e)
		{
			if (currentGroup.Equals(ChartReportGroup.SavedBooks) ||
				currentGroup.Equals(ChartReportGroup.SavedReports) ||
				currentGroup.Equals(ChartReportGroup.SavedChart))
			{
				if (null != savedPublication)
					presenter.RenameSavedPublication(savedPublication);
			}
		}

		private void listView1_VisibleChanged(object sender, EventArgs e)
		{
			// When the list becomes visible with no rows, it is loaded for the current group.
			// Before any group has been chosen, that group is Undefined, which takes the non-saved
			// branch of LoadList.
			if (this.Visible && (listView1.Items.Count == 0))
			{
				LoadList(currentGroup);
			}
		}

		public bool IsVisible
		{
			get
			{
				return this.Visible;
			}
		}

		private void listView1_MouseUp(object sender, MouseEventArgs e)
		{
			// The context menu opens on right-button release only when a row is selected.
			if (e.Button == MouseButtons.Right)
				if (listView1.SelectedIndices.Count != 0)
					contextMenuStrip1.Show(Control.MousePosition);
		}

        private void iconViewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // One image list serves as both the large and the small image list. Each view
            // therefore resizes that list: 116 pixels for icons, 48 for tiles and 24 for details.
            this.listView1.View = System.Windows.Forms.View.LargeIcon;
            this.imageListChartExamples.ImageSize = new Size(116, 116);
        }

        private void tileViewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.listView1.View = System.Windows.Forms.View.Tile;
            this.imageListChartExamples.ImageSize = new Size(48, 48);
        }

        private void detailViewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.listView1.View = System.Windows.Forms.View.Details;
            this.imageListChartExamples.ImageSize = new Size(24, 24);
        }

		#endregion IPublishCollectionListCollectionView Members

		#region Dispose

		/// <summary>
		/// The injected presenter is disposed together with the view. The components container
		/// holds the image list and the context menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null != presenter)
					presenter.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion Dispose

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishCollectionListCollectionView));
            this.listView1 = new FTM.UI.PublishModule.Views.PublishCollectionListCollectionView.PublishCollectionThemedListView {  };
            this.colReport = new System.Windows.Forms.ColumnHeader();
            this.imageListChartExamples = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.iconViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRenamePublication = new System.Windows.Forms.ToolStripMenuItem();
            this.colModified = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colReport,
            this.colModified});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.imageListChartExamples;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.SmallImageList = this.imageListChartExamples;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.UseThemedColor = true;
            this.listView1.DrawListItem += new System.EventHandler<FTM.Shared.Controls.DrawThemedListViewItemEventArgs>(this.listView1_DrawListItem);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.VisibleChanged += new System.EventHandler(this.listView1_VisibleChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
            // 
            // colReport
            // 
            resources.ApplyResources(this.colReport, "colReport");
            // 
            // colModified
            // 
            resources.ApplyResources(this.colModified, "colModified");
            // 
            // imageListChartExamples
            // 
            this.imageListChartExamples.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListChartExamples, "imageListChartExamples");
            this.imageListChartExamples.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createChartToolStripMenuItem,
            this.toolStripMenuItemRenamePublication,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.iconViewToolStripMenuItem,
            this.tileViewToolStripMenuItem,
            this.detailViewToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // createChartToolStripMenuItem
            // 
            this.createChartToolStripMenuItem.Name = "createChartToolStripMenuItem";
            resources.ApplyResources(this.createChartToolStripMenuItem, "createChartToolStripMenuItem");
            this.createChartToolStripMenuItem.Click += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // iconViewToolStripMenuItem
            // 
            this.iconViewToolStripMenuItem.Name = "iconViewToolStripMenuItem";
            resources.ApplyResources(this.iconViewToolStripMenuItem, "iconViewToolStripMenuItem");
            this.iconViewToolStripMenuItem.Click += new System.EventHandler(this.iconViewToolStripMenuItem_Click);
            // 
            // tileViewToolStripMenuItem
            // 
            this.tileViewToolStripMenuItem.Name = "tileViewToolStripMenuItem";
            resources.ApplyResources(this.tileViewToolStripMenuItem, "tileViewToolStripMenuItem");
            this.tileViewToolStripMenuItem.Click += new System.EventHandler(this.tileViewToolStripMenuItem_Click);
            // 
            // detailViewToolStripMenuItem
            // 
            this.detailViewToolStripMenuItem.Name = "detailViewToolStripMenuItem";
            resources.ApplyResources(this.detailViewToolStripMenuItem, "detailViewToolStripMenuItem");
            this.detailViewToolStripMenuItem.Click += new System.EventHandler(this.detailViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItemRenamePublication
            // 
            this.toolStripMenuItemRenamePublication.Name = "toolStripMenuItemRenamePublication";
            resources.ApplyResources(this.toolStripMenuItemRenamePublication, "toolStripMenuItemRenamePublication");
            this.toolStripMenuItemRenamePublication.Click += new System.EventHandler(this.toolStripMenuItemRenamePublication_Click);
            // 
            // PublishCollectionListCollectionView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listView1);
            this.DoubleBuffered = true;
            this.Name = "PublishCollectionListCollectionView";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
	#endregion PublishCollectionListCollectionView
}
