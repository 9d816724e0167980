/*
 * Custom painting for a notes toolbar, plus a presenter behind a notes editor view. The renderer
 * repaints text and drop-down backgrounds itself only for items named "tsbColor" and "tsbNotes",
 * and leaves every other item to the professional renderer. The presenter gets the data service by
 * injection or from its work item, passes program settings changes to its view on the UI thread,
 * and answers read-only and owner-exists questions for a NoteItem against that service.
 */
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    public class NotesToolStripRenderer : ToolStripProfessionalRenderer
    {
        public NotesToolStripRenderer(ProfessionalColorTable colors) : base(colors)
        { }

        /// <summary>
        /// An item gets custom text only when both its type and its Name match; a ToolStripButton
        /// named "tsbNotes" falls through to the base renderer. The "tsbNotes" branch draws its
        /// text bottom-aligned with an end ellipsis, and NoPrefix keeps an ampersand from becoming
        /// a mnemonic underline.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            ToolStripButton tsb = e.Item as ToolStripButton;
            ToolStripDropDownButton tsbNotes = e.Item as ToolStripDropDownButton;

            if (tsb != null && tsb.Name == "tsbColor")
            {
                //
                // Redraw the unhighlighted words.
                //
                using (Brush b = new SolidBrush(tsb.Enabled ? Color.Black : Color.DarkGray))
                {
                    using (StringFormat stringFormat = new StringFormat())
                    {
                        stringFormat.Alignment = StringAlignment.Center;
                        e.Graphics.DrawString(tsb.Text, tsb.Font, b, e.TextRectangle, stringFormat);
                    }
                }

                // A second pass paints a 4-pixel bar in the button's ForeColor over the bottom of
                // the text, so the color button shows the current color. For a text rectangle of
                // (10, 5, 30, 16) the bar is (9, 19, 32, 4): one pixel wider on each side,
                // starting two pixels above the rectangle's bottom edge.
                using (Brush b = new SolidBrush(tsb.Enabled ? tsb.ForeColor : Color.DarkGray))
                {
                    Rectangle r = new Rectangle
                    (
                        e.TextRectangle.X - 1,
                        e.TextRectangle.Y + e.TextRectangle.Height - 2,
                        e.TextRectangle.Width + 2,
                        4
                    );

                    e.Graphics.FillRectangle(b, r);
                }
            }
            else if (tsbNotes != null && tsbNotes.Name == "tsbNotes")
            {
                //
                // Redraw the unhighlighted words.
                //
                TextRenderer.DrawText
                (
                    e.Graphics,
                    tsbNotes.Text,
                    tsbNotes.Font,
                    e.TextRectangle,
                    tsbNotes.ForeColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.Bottom | TextFormatFlags.NoPrefix
                );
            }
            else
            {
                base.OnRenderItemText(e);
            }
        }

        /// <summary>
        /// The notes button gets a plain white fill in place of the base background. The fill spans
        /// its content width less 2 pixels and the item's full height, and because base is not
        /// called, the default hover and pressed shading is not drawn for it.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripDropDownButton tsbNotes = e.Item as ToolStripDropDownButton;

            if (tsbNotes != null && tsbNotes.Name == "tsbNotes")
            {
                using (Brush b = new SolidBrush(Color.White))
                {
                    Rectangle r = new Rectangle
                    (
                        tsbNotes.ContentRectangle.X,
                        e.Item.Bounds.Y,
                        tsbNotes.ContentRectangle.Width - 2,
                        e.Item.Bounds.Height
                    );

                    e.Graphics.FillRectangle(b, r);
                }
            }
            else
            {
                base.OnRenderDropDownButtonBackground(e);
            }
        }
    }

    public class NotesEditorPresenter : Presenter<INotesEditor>
    {
        private TaldaTor.Shared.Interfaces.IDataService _dbManager;

        /// <summary>
        /// Falls back to the work item's service registry only when the constructor was given null;
        /// the first non-null result is kept for later calls.
        /// </summary>
        internal TaldaTor.Shared.Interfaces.IDataService DBManager
        {
            get
            {
                if (_dbManager == null)
                {
                    _dbManager = WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>();
                }

                return _dbManager;
            }
        }

        /// <summary>
        /// The subscription runs the handler on the user interface thread, so the view can be
        /// updated directly even when the event is raised elsewhere.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        public NotesEditorPresenter([ServiceDependency]TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            _dbManager = dataManager;
        }

        /// <summary>
        /// Looks up the service anew on each call instead of using the cached field; a missing
        /// service counts as not read-only.
        /// </summary>
        internal bool IsReadOnly()
        {
            TaldaTor.Shared.Interfaces.IDataService dbManager = WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>();
            if (dbManager != null && dbManager.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the injected field directly, not DBManager, so it relies on the constructor having
        /// received a service. Each owner kind is looked up by ID in its own collection;
        /// PersonFact, UnionFact and any other owner reach the final branch, which checks the fact
        /// when one is set. An owner that matches no branch and has no fact yields false.
        /// </summary>
        internal bool OwnerExists(NoteItem _activeNoteItem)
        {
            bool bExists = false;

            if (_activeNoteItem.NoteOwner == NoteOwner.Person)
            {
                // A person that is already the concrete Person type counts as existing without a
                // lookup.
                if (_activeNoteItem.Person is TaldaTor.Shared.Data.Person)
                {
                    bExists = true;
                }
                else if (_dbManager.People.Get(_activeNoteItem.Person.ID) != null)
                {
                    bExists = true;
                }
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Union)
            {
                if (_dbManager.Relationships.Get(_activeNoteItem.Relationship.ID) != null)
                {
                    bExists = true;
                }
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Media)
            {
                if (_dbManager.Media.Get(_activeNoteItem.Media.ID) != null)
                {
                    bExists = true;
                }
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Source)
            {
                // Notes owned by a source are checked against the Citations collection.
                if (_dbManager.Citations.Get(_activeNoteItem.Source.ID) != null)
                {
                    bExists = true;
                }
            }
            else if (_activeNoteItem.NoteOwner == NoteOwner.Place)
            {
                if (_dbManager.Places.Get(_activeNoteItem.Place.ID) != null)
                {
                    bExists = true;
                }
            }
            else if (_activeNoteItem.Fact != null)
            {
                if (_dbManager.Facts.Get(_activeNoteItem.Fact.ID) != null)
                {
                    bExists = true;
                }
            }

            return bExists;
        }
    }
}
