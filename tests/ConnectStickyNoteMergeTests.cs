using System.Linq;
using System.Windows.Forms;
using FTM.Research;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;
using Record = TaldaTor.Shared.Data.Record;
using Place = TaldaTor.Shared.Place;

namespace FTM.Tests
{
    /// <summary>
    /// The Sticky Notes tab's merge (022): the facts and note gathered from sticky notes, in the
    /// record the tab builds, go through the merge dialog the tab opens (its view model is WPF,
    /// which Mono can't load: the record is built here as the tab builds it).
    /// </summary>
    public class ConnectStickyNoteMergeTests : TreeFileTestBase
    {
        public ConnectStickyNoteMergeTests() : base("ConnectStickyNoteMerge") { }

        // Sticky notes, merge: the merge dialog's Merge puts the record's birth (with its
        // date and place) on the person selected in the tree and adds the record's note to the
        // person's note; the empty death fact the tab adds for the chosen fact types is left out.
        // Cancelled, nothing is merged.
        [Fact]
        public void MergeDialogPutsTheStickyNotesFactsAndNoteOnTheSelectedPerson()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.State["SelectedPerson"] = ann;

            // CreateBlankRecord and AddFactToRecord of the tab's view model.
            var focus = new Person(new PersonData());
            var record = new Record(focus.ID);
            record.People.Attach(focus);
            record.FocusPerson.Facts.Attach(new Fact(record.FocusPerson, new FactData(FactTypeData.GetDefault(FactTypeID.Birth), new Text(""),
                Date.CreateInstance(SDNDate.Encode(1901, 5, 2)), new Place { Name = "Boston, Suffolk, Massachusetts, USA".DecodePlaceName() })));
            record.FocusPerson.Facts.Attach(new Fact(null, new FactData(FactTypeData.GetDefault(FactTypeID.Death))));
            ((INoteContainer)record.FocusPerson).Notes.Create(new NoteData(NoteType.General, "Born at home", false));

            DialogResult Show(bool merge)
            {
                DialogResult result = DialogResult.None;
                ModalDialogs.OnUiThread(() =>
                {
                    var wizard = root.Items.AddNew<WebMergeWizard>();
                    wizard.SetStickyNoteMerge();
                    wizard.MergeRecord = record;
                    wizard.MergeFacts = true;
                    wizard.MergeNotes = true;
                    ModalDialogs.Modal(() => result = wizard.ShowDialog(),
                        form => ((Button)(merge ? form.AcceptButton : form.CancelButton)).PerformClick());
                    root.Items.Remove(wizard.Presenter);
                    wizard.Dispose();
                    root.Items.Remove(wizard);
                });
                return result;
            }

            Assert.Equal(DialogResult.Cancel, Show(false));
            Assert.DoesNotContain(((IFactContainer)dm.People.Get(ann.ID)).Facts.GetAll(), f => f.Type.ID == FactTypeID.Birth);

            Assert.Equal(DialogResult.OK, Show(true));
            var facts = ((IFactContainer)dm.People.Get(ann.ID)).Facts.GetAll();
            var birth = Assert.Single(facts, f => f.Type.ID == FactTypeID.Birth);
            Assert.Equal(1901, birth.Date.Year);
            Assert.Equal("Boston, Suffolk, Massachusetts, USA", birth.Place.Name.ToString());
            Assert.DoesNotContain(facts, f => f.Type.ID == FactTypeID.Death);
            Assert.Contains("Born at home", RtfUtils.RtfToText(((INoteContainer)dm.People.Get(ann.ID)).Notes.Find(NoteType.General).Text, true));
        }
    }
}
