/*
 * Shows the general note of the selected media as rich text, or a no-note placeholder when there
 * is none. The user can open the note editor from a toolbar button or by double-clicking the text.
 * DisplayNote stores the current media and displayed note on the presenter, which the editor and
 * the refresh handlers then read. The toolbar is disabled whenever the data service is read only.
 */
using System;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.Common;

namespace FTM.UI.MediaModule
{
    /// <summary>
    ///  This form represents the View and its corresponding Presenter in the
    ///  Model-View-Presenter pattern. The Presenter builds the View structure
    ///  and is the class that handles View logic.
    /// </summary>
    [SmartPart, System.ComponentModel.ToolboxItem(false)]
    public partial class MediaCollectionEditNotesView : UserControl, IMediaCollectionEditNotesView
    {
        private MediaCollectionEditNotesViewPresenter _presenter;

        /// <summary>
        ///  Initializes the view and its tool strip.
        /// </summary>
        public MediaCollectionEditNotesView()
        {
            InitializeComponent();

            var mycolors = new BottomViewProfessionalColorTable();
            ToolStripProfessionalRenderer r = new ToolStripProfessionalRenderer(mycolors);
            r.RoundedEdges = false;
            toolStrip1.Renderer = r;

            tsbGeneralNote.Image = GlobalResources.notes_personal_note;
            rtb.BackColor = Settings.Default.ControlLightColor;
            // Starts in the placeholder state. The presenter is not injected yet at this point, so
            // the read-only toolbar check waits for the Presenter setter.
            ClearNote();
        }

        /////////////////////// Preferences ///////////////////////

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            toolStrip1.Enabled = !_presenter.DataService.IsReadOnly;
        }

        /////////////////////// Note ///////////////////////

        public void ClearNote()
        {
            rtb.Text = string.Empty;
            rtb.Visible = false;
            // The text box and the placeholder overlap, so their z-order is swapped along with
            // visibility to keep the visible one on top.
            rtb.SendToBack();
            noNote.BringToFront();
            noNote.Visible = true;
        }

        public void DisplayNote(IMedia media)
        {
            // Clearing first means any path that finds no general note with text leaves the
            // placeholder showing.
            ClearNote();
            _presenter.Media = media;

            var notesContainer = media as INoteContainer;
            if (notesContainer != null)
            {
                var note = notesContainer.Notes.Find(NoteType.General);
                if (note != null && !string.IsNullOrEmpty(note.Text))
                {
                    noNote.SendToBack();
                    noNote.Visible = false;
                    rtb.Visible = true;
                    rtb.BringToFront();
                    _presenter.DisplayedNote = note;
                    try
                    {
                        // RichTextBox.Rtf throws when the text is not valid RTF; the note is then
                        // shown as plain text instead.
                        rtb.Rtf = note.Text;
                    }
                    catch (Exception)
                    {
                        rtb.Text = note.Text;
                    }
                }
                // The button stays enabled for any note container, even one without a note, so
                // that a note can be added.
                tsbGeneralNote.Enabled = true;
            }
            else // media was null or not a note container (for future compatibility)
            {
                tsbGeneralNote.Enabled = false;
            }
        }

        /////////////////////// Button click ///////////////////////

        private void tsbGeneralNote_Click(object sender, EventArgs e)
        {
            _presenter.AddEditMediaNote();
        }

        private void rtb_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click only edits when text is shown; on an empty view, the toolbar button
            // is the way to add a note.
            if (rtb.Visible && !string.IsNullOrEmpty(rtb.Text))
                _presenter.AddEditMediaNote();
        }

        /////////////////////// CAB ///////////////////////

        [CreateNew]
        public MediaCollectionEditNotesViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                // Runs when the injected presenter arrives, which is the first point where the
                // data service can be asked whether it is read only.
                toolStrip1.Enabled = !_presenter.DataService.IsReadOnly;
            }
        }
    }
}
