/*
 * Shows details for a publication type or a saved publication in a captioned panel: a description,
 * an example picture and a create or open button. The constructor fills two lookups that share one
 * key, BasePublicationType.TypeString of a ChartReportType: dicChartDesc maps it to description
 * text and imageListChartExamples maps it to an example image. Chart_ReportSelected and
 * SavedPublicationSelected compute that key for the chosen item and read both lookups. The
 * injected presenter gets this view as its View, creates the publication on button click and
 * supplies the online check and URLs for the link. The link handler reads the list stored by the
 * last Chart_ReportSelected call, so that call must come first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Services;
using FTM.Shared;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
   [SmartPart]
   [ToolboxItem(false)]
   public partial class PublishCollectionInfoView : UserControl, IPublishCollectionInfoView
   {
#region data members

      /// <summary>
      /// Description text keyed by the type string. A type needs an entry here and a matching image
      /// key in imageListChartExamples for both text and picture to show. Dictionary.Add throws if
      /// two types produce the same type string, so each key must be unique.
      /// </summary>
      private Dictionary<String, String> dicChartDesc;
      /// <summary>
      /// The list passed to the most recent Chart_ReportSelected call. linkLabel_LinkClicked reads
      /// its SelectedItem to pick the help URL; it stays null until that method has run.
      /// </summary>
      private ChartReportTypesList _chartList;
      /// <summary>
      /// Set only through the Presenter property and disposed in Dispose when disposing is true.
      /// </summary>
      private PublishCollectionInfoViewPresenter _presenter;

      #endregion
#region public properties

      /// <summary>
      /// CreateNew tells ObjectBuilder to build a new presenter and inject it through this setter
      /// when the view is built up.
      /// </summary>
      [CreateNew]
      public PublishCollectionInfoViewPresenter Presenter
      {
         // Write-only: the view keeps the presenter and hands itself back as the presenter's View,
         // linking the two both ways. A null value throws here because View is set on it.
         set
         {
            _presenter = value;
            _presenter.View = this;
         }
      }

      #endregion
#region public constructors
      /// <summary>
      /// Fills the description dictionary and the example image list, then applies the color
      /// settings.
      /// </summary>
      public PublishCollectionInfoView()
      {
         // Must come first: InitializeComponent creates imageListChartExamples, and the Images.Add
         // calls below would fail on a null list without it.
         InitializeComponent();          
         
         dicChartDesc = new Dictionary<String, String>();

         // Unknown gets a description and an image so that selecting it still shows text and a
         // picture, while Chart_ReportSelected keeps btnCreate disabled for it.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Unknown), ChartTypeDescriptions.Chart_Pedigree);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Unknown), GlobalResources.publish_unknown);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Pedigree), ChartTypeDescriptions.Chart_Pedigree);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Descendants), ChartTypeDescriptions.Chart_Descendant);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Hourglass), ChartTypeDescriptions.Chart_Hourglass);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.RelationshipChart), ChartTypeDescriptions.Chart_Relationship);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.VerticalPedigree), ChartTypeDescriptions.Chart_VerticalPedigree);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.HorizontalHourglass), ChartTypeDescriptions.Chart_HorizontalHourglass);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.BowTie), ChartTypeDescriptions.Chart_BowTie);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Fan180), ChartTypeDescriptions.Chart_Fan180);         
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.TreeChart), ChartTypeDescriptions.Chart_Tree);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.ExtendedFamilyChart), ChartTypeDescriptions.Chart_ExtendedFamily);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Fan360), ChartTypeDescriptions.Chart_Fan);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.AllInOne), ChartTypeDescriptions.Chart_AllInOne);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Pedigree), GlobalResources.publish_standard_pedigree);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Descendants), GlobalResources.publish_descendant);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Hourglass), GlobalResources.publish_hourglass);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RelationshipChart), GlobalResources.publish_relationship_chart);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.VerticalPedigree), GlobalResources.publish_vertical_ancestor);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.HorizontalHourglass), GlobalResources.publish_HorizontalHourglass);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.BowTie), GlobalResources.publish_BowTieChart);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Fan180), GlobalResources.publish_180Fan);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.TreeChart), GlobalResources.publish_TreeChart);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.ExtendedFamilyChart), GlobalResources.publish_ExtendedFamilyTree);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Fan360), GlobalResources.publish_Fan);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AllInOne), GlobalResources.publish_allInOne);

         // Genealogy report types, followed by their example images.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.GenealogyReport), ChartTypeDescriptions.GenealogyReport_Register);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Ahnentafel), ChartTypeDescriptions.GenealogyReport_Ahnentafel);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.SimpleRegister), ChartTypeDescriptions.GenealogyReport_SimpleRegister);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.SimpleAhnentafel), ChartTypeDescriptions.GenealogyReport_SimpleAhnentafel);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.RegisterDescendant), ChartTypeDescriptions.GenealogyReport_RegisterDescendant);
         

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.GenealogyReport), GlobalResources.publish_register);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Ahnentafel), GlobalResources.publish_ahnentafel);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SimpleRegister), GlobalResources.publish_register_simple);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SimpleAhnentafel), GlobalResources.publish_ahnentafel_simple);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.RegisterDescendant), GlobalResources.publish_register_simple);
        

         // Person report types, followed by their example images.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.IndividualPerson), ChartTypeDescriptions.PersonReport_Individual);         
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Custom), ChartTypeDescriptions.PersonReport_Custom);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.ResearchNotes), ChartTypeDescriptions.PersonReport_ResearchNote);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.TaskList), ChartTypeDescriptions.PersonReport_TaskList);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.DataErrors), ChartTypeDescriptions.PersonReport_DataErrors);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Timeline), ChartTypeDescriptions.PersonReport_Timeline);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Surname), ChartTypeDescriptions.PersonReport_Surname);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Index_Of_Indevidls), ChartTypeDescriptions.PersonReport_IndexOfIndividuals);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.LDSOrdinance), ChartTypeDescriptions.PersonReport_LDS);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.LDSOrdinanceSummary), ChartTypeDescriptions.PersonReport_LDS_Summary);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.IndividualPerson), GlobalResources.publish_individual_report);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Custom), GlobalResources.publish_custom);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.ResearchNotes), GlobalResources.publish_research_note);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.TaskList), GlobalResources.publish_task_list);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.DataErrors), GlobalResources.publish_data_errors);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Timeline), GlobalResources.publish_timeline);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Surname), GlobalResources.publish_surname);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Index_Of_Indevidls), GlobalResources.publish_index_of_individuals);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.LDSOrdinance), GlobalResources.publish_lds_ordinance);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.LDSOrdinanceSummary), GlobalResources.publish_lds_ordinance_summary);

         // Relationship report types, followed by their example images.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.FamilyGroupSheet), ChartTypeDescriptions.RelationshipReport_Family_Group_Sheet);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Kinship), ChartTypeDescriptions.RelationshipReport_Kinship);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Marriage), ChartTypeDescriptions.RelationshipReport_Marriage);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Parentage), ChartTypeDescriptions.RelationshipReport_Parentage);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.DescendantOutline), ChartTypeDescriptions.RelationshipReport_OutlineDescendant);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.AncestorOutline), ChartTypeDescriptions.RelationshipReport_OutlineAncestor);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.FamilyView), ChartTypeDescriptions.RelationshipReport_Family_View);
         
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FamilyGroupSheet), GlobalResources.publish_family_group_sheet);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Kinship), GlobalResources.publish_kinship);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Marriage), GlobalResources.publish_marriage);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Parentage), GlobalResources.publish_parentage);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.DescendantOutline), GlobalResources.publish_outline_descendant);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.AncestorOutline), GlobalResources.publish_outline_descendant);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FamilyView), GlobalResources.publish_family_view);
         
         
         // Place, media, source and other report types follow in the same pattern: descriptions
         // first, then images under the same keys.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.PlaceUsage), ChartTypeDescriptions.PlaceReport_PlaceUsage);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PlaceUsage), GlobalResources.publish_place_usage);
         
         
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.MediaItem), ChartTypeDescriptions.MediaReport_MediaItem);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.PhotoAlbum), ChartTypeDescriptions.MediaReport_PhotoAlbum);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.MediaUsage), ChartTypeDescriptions.MediaReport_MediaUsage);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaItem), GlobalResources.publish_media_item);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.PhotoAlbum), GlobalResources.publish_photo_album);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.MediaUsage), GlobalResources.publish_media_usage);

         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.SourceUsage), ChartTypeDescriptions.SourceReport_Source_Usage);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Biobliography), ChartTypeDescriptions.SourceReport_Bibliography);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.DocumentedFacts), ChartTypeDescriptions.SourceReport_Documented_Events);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.UndocumentedFacts), ChartTypeDescriptions.SourceReport_UnDocumented_Events);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.SourceUsage), GlobalResources.publish_source_usage);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Biobliography), GlobalResources.publish_source_biobliography);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.DocumentedFacts), GlobalResources.publish_documented_facts);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.UndocumentedFacts), GlobalResources.publish_undocumented_facts);

         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.Calendar), ChartTypeDescriptions.OtherReport_Calendar);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.TextItem), ChartTypeDescriptions.OtherReport_TextItem);

         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.Calendar), GlobalResources.publish_Calendar);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.TextItem), GlobalResources.publish_TextItem);

         // Book types. The two Fenbera Press entries share one description.
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress2), ChartTypeDescriptions.Books_FenberaPress);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress3), ChartTypeDescriptions.Books_FenberaPress);
         dicChartDesc.Add(BasePublicationType.TypeString(ChartReportType.GenealogyBook), ChartTypeDescriptions.Books_GenealogyBook);

         // Both Fenbera Press types map to the same description and the same normal and gray
         // images.
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress2), GlobalResources.publish_fenbera_press3);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress3), GlobalResources.publish_fenbera_press3);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress2) + GlobalStrings.Disabled, GlobalResources.publish_fenbera_press3_gray);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.FenberaPress3) + GlobalStrings.Disabled, GlobalResources.publish_fenbera_press3_gray);
         imageListChartExamples.Images.Add(BasePublicationType.TypeString(ChartReportType.GenealogyBook), GlobalResources.publish_genealogy_book);

         // Runs last so the Settings colors replace the fixed ARGB colors set by
         // InitializeComponent.
         SetDisplayColors();
      }
#endregion

#region public methods+functions
      /// <summary>
      /// Reapplies colors only when the Colors flag is set in info, tested with a bitwise AND so
      /// that other flags combined with it still count. A change with no Colors bit does nothing
      /// here.
      /// </summary>
      void IPublishCollectionInfoView.PreferencesChanged(SettingsChanged info)
      {
         if ((info & SettingsChanged.Colors) == SettingsChanged.Colors)
         {
            SetDisplayColors();
         }
      }

      /// <summary>
      /// Copies the current Settings.Default colors onto the view and the caption panel. Called
      /// from the constructor and from PreferencesChanged, so a color change in settings shows up
      /// without rebuilding the view.
      /// </summary>
      void SetDisplayColors()
      {
         this.BackColor = Settings.Default.ControlLightColor;
         captionPanel1.BackColor = Settings.Default.ControlLightColor;
         captionPanel1.BorderColor = Settings.Default.GrayTextColor;
         captionPanel1.CaptionGradientBegin = Settings.Default.ControlDarkColor;
         captionPanel1.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
      }

      /// <summary>
      /// Empties the caption, the description and the link texts, removes the picture and hides
      /// btnCreate. It does not change the link controls' Visible flags or btnCreate.Enabled.
      /// </summary>
      void IPublishCollectionInfoView.ClearPanel()
      {         
         captionPanel1.CaptionText = "";
         this.btnCreate.Visible = false;
         labelLinkDescription.Text = "";
         linkDestination.Text = "";
         pictureBox1.Image = null;
         labelDescription.Text = "";       
      }

      /// <summary>
      /// Shows a saved publication: its type description with the name and creation date appended,
      /// an Open button and the type's example picture. A null publication clears the panel
      /// instead.
      /// </summary>
      void IPublishCollectionInfoView.SavedPublicationSelected(IPublication savedPublication)
      {         
         // The button is shown before the null check; for a null publication ClearPanel hides it
         // again.
         this.btnCreate.Visible = true;
         
         if (savedPublication != null)
         {
            // Generate yields the Type and Group for the saved publication. The Type gives the
            // lookup key and the Group picks the wording below.
            ChartReportTypeInfo ptItem = ChartReportTypeInfo.Generate(savedPublication);
            BasePublicationType BPT = new BasePublicationType();
            String typeString = BasePublicationType.TypeString(ptItem.Type);

            String description = "";
            // On a miss TryGetValue sets description to null. The += below still works because C#
            // treats a null string as empty in concatenation, so the result is just the appended
            // name and date block.
            dicChartDesc.TryGetValue(typeString, out description);

            // Every '&' is removed from the label format before the displayable type name is
            // inserted as its argument.
            captionPanel1.CaptionText = String.Format(GlobalStrings.SavedReportsChartsLabel.Replace("&", ""), ChartReportTypeInfo.MapDisplayableType(ptItem.Type));
            
            
            labelLinkDescription.Text = "";
            linkDestination.Text = "";
            linkDestination.Tag = "";
            
            
            //Also set the btnCreate text here, and addition appendage for the description

            switch (ptItem.Group)
            {
               // For example, description "D", name "Smith" and a stored date give "D\n \n<name
               // label>\nSmith\n \n<date label>\n<local date>". ToLocalTime treats a date of
               // Unspecified kind as UTC.
               case ChartReportGroup.Charts:
                  description += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ChartType) + " \n" + savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" + savedPublication.CreateDate.ToLocalTime();
                  btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.ChartType);
               break;
               
               // All these report groups share one wording, built with ReportType in place of
               // ChartType.
               case ChartReportGroup.Abstracts:
               case ChartReportGroup.Complete:
               case ChartReportGroup.GenealogicalAbstracts:
               case ChartReportGroup.Person:
               case ChartReportGroup.Places:
               case ChartReportGroup.Relationships:
               case ChartReportGroup.Sources: 
               case ChartReportGroup.Media:
               case ChartReportGroup.Others:                   
                   description += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ReportType) + " \n" + savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" + savedPublication.CreateDate.ToLocalTime();
                   btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.ReportType);
               break;
              
               case ChartReportGroup.Books:
                  description += "\n \n" + String.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.BookType) + " \n" + savedPublication.Name + "\n \n" + GlobalStrings.SavedPublicationCreationDate + "\n" + savedPublication.CreateDate.ToLocalTime();
                  btnCreate.Text = String.Format(GlobalStrings.OpenCombined, GlobalStrings.BookType);                  
               break;
              
               // An unmatched group replaces the description with the publication name alone, with
               // no date. btnCreate.Text keeps whatever text it had before.
               default:
                  description = savedPublication.Name;
               break;
            }

            // "[RTN]" in the stored text marks a line break. The replace runs after the name block
            // is appended, so a "[RTN]" inside the name also becomes a line break.
            labelDescription.Text = description.Replace("[RTN]", "\n");

            // Reads the image by the same key as the description. If no image was added under that
            // key, the picture box shows nothing.
            pictureBox1.Image = imageListChartExamples.Images[typeString];

            // Saved publications never show the help link; its text and Tag were cleared above.
            labelLinkDescription.Visible = false;
            linkDestination.Visible = false;
               
         }
            
         else
         {
            ((IPublishCollectionInfoView)this).ClearPanel();
         }
      }

      /// <summary>
      /// Shows the type chosen in chartList and sets the Create button's text and enabled state. It
      /// stores the list for linkLabel_LinkClicked and assumes chartList.SelectedItem is not null.
      /// </summary>
      void IPublishCollectionInfoView.Chart_ReportSelected(ChartReportTypesList chartList)
      {
         _chartList = chartList;
         BasePublicationType BPT = new BasePublicationType();
         ChartReportTypeInfo ptItem = chartList.SelectedItem;
         String typeString = BasePublicationType.TypeString(ptItem.Type);

         String description = "";
         // On a miss description becomes null, and the IsNullOrEmpty check below then skips
         // updating the caption, text and picture.
         dicChartDesc.TryGetValue(typeString, out description);
         
         btnCreate.Visible = true;

         //We'll disable the creation of unknown - update the btnCreate info
         if (ptItem.Type == ChartReportType.Unknown)
            btnCreate.Enabled = false;
         else
            btnCreate.Enabled = true;

         // The button wording follows the group just as in SavedPublicationSelected, but uses the
         // CreateChartReport format. An unmatched group gets the plain Create text.
         switch (ptItem.Group)
         {
               
            case ChartReportGroup.Charts:
               btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.ChartType);
               break;
               
            case ChartReportGroup.Abstracts:
            case ChartReportGroup.Complete:
            case ChartReportGroup.GenealogicalAbstracts:
            case ChartReportGroup.Person:
            case ChartReportGroup.Places:
            case ChartReportGroup.Relationships:
            case ChartReportGroup.Sources:
            case ChartReportGroup.Media:
            case ChartReportGroup.Others:
               btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.ReportType);               
               break;
               
            case ChartReportGroup.Books:
               btnCreate.Text = String.Format(GlobalStrings.CreateChartReport, GlobalStrings.BookType);
               break;
               
            default:
               btnCreate.Text = GlobalStrings.Create;
               break;
         }

         // Only a type with a non-empty description updates the caption, description and picture.
         // Otherwise the panel keeps its previous contents, and only the button text, visibility
         // and enabled state change.
         if (!String.IsNullOrEmpty(description))
         {
            captionPanel1.CaptionText = ChartReportTypeInfo.MapDisplayableType(ptItem.Type);            
            
            // The same "[RTN]" line-break token as for saved publications.
            labelDescription.Text = description.Replace("[RTN]", "\n");

            pictureBox1.Image = imageListChartExamples.Images[typeString];
            
            labelLinkDescription.Text = "";
            linkDestination.Text = "";
            linkDestination.Tag = "";


            labelLinkDescription.Visible = false;
            linkDestination.Visible = false;
         }
         // Control.Update repaints the invalidated areas at once rather than waiting for the next
         // paint message.
         this.Update();

      }

      /// <summary>
      /// Keeps the picture panel and the button panel exactly as wide as the flow panel each time
      /// the flow panel is resized.
      /// </summary>
      private void flowLayoutPanel1_SizeChanged(object sender, EventArgs e)
      {
         panel1.Width = flowLayoutPanel1.Width;
         panel3.Width = flowLayoutPanel1.Width;
      }

      /// <summary>
      /// Acts only when the link has text. It then asks the presenter whether the machine is online
      /// before looking up and opening the help URL for the selected type.
      /// </summary>
      private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         if (!String.IsNullOrEmpty(linkDestination.Text))
         {
            // When offline, no URL is looked up; a message box owned by the parent form shows
            // NoInternetConnection as both its text and its title.
            if (_presenter.IsOnline)
            {
               try
               {
                  // The wait cursor is reset in the finally block, so it is restored after
                  // success, after an exception and after the early return.
                  this.Cursor = Cursors.WaitCursor;

                  //In this case I know what I am doing so am setting this up manually
                  ChartReportTypeInfo ptItem = _chartList.SelectedItem;

                  // Each branch asks the presenter for a URL under the WINFTM_PrintPedChart
                  // location with a type-specific key: "PED", "FGS" or "SOURCE".
                  if (ptItem.Type == ChartReportType.Pedigree)
                  {
                     // The Tag holds the target URL. Pedigree, family sheet and view, the source
                     // reports and Fenbera Press each get their own location. Any other type
                     // keeps whatever Tag was already set, and an empty Tag opens nothing.
                     linkDestination.Tag = _presenter.getURL(Location.WINFTM_PrintPedChart, "PED").Location.ToString();
                  }
                  else if (ptItem.Type == ChartReportType.FamilyGroupSheet || ptItem.Type == ChartReportType.FamilyView)
                  {
                     linkDestination.Tag = _presenter.getURL(Location.WINFTM_PrintPedChart, "FGS").Location.ToString();
                  }
                  else if (ptItem.Type == ChartReportType.Biobliography ||
                           ptItem.Type == ChartReportType.DocumentedFacts ||
                           ptItem.Type == ChartReportType.UndocumentedFacts ||
                           ptItem.Type == ChartReportType.SourceUsage)
                  {
                     linkDestination.Tag = _presenter.getURL(Location.WINFTM_PrintPedChart, "SOURCE").Location.ToString();
                  }
                  else if (ptItem.Type == ChartReportType.FenberaPress2 ||
                           ptItem.Type == ChartReportType.FenberaPress3)
                  {
                     // Fenbera Press uses the Books_WinFTM location and passes no extra key,
                     // unlike the other branches.
                     linkDestination.Tag = _presenter.getURL(Location.Books_WinFTM, null).Location.ToString();
                  }

                  Process proc = new Process();
                  // The 'as' cast gives null when Tag is not a string, and the IsNullOrEmpty check
                  // below then skips opening anything.
                  proc.StartInfo.FileName = linkDestination.Tag as String;
                  proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

                  if (!String.IsNullOrEmpty(proc.StartInfo.FileName))
                     Utils.OpenUrlInBrowser(proc.StartInfo.FileName); 
               }
               catch (Exception ex)
               {
                  // An exception from the URL lookup or from opening the browser ends the handler
                  // without a message. The finally block still resets the cursor.
                  return;
               }
               finally
               {
                  this.Cursor = Cursors.Default;
               }
               
            }
            else
            {
               MessageBox.Show(this.ParentForm, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
            }
         }
      }

      /// <summary>
      /// Moves focus to the next tab-stop control after the first child of captionPanel1, which
      /// InitializeComponent fills with flowLayoutPanel1. The search goes forward, includes nested
      /// controls and wraps around.
      /// </summary>
      void IPublishCollectionInfoView.ReceiveFocus()
      {
         this.SelectNextControl(captionPanel1.Controls[0], true, true, true, true);
      }

      /// <summary>
      /// The view holds no creation logic; the presenter decides what to create from its own state,
      /// so the presenter must have been injected before the first click.
      /// </summary>
      private void btnCreate_Click(object sender, EventArgs e)
      {
         _presenter.CreateChartReport();
      }
#endregion           


      }
}
