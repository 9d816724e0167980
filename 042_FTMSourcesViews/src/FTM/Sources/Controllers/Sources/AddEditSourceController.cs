using System;
using System.Data;
using System.Windows.Forms;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Sources;
using FTM.Shared;
using FTM.Sources.Views.SourceEditor;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Controllers.Sources
{
    /// <summary>
    /// Runs the add/edit source dialog: adding makes a new citation (and a new source when the
    /// template is used); editing changes the given citation. The result is left in Citation.
    /// </summary>
    public class AddEditSourceController : WorkItemController
    {
        [EventPublication("SourceCitationEdited", PublicationScope.Global)]
        public event EventHandler<EventArgs<ICitation>> SourceChanged;

        [EventPublication("MasterSourceAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<IMasterSource>> MasterSourceAdded;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// The citation to edit, or null to add one; after Run, the added or edited citation, or
        /// null when the dialog was cancelled.
        /// </summary>
        public ICitation Citation { get; set; }

        public string ObjectName { get; set; }

        public string FactName { get; set; }

        public override void Run()
        {
            ICitation citation = Citation;
            Citation = null;
            using (AddEditSourceDialog dialog = new AddEditSourceDialog(DataService, ObjectName, FactName))
            {
                if (citation != null)
                {
                    dialog.MasterSource = citation.Master;
                    dialog.CitationDetail = citation.Location;
                    dialog.CitationText = citation.CitationText;
                }
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                IMasterSource master = dialog.MasterSource;
                if (master == null)
                {
                    using (SourceCommandCreator.Create<CommandCreateSource>())
                    {
                        // Reading the title writes what the text boxes hold into the record.
                        string title = dialog.SourceEditor.Title;
                        DataRow fields = dialog.SourceEditor.View.Record;
                        if (dialog.SourceEditor.Template == SourceType.LegacySource)
                        {
                            // A free-form source's fields are the source's own.
                            master = DataService.MasterSources.Create(new MasterSourceData { Title = fields["Title"] as string, Author = fields["Author"] as string,
                                PublisherName = fields["PublisherName"] as string, PublisherLocation = fields["PublisherLocation"] as string, PublishDate = fields["PublishDate"] as string });
                        }
                        else
                        {
                            // A templated source keeps its template and the template's fields, in the view's order.
                            master = DataService.MasterSources.Create(new MasterSourceData { Title = title });
                            ((ITemplatized)master).TemplateId = (int)dialog.SourceEditor.Template;
                            ((ITemplatized)master).Data = fields.ItemArray;
                        }
                    }
                    MasterSourceAdded?.Invoke(this, new EventArgs<IMasterSource>(master));
                }

                if (citation == null)
                {
                    using (SourceCommandCreator.Create<CommandCreateCitation>())
                    {
                        citation = DataService.Citations.Create(new CitationData { MasterSourceID = master.ID, Location = dialog.CitationDetail, CitationText = dialog.CitationText });
                    }
                }
                else
                {
                    using (SourceCommandCreator.Create<CommandEditCitation>((int?)(int)citation.ID, citation.ToString()))
                    {
                        citation.Master = master;
                        citation.Location = dialog.CitationDetail;
                        citation.CitationText = dialog.CitationText;
                    }
                    SourceChanged?.Invoke(this, new EventArgs<ICitation>(citation));
                }
                Citation = citation;
            }
        }
    }
}
