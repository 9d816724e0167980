/*
 * Shows a modal list of sync conflicts and lets the user settle them on either side or in a manual
 * dialog, with the work done by a presenter. The view forwards `Conflicts` and the resolve actions
 * to that presenter and reads back its resolved projects. `AmtProject` and `FtmProject` merge a
 * resolved project into a caller's change set: matching entities are found by identifier and
 * replaced or patched, and person operations are cleared once nothing under the person is still
 * pending. The presenter must be assigned before `Load` runs or `Conflicts` is touched, because
 * the view keeps no conflict state of its own.
 */
using FTM.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Sync.Data;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    public partial class AutoResolveConflictsDialog : Form, IAutoResolveConflictsDialog
    {
        #region Constructor

        /// <summary>
        /// Backing field for `Presenter`; it is written only through that setter, so the back-link
        /// to this view is always set.
        /// </summary>
        private AutoResolveConflictsDialogPresenter _presenter;
        /// <summary>
        /// The image and help file are assigned after `InitializeComponent`, because `pictureBox1`
        /// and `helpProvider` do not exist until that call creates them.
        /// </summary>
        public AutoResolveConflictsDialog()
        {
            InitializeComponent();
            pictureBox1.Image = FTM.Shared.GlobalResources.sync_conflict;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        #endregion

        #region Properties

        /// <summary>
        /// `CreateNew` asks the ObjectBuilder container to build a fresh presenter and inject it
        /// here. The setter links the presenter back to this view, so assigning null throws on
        /// `_presenter.View`.
        /// </summary>
        [CreateNew]
        public AutoResolveConflictsDialogPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the presenter and throw if it has not been injected yet.
        /// </summary>
        public ConflictCollection Conflicts
        {
            get { return Presenter.Conflicts; }
            set { Presenter.Conflicts = value; }
        }

        /// <summary>
        /// Merges the presenter's resolved `AmtProject` into `amtChanges` and returns that same,
        /// now modified, instance.
        /// </summary>
        public Project AmtProject(Project amtChanges)
        {
            return GetResolvedProject(amtChanges, Presenter.AmtProject);
        }

        public Project FtmProject(Project ftmChanges)
        {
            return GetResolvedProject(ftmChanges, Presenter.FtmProject);
        }

        /// <summary>
        /// Resolved entities replace originals of the same identifier; resolved entities with no
        /// original match are ignored, and unmatched originals stay. Because each replacement is a
        /// `Remove` then an `Add`, replaced items move to the end of their list. People are patched
        /// in place instead of being swapped.
        /// </summary>
        private static Project GetResolvedProject(Project originalProject, Project resolvedProject)
        {
            // People
            foreach (Person p in resolvedProject.People)
            {
                string resPersId = p.Id;
                Person originalPerson = 
                   originalProject.People.Find(prs => prs.Id == resPersId);

                if (originalPerson != null)
                {
                    // The person is taken out and put back at the end of the loop, so while it is
                    // being patched, `Find` calls on `originalProject.People` cannot return it.
                    originalProject.People.Remove(originalPerson);

                    originalPerson.Note = p.Note;
                    originalPerson.ResearchNote = p.ResearchNote;
                    originalPerson.FamilySearch = p.FamilySearch;
                    originalPerson.ImageId = p.ImageId;
                    // Only facts already present on the original person are swapped; a resolved
                    // fact with an unknown `Id` is not added. Citations below follow the same
                    // rule.
                    foreach (Fact fact in p.Facts)
                    {
                        string factID = fact.Id;
                        Fact origFact = originalPerson.Facts.Find(f => f.Id == factID);

                        if (origFact != null)
                        {
                            originalPerson.Facts.Remove(origFact);
                            originalPerson.Facts.Add(fact);
                        }
                    }
                    foreach (Citation citation in p.Citations)
                    {
                        string citationID = citation.Id;
                        Citation origCitation =
                            originalPerson.Citations.Find(c => c.Id == citationID);
                        if (origCitation != null)
                        {
                            originalPerson.Citations.Remove(origCitation);
                            originalPerson.Citations.Add(citation);
                        }
                    }

                    foreach (Relationship relationship in p.Relationships)
                    {
                        // Relationships are matched on `ClientId`, not `Id`.
                        string relID = relationship.ClientId;
                        Relationship existingRelationship =
                            originalPerson.Relationships.Find(r => r.ClientId == relID);
                        if (existingRelationship != null)
                        {
                            originalPerson.Relationships.Remove(existingRelationship);
                            originalPerson.Relationships.Add(relationship);
                        }

                        // This updates the mirror entry on the target person, found by the same
                        // `ClientId`, but only when that entry has role `Self`. A missing target
                        // gives null through `?.`, so nothing is copied. So does a target equal to
                        // this person, because that person is out of the list at this point.
                        var relRelationship =
                           originalProject.People.Find(prs => prs.Id == relationship.Target)?.Relationships
                              .Find(r => r.ClientId == relID);

                        if (relRelationship != null && relRelationship.Role == Role.Self)
                        {
                            relRelationship.ConflictResolution = relationship.ConflictResolution;
                            relRelationship.Nature = relationship.Nature;
                            relRelationship.Operation = relationship.Operation;
                            relRelationship.Preferred = relationship.Preferred;
                        }
                    }

                    originalProject.CropRects.Find(c => c.ClientId == originalPerson.ClientId ||
                                                        c.Id == originalPerson.Id);
                    CropRect resolvedCrop =
                       resolvedProject.CropRects.FirstOrDefault(c => c.ClientId == originalPerson.ClientId ||
                                                                     c.Id == originalPerson.Id);

                    // The person is reset to None only when no fact, citation, relationship,
                    // artifact reference, note or resolved crop still carries an operation.
                    bool isRemove = true;
                    if (originalPerson.Facts.Any(fact => fact != null &&
                                                         fact.Operation != OperationType.None))
                    {
                        isRemove = false;
                    }
                    if (originalPerson.Citations.Any(citation => citation != null &&
                                                         citation.Operation != OperationType.None))
                    {
                        isRemove = false;
                    }
                    if (originalPerson.Relationships.Any(relationship => relationship != null &&
                                                          relationship.Operation != OperationType.None))
                    {
                        isRemove = false;
                    }
                    if (originalPerson.Artifacts != null)
                    {
                        foreach (ArtifactReference artifact in originalPerson.Artifacts)
                        {
                            // A null reference also counts as pending. For example, references
                            // `[None, null]` fail `All` and keep the person's operation.
                            if (!artifact.AllReferences.All(reference => reference != null &&
                                                         reference.Operation == OperationType.None))
                            {
                                isRemove = false;
                                break;
                            }
                        }
                    }

                    // `&&` binds tighter than `||`, so a pending note and a pending crop each
                    // block the reset on their own. The crop checked here comes from the resolved
                    // project.
                    if (originalPerson.Note != null &&
                        originalPerson.Note.Operation != OperationType.None ||
                        resolvedCrop != null &&
                        resolvedCrop.Operation != OperationType.None)
                    {
                        isRemove = false;
                    }

                    if (isRemove)
                    {
                        // When something is still pending, the person's existing `Operation` is
                        // left unchanged.
                        originalPerson.Operation = OperationType.None;
                    }

                    originalProject.People.Add(originalPerson);
                }
            }

            // Repositories
            foreach (Repository r in resolvedProject.Repositories)
            {
                string repID = r.Id;
                Repository originalRepository = originalProject.Repositories.Find(rep => rep.Id == repID);
                if (originalRepository != null)
                {
                    originalProject.Repositories.Remove(originalRepository);
                    originalProject.Repositories.Add(r);
                }
            }

            // Sources
            foreach (Source s in resolvedProject.Sources)
            {
                string sourceID = s.Id;
                Source originalSource = originalProject.Sources.Find(src => src.Id == sourceID);
                if (originalSource != null)
                {
                    originalProject.Sources.Remove(originalSource);
                    originalProject.Sources.Add(s);
                }
            }

            // Artifacts
            foreach (Artifact a in resolvedProject.Artifacts)
            {
                string artifactID = a.Id;
                Artifact originalArtifact = null;
                // Artifacts without an `Id` are matched on `AmtId` instead. For example, `Id` ""
                // with `AmtId` "a7" replaces the original whose `AmtId` is "a7".
                if (string.IsNullOrEmpty(artifactID))
                {
                    artifactID = a.AmtId;

                    originalArtifact = originalProject.Artifacts.Find(r => r.AmtId == artifactID);
                }
                else
                {
                    originalArtifact = originalProject.Artifacts.Find(r => r.Id == artifactID);
                }
                if (originalArtifact != null)
                {
                    originalProject.Artifacts.Remove(originalArtifact);
                    originalProject.Artifacts.Add(a);
                }
            }

            // Crop Rects
            foreach (CropRect c in resolvedProject.CropRects)
            {
                // Crop rects are matched on `Id` only, unlike the person crop lookup above, which
                // also accepts `ClientId`.
                string cropID = c.Id;
                CropRect originalCrop = originalProject.CropRects.Find(r => r.Id == cropID);
                if (originalCrop != null)
                {
                    originalProject.CropRects.Remove(originalCrop);
                    originalProject.CropRects.Add(c);
                }
            }

            // The caller's project object is returned; no copy is made.
            return originalProject;
        }

        private void AutoResolveConflictsDialog_Load(object sender, EventArgs e)
        {
            // Items come from the presenter, so `Presenter` must be set before the form loads.
            listViewConflicts.Items.AddRange(Presenter.GetConflictsForDisplay().ToArray());

            // Appends the item count to the first header; for example, "Item" with 3 rows becomes
            // "Item (3)".
            listViewConflicts.Columns[0].Text = listViewConflicts.Columns[0].Text + " (" + listViewConflicts.Items.Count.ToString() + ")";

            // The columns take 24%, 50% and 20% of the list width. For a 500 px list that is 120,
            // 250 and 100 px, and the last 6% keeps the columns inside the list.
            listViewConflicts.Columns[0].Width = (int)(listViewConflicts.Width * 0.24);
            listViewConflicts.Columns[1].Width = (int)(listViewConflicts.Width * 0.50);
            listViewConflicts.Columns[2].Width = (int)(listViewConflicts.Width * 0.20);
        }

        #endregion

        /// <summary>
        /// The two one-sided choices resolve through the presenter and close with OK. The manual
        /// choice hides this dialog while the manual dialog runs.
        /// </summary>
        private void buttonContinue_Click(object sender, EventArgs e)
        {
            if (radioButtonFTM.Checked)
            {
                Presenter.ResolveFtm();
                DialogResult = DialogResult.OK;
            }
            else if (radioButtonFenbera.Checked)
            {
                Presenter.ResolveFenbera();
                DialogResult = DialogResult.OK;
            }
            else if (radioButtonManual.Checked)
            {
                Visible = false;
                // `IsSyncConflict` is handed to the manual dialog, so it must be set before the
                // user presses Continue.
                DialogResult dr = Presenter.LaunchManualResoveDialog(IsSyncConflict);
                if (dr == DialogResult.OK)
                {
                    DialogResult = dr;
                }
                else
                {
                    // If the manual dialog is not confirmed, this dialog reappears and stays open
                    // so the user can choose again.
                    Visible = true;
                    return;
                }    
            }
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help file set in the constructor, using the navigator and keyword
            // registered for the form itself.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace,
                          helpProvider.GetHelpNavigator(this),
                          helpProvider.GetHelpKeyword(this));
        }

		public Project OriginalAmtProject { get; set; }

        public bool IsSyncConflict { get; set; }
    }
}
