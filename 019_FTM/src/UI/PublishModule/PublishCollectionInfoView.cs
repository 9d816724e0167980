/*
 * Shows a details panel for the chart, report or book picked in a publication list: a caption,
 * description text, an example picture, an action button and, for some book types, a web link. The
 * constructor fills two lookups that share one key per type, the description dictionary and the
 * image list, and then copies entries under the chart-options and report-options type names that
 * saved items carry. The injected presenter gets this view back through the Presenter setter. The
 * view's interface methods each refresh the panel from a list item or a saved publication. Button
 * clicks and link clicks are handed to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
    [System.ComponentModel.ToolboxItem(false)]
    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
    public partial class PublishCollectionInfoView : UserControl, IPublishCollectionInfoView
    {
        /// <summary>
        /// Description text for each publication type, keyed by BasePublicationType.TypeString of
        /// the type. The image list uses the same keys, so one key fetches both the text and the
        /// picture. Texts may hold "[RTN]" markers, which are turned into newlines only when shown.
        /// </summary>
        Dictionary<string, string> dicChartDesc;
        /// <summary>
        /// Set only in Chart_ReportSelected and read by the link handler, which takes the current
        /// selection from it.
        /// </summary>
        ChartReportTypesList _chartList;
        /// <summary>
        /// Assigned through the Presenter setter and disposed together with this control.
        /// </summary>
        PublishCollectionInfoViewPresenter _presenter;

        /// <summary>
        /// Builds the description and image lookups, then applies the current display colors. A
        /// type added twice here throws, because Dictionary.Add rejects a duplicate key, and the
        /// control then fails to construct.
        /// </summary>
        public PublishCollectionInfoView()
        {
            // Must come first, because imageListChartExamples and the other controls filled below
            // are created in InitializeComponent.
            InitializeComponent();
            dicChartDesc = new Dictionary<string, string>();
            // Unknown is given the pedigree description, so an Unknown list item still shows text.
            // Chart_ReportSelected only disables the button for it.
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.Unknown), ChartTypeDescriptions.Chart_Pedigree);
            // ImageList images are stored under a string key. Looking one up later with
            // Images[key] returns null for a key that was never added, which leaves the picture
            // box empty.
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.Unknown), GlobalResources.publish_unknown);
            // chart types
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_A_Pedigree), ChartTypeDescriptions.Chart_Pedigree);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_B_Descendant), ChartTypeDescriptions.Chart_Descendant);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_D_Hourglass), ChartTypeDescriptions.Chart_Hourglass);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_F_Relationship), ChartTypeDescriptions.Chart_Relationship);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_E_VerticalPedigree), ChartTypeDescriptions.Chart_VerticalPedigree);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_G_HorizontalHourglass), ChartTypeDescriptions.Chart_HorizontalHourglass);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_I_BowTie), ChartTypeDescriptions.Chart_BowTie);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_J_180fan), ChartTypeDescriptions.Chart_Fan180);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_K_Tree), ChartTypeDescriptions.Chart_Tree);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_K_ExtendedFamily), ChartTypeDescriptions.Chart_ExtendedFamily);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_M_FanChart), ChartTypeDescriptions.Chart_Fan);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_N_AllInOne), ChartTypeDescriptions.Chart_AllInOne);

            // Each image key here repeats a key added to dicChartDesc above, so that one
            // TypeString lookup serves both the text and the picture.
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_A_Pedigree), GlobalResources.publish_standard_pedigree);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_B_Descendant), GlobalResources.publish_descendant);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_D_Hourglass), GlobalResources.publish_hourglass);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_F_Relationship), GlobalResources.publish_relationship_chart);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_E_VerticalPedigree), GlobalResources.publish_vertical_ancestor);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_G_HorizontalHourglass), GlobalResources.publish_HorizontalHourglass);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_I_BowTie), GlobalResources.publish_BowTieChart);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_J_180fan), GlobalResources.publish_180Fan);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_K_Tree), GlobalResources.publish_TreeChart);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_K_ExtendedFamily), GlobalResources.publish_ExtendedFamilyTree);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_M_FanChart), GlobalResources.publish_Fan);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.AncestorChart_N_AllInOne), GlobalResources.publish_allInOne);

            // specialized reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.Register), ChartTypeDescriptions.GenealogyReport_Register);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.GenealogyReport_B_Ahnentafel), ChartTypeDescriptions.GenealogyReport_Ahnentafel);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SimpleRegister), ChartTypeDescriptions.GenealogyReport_SimpleRegister);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SimpleAhnentafel), ChartTypeDescriptions.GenealogyReport_SimpleAhnentafel);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.GenealogyReport_E_Descendant), ChartTypeDescriptions.GenealogyReport_RegisterDescendant);

            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.Register), GlobalResources.publish_register);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.GenealogyReport_B_Ahnentafel), GlobalResources.publish_ahnentafel);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.SimpleRegister), GlobalResources.publish_register_simple);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.SimpleAhnentafel), GlobalResources.publish_ahnentafel_simple);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.GenealogyReport_E_Descendant), GlobalResources.publish_register_simple);

            // person reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_A_Individual), ChartTypeDescriptions.PersonReport_Individual);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_B_Custom), ChartTypeDescriptions.PersonReport_Custom);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_C_ResearchNote), ChartTypeDescriptions.PersonReport_ResearchNote);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_E_TaskList), ChartTypeDescriptions.PersonReport_TaskList);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_F_DataErrors), ChartTypeDescriptions.PersonReport_DataErrors);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_G_Timeline), ChartTypeDescriptions.PersonReport_Timeline);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_H_Surname), ChartTypeDescriptions.PersonReport_Surname);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_I_ListOfIndividuals), ChartTypeDescriptions.PersonReport_IndexOfIndividuals);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS), ChartTypeDescriptions.PersonReport_LDS);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS_Summary), ChartTypeDescriptions.PersonReport_LDS_Summary);

            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_A_Individual), GlobalResources.publish_individual_report);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_B_Custom), GlobalResources.publish_custom);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_C_ResearchNote), GlobalResources.publish_research_note);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_E_TaskList), GlobalResources.publish_task_list);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_F_DataErrors), GlobalResources.publish_data_errors);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_G_Timeline), GlobalResources.publish_timeline);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_H_Surname), GlobalResources.publish_surname);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_I_ListOfIndividuals), GlobalResources.publish_index_of_individuals);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS), GlobalResources.publish_lds_ordinance);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PersonReport_D_LDS_Summary), GlobalResources.publish_lds_ordinance_summary);
            
            // Relationship Reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.FamilyGroupSheet), ChartTypeDescriptions.RelationshipReport_Family_Group_Sheet);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_B_Kinship), ChartTypeDescriptions.RelationshipReport_Kinship);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_C_Marriage), ChartTypeDescriptions.RelationshipReport_Marriage);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_D_Parentage), ChartTypeDescriptions.RelationshipReport_Parentage);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_E_Outline), ChartTypeDescriptions.RelationshipReport_OutlineDescendant);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_G_OutlineAncestor), ChartTypeDescriptions.RelationshipReport_OutlineAncestor);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_F_Family_View), ChartTypeDescriptions.RelationshipReport_Family_View);

            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.FamilyGroupSheet), GlobalResources.publish_family_group_sheet);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_B_Kinship), GlobalResources.publish_kinship);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_C_Marriage), GlobalResources.publish_marriage);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_D_Parentage), GlobalResources.publish_parentage);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_E_Outline), GlobalResources.publish_outline_descendant);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_G_OutlineAncestor), GlobalResources.publish_outline_descendant);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.RelationshipReport_F_Family_View), GlobalResources.publish_family_view);

            // Place Reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.PlaceReport_A_PlaceUsage), ChartTypeDescriptions.PlaceReport_PlaceUsage);
            imageListChartExamples.Images.Add(
                BasePublicationType.TypeString(ChartReportType.PlaceReport_A_PlaceUsage), GlobalResources.publish_place_usage);

            // Media Reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.MediaReport_A_MediaItem), ChartTypeDescriptions.MediaReport_MediaItem);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.MediaReport_B_PhotoAlbum), ChartTypeDescriptions.MediaReport_PhotoAlbum);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.MediaReport_C_MediaUsage), ChartTypeDescriptions.MediaReport_MediaUsage);

            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_A_MediaItem), GlobalResources.publish_media_item);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_B_PhotoAlbum), GlobalResources.publish_photo_album);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaReport_C_MediaUsage), GlobalResources.publish_media_usage);

            // Source Reports
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SourceReport_A_Source_Usage), ChartTypeDescriptions.SourceReport_Source_Usage);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SourceReport_B_Bibilography), ChartTypeDescriptions.SourceReport_Bibliography);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SourceReport_C_Documented_Events), ChartTypeDescriptions.SourceReport_Documented_Events);
            dicChartDesc.Add(
                BasePublicationType.TypeString(ChartReportType.SourceReport_D_UnDocumented_Events), ChartTypeDescriptions.SourceReport_UnDocumented_Events);
            
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_A_Source_Usage), GlobalResources.publish_source_usage);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_B_Bibilography), GlobalResources.publish_source_biobliography);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_C_Documented_Events), GlobalResources.publish_documented_facts);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceReport_D_UnDocumented_Events), GlobalResources.publish_undocumented_facts);
            
            // Other General Reports
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_A_Calendar), ChartTypeDescriptions.OtherReport_Calendar);
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_B_TextItem), ChartTypeDescriptions.OtherReport_TextItem);
            
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_A_Calendar), GlobalResources.publish_Calendar);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.OtherReport_B_TextItem), GlobalResources.publish_TextItem);
            // Book Reports
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Books_B_FenberaPress_Start), ChartTypeDescriptions.Books_FenberaPress);
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Books_C_FenberaPress_Existing), ChartTypeDescriptions.Books_FenberaPress);
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Books_A_GenealogyBook), ChartTypeDescriptions.Books_GenealogyBook);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_B_FenberaPress_Start), GlobalResources.publish_fenbera_press2);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_C_FenberaPress_Existing), GlobalResources.publish_fenbera_press2);
            // Gray variants are stored under the type key with GlobalStrings.Disabled appended.
            // Chart_ReportSelected uses them when the presenter reports a synced tree.
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_B_FenberaPress_Start) + GlobalStrings.Disabled, GlobalResources.publish_fenbera_press2_gray);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_C_FenberaPress_Existing) + GlobalStrings.Disabled, GlobalResources.publish_fenbera_press2_gray);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Books_A_GenealogyBook), GlobalResources.publish_genealogy_book);
            // Saved books are typed BOOK.
            dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.BOOK), ChartTypeDescriptions.Books_GenealogyBook);
            imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.BOOK), GlobalResources.publish_genealogy_book);

            // Charts saved from the chart options carry the options' type names.
            foreach (KeyValuePair<ChartReportType, ChartReportType> chart in ChartReportTypeInfo.OptionsChartTypes)
            {
                // In each pair, Key is the options type and Value is the list type whose entries
                // get copied. The list entry has to be added above before this loop runs;
                // otherwise dicChartDesc[listKey] throws KeyNotFoundException. An options key that
                // was already registered makes Add throw.
                string listKey = BasePublicationType.TypeString(chart.Value), optionsKey = BasePublicationType.TypeString(chart.Key);
                dicChartDesc.Add(optionsKey, dicChartDesc[listKey]);
                imageListChartExamples.Images.Add(optionsKey, imageListChartExamples.Images[listKey]);
            }
            // Saved reports carry the report option models' type names.
            foreach (ChartReportType listType in Enum.GetValues(typeof(ChartReportType)))
            {
                // Walks every ChartReportType value and maps it to its report-options type. A copy
                // is made only when the list type has a description and the options key has none
                // yet. So a type that maps to itself (optionsKey equal to listKey) is skipped, and
                // so is a key already set by the loop above, and neither one hits a duplicate Add.
                string listKey = BasePublicationType.TypeString(listType), optionsKey = BasePublicationType.TypeString(ChartReportTypeInfo.MapReportOptionsType(listType));
                if (dicChartDesc.ContainsKey(listKey) && !dicChartDesc.ContainsKey(optionsKey))
                {
                    dicChartDesc.Add(optionsKey, dicChartDesc[listKey]);
                    // The image is copied under the same condition as the text, so the two lookups
                    // gain the same new keys.
                    imageListChartExamples.Images.Add(optionsKey, imageListChartExamples.Images[listKey]);
                }
            }

            // Replaces the colors set in the designer with the colors from the current settings.
            SetDisplayColors();

        }
        /// <summary>
        /// The settings flags form a bit set. Only the USER_INTERFACE bit triggers a recolor, and
        /// every other change is ignored here.
        /// </summary>
        void IPublishCollectionInfoView.PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged.USER_INTERFACE) != 0)
                SetDisplayColors();
        }

        /// <summary>
        /// Reads Settings.Default on every call, so calling it again picks up colors changed since
        /// the last call.
        /// </summary>
        private void SetDisplayColors()
        {
            BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            captionPanel1.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            captionPanel1.BorderColor = FTM.Shared.Settings.Default.GrayTextColor;
            captionPanel1.CaptionGradientBegin = FTM.Shared.Settings.Default.ControlDarkColor;
            captionPanel1.CaptionGradientEnd = FTM.Shared.Settings.Default.ControlDarkDarkColor;
        }

        /// <summary>
        /// ObjectBuilder's CreateNew marks this property so that a new presenter is built and
        /// injected when the view is built. The property has only a setter.
        /// </summary>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public PublishCollectionInfoViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Gives the presenter its reference back to this view, so the two are wired
                // together once injection is done.
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Blanks the caption, the texts and the picture and hides the button. It leaves
        /// btnCreate.Enabled, the link visibility and linkDestination.Tag as they were.
        /// </summary>
        void IPublishCollectionInfoView.ClearPanel()
        {
            captionPanel1.CaptionText = "";
            btnCreate.Visible = false;
            labelLinkDescription.Text = "";
            linkDestination.Text = "";
            pictureBox1.Image = null;
            labelDescription.Text = "";
        }

        /// <summary>
        /// Fills the panel for a saved publication. A null publication clears the panel instead,
        /// and ClearPanel hides the button again after it was shown on the first line.
        /// </summary>
        void IPublishCollectionInfoView.SavedPublicationSelected(IPublication savedPublication)
        {
            btnCreate.Visible = true;
            if (savedPublication != null)
            {
                // Listed under the saved group of its category.
                ChartReportTypeInfo info = ChartReportTypeInfo.GenerateSavedInfo(savedPublication);

                BasePublicationType bptype = new BasePublicationType();
                string key = BasePublicationType.TypeString(info.Type);
                string sDesc = "";
                // With no entry for the key, TryGetValue leaves sDesc null. In the saved cases the
                // += treats null as empty, so the text then begins with the blank separator lines.
                dicChartDesc.TryGetValue(key, out sDesc);

                // Removes the ampersand that marks a mnemonic in the label string, since here the
                // text is a caption. The {0} slot gets the kind's name: a book, the list's chart a
                // chart options' type stands for, else the list's or the report options' name, else
                // the list's report a report options' type stands for (a book's title page...).
                ChartReportType listType;
                string kind = info.Type == ChartReportType.BOOK ? GlobalStrings.BookType : ChartReportTypeInfo.MapDisplayableType(
                    ChartReportTypeInfo.OptionsChartTypes.TryGetValue(info.Type, out listType) ? listType : info.Type);
                // MapDisplayableType returns an empty string when it has no name for a type, and
                // that is when the fallbacks below run, in order.
                if (kind == "")
                    kind = Utilities.ReportUtils.GetLocalizedReportTypeName(info.Type);
                // If no pair's Value equals the type, FirstOrDefault yields a default pair, so the
                // zero value of ChartReportType is the one that gets mapped.
                if (kind == "")
                    kind = ChartReportTypeInfo.MapDisplayableType(ChartReportTypeInfo.ReportOptionsTypes.FirstOrDefault(t => t.Value == info.Type).Key);
                captionPanel1.CaptionText = String.Format(GlobalStrings.SavedReportsChartsLabel.Replace("&", ""), kind);
                labelLinkDescription.Text = "";
                linkDestination.Text = "";
                // Clears any URL left from an earlier selection, since the link is hidden for
                // saved items.
                linkDestination.Tag = "";
                // The three saved groups append a block to the description: a blank line, the name
                // label for the kind, the saved name, a blank line, the creation-date label and
                // the creation time in local time. They also set the button to open. Any other
                // group shows only the name and keeps the button text it had before.
                switch (info.Group)
                {
                    case ChartReportGroup.SavedChart:
                        // For example, a description "D" becomes "D", a blank line, "<label> ",
                        // the name, a blank line, the date label and the local time, one per line.
                        sDesc += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ChartType) + " \n" +
                            savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" +
							savedPublication.CreateDate.ToLocalTime();
                        btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.ChartType);
                        break;
                    case ChartReportGroup.SavedReports:
                        sDesc += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ReportType) + " \n" +
                            savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" +
							savedPublication.CreateDate.ToLocalTime();
                        btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.ReportType);
                        break;
                    case ChartReportGroup.SavedBooks:
                        sDesc += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.BookType) + " \n" +
                            savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" +
							savedPublication.CreateDate.ToLocalTime();
                        btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.BookType);
                        break;
                    default:
                        sDesc=savedPublication.Name;
                        break;
                }

                // Turns the stored "[RTN]" markers into real line breaks for the label.
                labelDescription.Text = sDesc.Replace("[RTN]", "\n");

                // Uses the same key as the description. A key that is not in the image list gives
                // null, so no picture is shown.
                pictureBox1.Image = imageListChartExamples.Images[key];
                // Saved items never show the link row.
                labelLinkDescription.Visible = false;
                linkDestination.Visible = false;
            }
            else
                ((IPublishCollectionInfoView)this).ClearPanel();
        }

        /// <summary>
        /// Fills the panel for the item selected in chartList. It sets the button's visibility,
        /// enabled state and caption first. Saved groups are handed to SavedPublicationSelected.
        /// For other items, the caption, description, picture and link change only when a
        /// description exists for the type.
        /// </summary>
        void IPublishCollectionInfoView.Chart_ReportSelected(ChartReportTypesList chartList)
        {
            _chartList = chartList;
            BasePublicationType bptype = new BasePublicationType();
            ChartReportTypeInfo item = chartList.SelectedItem;
            // This key reads both dicChartDesc and, further down, the image list, including its
            // Disabled variant.
            string key = BasePublicationType.TypeString(item.Type);
            string sDesc = "";
            dicChartDesc.TryGetValue(key, out sDesc);
            btnCreate.Visible = true;
            // Unknown still has a description (the pedigree text set in the constructor), so its
            // text and picture are shown with a disabled button.
            if (item.Type == ChartReportType.Unknown)
            {
                btnCreate.Enabled = false;
            }
            else
            {
                btnCreate.Enabled = true;
            }

            // The button caption names the kind: chart for Charts, report for the report groups,
            // and book for Books.
            switch (item.Group)
            {
                case ChartReportGroup.Charts:
                    btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.ChartType);
                    break;
                case ChartReportGroup.Genealogy:
                case ChartReportGroup.Person:
                case ChartReportGroup.Relationship:
                case ChartReportGroup.Place:
                case ChartReportGroup.Media:
                case ChartReportGroup.Source:
                case ChartReportGroup.Other:
                case ChartReportGroup.FenberaReports:
                    btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.ReportType);
                    break;
                case ChartReportGroup.Books:
                    btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.BookType);
                    break;
                case ChartReportGroup.SavedChart:
                case ChartReportGroup.SavedReports:
                case ChartReportGroup.SavedBooks:
                    // A saved chart, report or book shows its saved name and date, and its button
                    // opens it.
                    ((IPublishCollectionInfoView)this).SavedPublicationSelected(item.Publication);
                    this.Update();
                    return;
                default:
                    // Groups not listed above get the generic create caption.
                    btnCreate.Text = GlobalStrings.CreateWithAmpersand;
                    break;
            }

            // When there is no description, the caption, text, picture and link keep whatever the
            // previous selection left, and only the button has been updated.
            if (!string.IsNullOrEmpty(sDesc))
            {
                captionPanel1.CaptionText = ChartReportTypeInfo.MapDisplayableType(item.Type);
                labelDescription.Text = sDesc.Replace("[RTN]", "\n");
                pictureBox1.Image = imageListChartExamples.Images[key];
                // The two FenberaPress book types replace the mapped caption and show the link
                // row. With a synced tree their button is disabled and the gray image is picked.
                if (item.Type == ChartReportType.Books_B_FenberaPress_Start || item.Type == ChartReportType.Books_C_FenberaPress_Existing)
                {
                    captionPanel1.CaptionText = GlobalStrings.FenberaPress;
                    labelLinkDescription.Text = GlobalStrings.ForMoreInformationPleaseVisitFenberaPress;
                    linkDestination.Text = GlobalStrings.ClickHere;
                    labelLinkDescription.Visible = true;
                    linkDestination.Visible = true;
                    if (_presenter.IsTreeSynced)
                    {
                        btnCreate.Enabled = false;
                        pictureBox1.Image = imageListChartExamples.Images[key + GlobalStrings.Disabled];
                    }
                }
                else
                {
                    // For every other type, the link row is hidden and emptied, and its Tag is
                    // reset, so a stale URL cannot carry over.
                    labelLinkDescription.Text = "";
                    linkDestination.Text = "";
                    linkDestination.Tag = ""; // this is set when the link is clicked
                    labelLinkDescription.Visible = false;
                    linkDestination.Visible = false;
                }
                // When both conditions hold, this runs after the branch above, so the picture ends
                // up empty instead of gray and the button stays disabled.
                if (_presenter.IsTreeSynced)
                {
                    if (item.Type == ChartReportType.Books_B_FenberaPress_Start || item.Type == ChartReportType.Books_C_FenberaPress_Existing)
                    {
                        pictureBox1.Image = null;
                        btnCreate.Enabled = false;
                    }
                }
            }
            // Control.Update repaints the invalidated parts of the control right away instead of
            // waiting for the message loop.
            this.Update();
        }

        /// <summary>
        /// Keeps panel1 (the picture) and panel3 (the button) as wide as the flow panel each time
        /// it resizes.
        /// </summary>
        private void flowLayoutPanel1_SizeChanged(object sender, EventArgs e)
        {
            panel1.Width = flowLayoutPanel1.Width;
            panel3.Width = flowLayoutPanel1.Width;
        }

        /// <summary>
        /// Opens the web page for the current selection. Nothing happens when the link text is
        /// empty. When the presenter reports no connection, a message is shown instead.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!string.IsNullOrEmpty(linkDestination.Text))
            {
                if (_presenter.IsOnline) // We no longer open the browser if we are offline
                {

                    // Any exception while building or opening the URL ends the click silently, and
                    // the finally block still restores the cursor on every path.
                    try
                    {
                        Cursor = Cursors.WaitCursor;
                        ChartReportTypeInfo item = _chartList.SelectedItem;
                        // The URL is picked by the selected type and stored in
                        // linkDestination.Tag. A type that matches none of these branches leaves
                        // Tag as Chart_ReportSelected left it, which is empty for types other than
                        // FenberaPress.
                        if (item.Type == ChartReportType.PedigreeChart)
                            linkDestination.Tag = _presenter.getURL(Services.Location.PublishingCenter, "PED").Location.ToString();
                        else if (item.Type == ChartReportType.FamilyGroupSheet ||
                            item.Type == ChartReportType.FamilyViewReport)
                            linkDestination.Tag = _presenter.getURL(Services.Location.PublishingCenter, "FGS").Location.ToString();
                        else if (item.Type == ChartReportType.Bibliography || item.Type == ChartReportType.DocumentedFacts || item.Type == ChartReportType.UnDocumentedFacts || item.Type == ChartReportType.SourceUsage)
                            linkDestination.Tag = _presenter.getURL(Services.Location.PublishingCenter, "SOURCE").Location.ToString();
                        else if (item.Type == ChartReportType.Books_B_FenberaPress_Start || item.Type == ChartReportType.Books_C_FenberaPress_Existing)
                            linkDestination.Tag = _presenter.getURL(Services.Location.StoreCollection, null).Location.ToString();

                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = linkDestination.Tag as string;
                        p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                        // Only a non-empty URL is opened, through Utils.OpenUrlInBrowser.
                        if (!String.IsNullOrEmpty(p.StartInfo.FileName))
                            Utils.OpenUrlInBrowser(p.StartInfo.FileName);
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // The parent form owns the message box, and the same string is used for both
                    // its text and its caption.
                    MessageBox.Show(this.ParentForm, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
                }
            }
        }
        /// <summary>
        /// Starts from the first child of captionPanel1 (flowLayoutPanel1 in the designer) and
        /// moves forward. It only lands on tab stops, looks into nested controls and wraps at the
        /// end.
        /// </summary>
        void IPublishCollectionInfoView.ReceiveFocus()
        {
            SelectNextControl(captionPanel1.Controls[0], true, true, true, true);
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The "create" and "open" button captions both come here, so this one presenter call
            // handles both.
            _presenter.CreateChartReport();
        }

        /// <summary>
        /// When disposing is true, the presenter and the designer container are released. The
        /// container includes imageListChartExamples, which was created with it. The base class
        /// then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
