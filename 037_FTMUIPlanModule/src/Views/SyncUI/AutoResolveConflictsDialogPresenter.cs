using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Sync.Data;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    /// <summary>
    /// Presenter of AutoResolveConflictsDialog: lists what was changed both in the tree file (Ftm)
    /// and online (Amt) since the last sync, and settles every conflict for one side, or each one
    /// as the user picks in the manual dialog. A conflict holds the change sets' own records, so
    /// settling it clears the operation of the losing record there: the tree file's change is not
    /// uploaded, or the online change is not written to the tree file.
    /// </summary>
    public class AutoResolveConflictsDialogPresenter
    {
        private ConflictCollection _conflicts;
        private List<ConflictItem> _items = new List<ConflictItem>();

        public IAutoResolveConflictsDialog View { get; set; }

        public ConflictCollection Conflicts
        {
            get { return _conflicts; }
            set
            {
                _conflicts = value;
                _items = BuildItems(value);
            }
        }

        /// <summary>
        /// The online people in conflict with their settled records, and the online sides of the
        /// source, repository and media conflicts (the dialog merges them into the online changes).
        /// </summary>
        public Project AmtProject
        {
            get { return BuildProject(false); }
        }

        /// <summary>
        /// The tree file's sides of the source, repository and media conflicts. The tree file's
        /// people are not in the conflicts: their records are settled in place.
        /// </summary>
        public Project FtmProject
        {
            get { return BuildProject(true); }
        }

        /// <summary>
        /// One row per conflict: the item, what conflicts, and the online change.
        /// </summary>
        public IEnumerable<ListViewItem> GetConflictsForDisplay()
        {
            return _items.Select(item => new ListViewItem(new[] { item.Item, item.Description, item.Change }) { Tag = item });
        }

        /// <summary>
        /// The tree file's version wins every conflict.
        /// </summary>
        public void ResolveFtm()
        {
            foreach (ConflictItem item in _items)
            {
                item.Settle(true);
            }
        }

        /// <summary>
        /// The online version wins every conflict.
        /// </summary>
        public void ResolveFenbera()
        {
            foreach (ConflictItem item in _items)
            {
                item.Settle(false);
            }
        }

        /// <summary>
        /// Shows the conflicts one by one (a checked row takes the online version) and settles each
        /// as chosen when the user accepts.
        /// </summary>
        public DialogResult LaunchManualResoveDialog(bool isSyncConflict)
        {
            using (var dialog = new SyncConflictResolutionDialog(GetConflictsForDisplay(), isSyncConflict))
            {
                dialog.AmtProject = View?.OriginalAmtProject;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    foreach (ListViewItem row in dialog.Rows)
                    {
                        ((ConflictItem)row.Tag).Settle(!row.Checked);
                    }
                }

                return result;
            }
        }

        private Project BuildProject(bool ftm)
        {
            var project = new Project();
            if (_conflicts == null)
            {
                return project;
            }

            if (!ftm)
            {
                foreach (PersonConflict personConflict in _conflicts.People)
                {
                    Person person = personConflict.Person;
                    project.People.Add(new Person
                    {
                        Id = person.Id,
                        AmtId = person.AmtId,
                        ClientId = person.ClientId,
                        Operation = person.Operation,
                        Note = person.Note,
                        ResearchNote = person.ResearchNote,
                        FamilySearch = person.FamilySearch,
                        ImageId = person.ImageId,
                        Facts = new List<Fact>(person.Facts),
                        Citations = new List<Citation>(person.Citations),
                        Relationships = new List<Relationship>(person.Relationships)
                    });
                }
            }

            project.Repositories.AddRange(_conflicts.Repositories.Select(c => ftm ? c.Ftm : c.Amt));
            project.Sources.AddRange(_conflicts.Sources.Select(c => ftm ? c.Ftm : c.Amt));
            project.Artifacts.AddRange(_conflicts.Artifacts.Select(c => ftm ? c.Ftm : c.Amt));
            project.CropRects.AddRange(_conflicts.People
                .Select(p => ftm ? p.ImageConflict?.Ftm.ImageCropRect : p.ImageConflict?.Amt.ImageCropRect)
                .Where(c => c != null));
            return project;
        }

        private static List<ConflictItem> BuildItems(ConflictCollection conflicts)
        {
            var items = new List<ConflictItem>();
            if (conflicts == null)
            {
                return items;
            }

            foreach (PersonConflict personConflict in conflicts.People)
            {
                Person person = personConflict.Person;
                string name = GetPersonName(person);

                foreach (FactConflict fact in personConflict.Facts)
                {
                    items.Add(new ConflictItem(name, string.IsNullOrEmpty(fact.Amt.Type) ? fact.Amt.Token.ToString() : fact.Amt.Type,
                        GetFactText(fact.Amt), useFtm => Settle(fact, useFtm)));
                }

                foreach (RelationshipConflict relationship in personConflict.Relationships)
                {
                    items.Add(new ConflictItem(name, GlobalStrings.Relationship, relationship.Amt.Role + " " + relationship.Amt.Nature,
                        useFtm =>
                        {
                            Settle(relationship, useFtm);
                            relationship.Ftm.ConflictResolution = relationship.Amt.ConflictResolution =
                                useFtm ? ConflictResolutionType.UseFTM : ConflictResolutionType.None;
                        }));
                }

                foreach (WeblinkConflict weblink in personConflict.Weblinks)
                {
                    items.Add(new ConflictItem(name, GlobalStrings.WebLink, string.Empty, useFtm => Settle(weblink, useFtm)));
                }

                foreach (CitationConflict citation in personConflict.Citations)
                {
                    items.Add(new ConflictItem(name, GlobalStrings.Citations, citation.Amt.Page ?? citation.Amt.Text,
                        useFtm => Settle(citation, useFtm)));
                }

                if (personConflict.FamilySearch != null)
                {
                    FamilySearchConflict familySearch = personConflict.FamilySearch;
                    items.Add(new ConflictItem(name, GlobalStrings.FamilySearch, familySearch.Amt.FamilySearchId,
                        useFtm => Settle(familySearch, useFtm)));
                }

                if (personConflict.ImageConflict != null)
                {
                    PersonImageConflict image = personConflict.ImageConflict;
                    items.Add(new ConflictItem(name, GlobalStrings.Photo, image.Amt.ImageId, useFtm =>
                    {
                        if (useFtm)
                        {
                            person.ImageId = image.Ftm.ImageId;
                            ClearOperation(image.Amt.ImageCropRect);
                        }
                        else
                        {
                            image.Ftm.ConflictResolution = image.Amt.ConflictResolution = ConflictResolutionType.None;
                            ClearOperation(image.Ftm.ImageCropRect);
                        }
                    }));
                }

                foreach (Note note in new[] { person.Note, person.ResearchNote })
                {
                    if (note != null && note.ConflictResolution > ConflictResolutionType.None)
                    {
                        items.Add(new ConflictItem(name, GlobalStrings.Notes, note.Value, useFtm =>
                        {
                            // The online note took the local note's id: kept for the tree file, it is
                            // not written over the local note.
                            note.ConflictResolution = useFtm ? ConflictResolutionType.UseFTM : ConflictResolutionType.None;
                            if (useFtm)
                            {
                                ClearOperation(note);
                            }
                        }));
                    }
                }
            }

            foreach (RepositoryConflict repository in conflicts.Repositories)
            {
                items.Add(new ConflictItem(repository.Amt.Name, repository.Amt.Address, repository.Amt.Email,
                    useFtm => Settle(repository, useFtm)));
            }

            foreach (SourceConflict source in conflicts.Sources)
            {
                items.Add(new ConflictItem(source.Amt.Title, source.Amt.Author, source.Amt.Publisher,
                    useFtm => Settle(source, useFtm)));
            }

            foreach (ArtifactConflict artifact in conflicts.Artifacts)
            {
                items.Add(new ConflictItem(artifact.Amt.Name, GlobalStrings.Media, artifact.Amt.Description,
                    useFtm => Settle(artifact, useFtm)));
            }

            return items;
        }

        private static void Settle<T>(Conflict<T> conflict, bool useFtm) where T : Identity
        {
            ClearOperation(useFtm ? conflict.Amt : conflict.Ftm);
        }

        private static void ClearOperation(Identity record)
        {
            if (record != null)
            {
                record.Operation = OperationType.None;
            }
        }

        private static string GetPersonName(Person person)
        {
            Fact name = person.Facts.FirstOrDefault(f => f.Token == FactTokenName.Name);
            return name != null ? (name.Given + " " + name.Family).Trim() : person.AmtName ?? string.Empty;
        }

        private static string GetFactText(Fact fact)
        {
            if (fact.Token == FactTokenName.Name)
            {
                return (fact.Given + " " + fact.Family).Trim();
            }

            return string.Join(", ", new[] { fact.Date?.ToString(), fact.Place?.ToString(), fact.Value }.Where(s => !string.IsNullOrEmpty(s)));
        }

        private class ConflictItem
        {
            public ConflictItem(string item, string description, string change, Action<bool> settle)
            {
                Item = item ?? string.Empty;
                Description = description ?? string.Empty;
                Change = change ?? string.Empty;
                Settle = settle;
            }

            public string Item { get; }

            public string Description { get; }

            public string Change { get; }

            /// <summary>
            /// Settles the conflict: true keeps the tree file's version, false the online one.
            /// </summary>
            public Action<bool> Settle { get; }
        }
    }
}
