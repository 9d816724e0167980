using System.Linq;
using FTM.Data;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Research
{
    /// <summary>
    /// Merges a research record (facts and notes gathered from sticky notes) into the person
    /// selected in the tree: the person's facts go on the person, the family facts on the
    /// person's first relationship, the general note is added to the person's.
    /// </summary>
    public class WebMergeWizardPresenter
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        private DataManager DataManager => WorkItem.Services.Get<IDataService>() as DataManager;

        /// <summary>
        /// The person selected in the tree, else the tree's current person.
        /// </summary>
        public IPerson GetTargetPerson()
        {
            DataManager dm = DataManager;
            if (dm == null)
                return null;
            IPerson person = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
            return person != null ? dm.People.Get(person.ID) : dm.People.Get(dm.CurrentPerson);
        }

        /// <summary>
        /// Facts with neither date, place nor text are left out.
        /// </summary>
        public void Merge(Record record, IPerson target, bool mergeFacts, bool mergeNotes)
        {
            if (record?.FocusPerson == null || target == null)
                return;

            if (mergeFacts)
            {
                foreach (IFact fact in record.FocusPerson.Facts.GetAll())
                    CopyFact(target, fact);

                IRelationship relationship = target.GetRelationships(false).FirstOrDefault();
                if (relationship != null)
                {
                    foreach (Clan clan in record.Clans.Where(c => c.Members.Any(m => m.Role == "E")))
                        foreach (IFact fact in clan.Facts.GetAll())
                            CopyFact(relationship, fact);
                }
            }

            if (mergeNotes)
            {
                string text = (record.FocusPerson as INoteContainer)?.Notes.Find(NoteType.General)?.Text;
                NoteManager notes = (target as INoteContainer)?.Notes;
                if (!string.IsNullOrEmpty(text) && notes != null)
                {
                    INote note = notes.Find(NoteType.General);
                    if (note != null && !string.IsNullOrEmpty(note.Text))
                        note.Text = FTM.Shared.Utils.RtfAppend(note.Text, text, true);
                    else if (note != null)
                        note.Text = text;
                    else
                        notes.Create(new NoteData(NoteType.General, text, false));
                }
            }
        }

        private void CopyFact(IFactContainer target, IFact fact)
        {
            if (fact.Date == null && fact.Place == null && string.IsNullOrEmpty(fact.Text))
                return;
            IFactType factType = DataManager.FactTypes.Get(fact.Type.ID);
            if (factType == null)
                return;
            var data = new FactData(new FactTypeData(factType), new Text(fact.Text ?? string.Empty), fact.Date, null);
            if (fact.Place?.Name != null)
                data.Place = DataManager.Places.Find(fact.Place.Name) ?? DataManager.Places.Create(fact.Place.Name);
            target.Facts.Create(data);
        }
    }
}
