/*
 * Supplies helper types for the note editor. ZoomItem pairs a zoom factor with the text a list
 * shows for it. NoteItem ties an INote to the record that owns it (person, relationship, fact,
 * media, citation or place) and builds the label shown for that note. The constructor chosen sets
 * NoteOwner, which decides which owner property is filled and which label ToString returns, while
 * the other owner properties stay null. NotesToolStripRenderer paints two named toolstrip items
 * itself, a color button with a swatch bar under its text and a notes drop-down with a white
 * background, and leaves every other item to the professional renderer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using Itenso.Rtf;
using Itenso.Rtf.Support;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Parser;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.GUI;

using FTM.Shared;

using TXTextControl;

namespace FTM.UI.Common
{
    /// <summary>
    /// Display wrapper for a zoom choice; list controls that show items through ToString show the
    /// caption, while code reads ZoomFactor.
    /// </summary>
    internal class ZoomItem
    {
        #region Member Variables
        /// <summary>
        /// Multiplier returned by ZoomFactor, stored as given with no range check.
        /// </summary>
        float _factor;
        string _display;
        #endregion
        public float ZoomFactor
        {
            get { return _factor; }
        }
        public ZoomItem(float factor, string display)
        {
            _factor = factor;
            _display = display;
        }
        /// <summary>
        /// Returns the caption given to the constructor rather than the factor, so a ComboBox or
        /// similar list shows readable text.
        /// </summary>
        public override string ToString()
        {
            return _display;
        }
    }
    /// <summary>
    /// Describes one note together with its owner; only the owner fields that match NoteOwner are
    /// set, and NoteType is General for every relationship and fact constructor.
    /// </summary>
    internal class NoteItem
    {
        #region Member Variables
        IRelationship _relationship;
        IPerson _person;
        IFact _fact;

        IMedia _media;
        IPlace _place;
        ICitation _source;

        INote _note;
        NoteType _noteType;
        NoteOwner _owner;
        /// <summary>
        /// No constructor sets this, so it starts false; the class itself never changes it, and
        /// callers set and read it through IsDirty.
        /// </summary>
        bool _isDirty; // IsDirty
        #endregion Member Variables

        #region Properties

        /// <summary>
        /// The setter lets the wrapped note be replaced while the owner stays the same.
        /// </summary>
        public INote Note { get { return _note; } set { _note = value; } }

        public IMedia Media { get { return _media; } }
        public ICitation Source { get { return _source; } }
        public IPlace Place { get { return _place; } }

        public IPerson Person { get { return _person; } }
        public IFact Fact { get { return _fact; } }
        public IRelationship Relationship { get { return _relationship; } }

        public NoteType NoteType { get { return _noteType; } }
        public NoteOwner NoteOwner { get { return _owner; } }
        public bool IsDirty { get { return _isDirty; } set { _isDirty = value; } }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// The media, citation, place and person constructors keep the caller's NoteType, so these
        /// owners can carry research notes as well as general ones.
        /// </summary>
        public NoteItem(IMedia media, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Media;
            _media = media;
            _note = note;
            _noteType = noteType;
        }
        public NoteItem(ICitation source, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Source;
            _source = source;
            _note = note;
            _noteType = noteType;
        }
        public NoteItem(IPlace place, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Place;
            _place = place;
            _note = note;
            _noteType = noteType;
        }
        public NoteItem(IPerson person, INote note, NoteType noteType)
        {
            _owner = NoteOwner.Person;
            _person = person;
            _note = note;
            _noteType = noteType;
        }
        /// <summary>
        /// This constructor always makes a General note, so it cannot build a research note for a
        /// relationship.
        /// </summary>
        public NoteItem(IRelationship rel, INote note)
        {
            _owner = NoteOwner.Union;
            _relationship = rel;
            _note = note;
            _noteType = NoteType.General;

        }
        /// <summary>
        /// Unlike the other fact constructors, the caller picks the owner value here, and no person
        /// or relationship is recorded, so only Fact is filled.
        /// </summary>
        public NoteItem(IFact fact, INote note, NoteOwner owner)
        {
            _owner = owner;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }
        /// <summary>
        /// Person-fact and union-fact notes keep both the parent and the fact, and ToString labels
        /// them from the fact.
        /// </summary>
        public NoteItem(IPerson person, IFact fact, INote note)
        {
            _owner = NoteOwner.PersonFact;
            _person = person;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }
        public NoteItem(IRelationship rel, IFact fact, INote note)
        {
            _owner = NoteOwner.UnionFact;
            _relationship = rel;
            _fact = fact;
            _note = note;
            _noteType = NoteType.General;
        }
        #endregion Constructors

        /// <summary>
        /// Picks the label by owner, then by note type. Entries tied to a relationship (Union and
        /// UnionFact) get a five-space prefix, so they appear indented relative to person entries.
        /// Media and Source share one label, and any owner not matched here returns Unknown.
        /// </summary>
        public override string ToString()
        {
            string space = "     ";
            if (_owner == NoteOwner.PersonFact)
            {
                // The format receives the fact's type name and the fact's own text, so Fact must
                // be set, which both fact-owner constructors do.
                return string.Format(GlobalStrings.NotePersonFactLabelFormat,
                    _fact.Type.ToString(), _fact.ToString());

            }
            else if (_owner == NoteOwner.UnionFact)
            {
                // Same label as a person fact, built after the five-space indent.
                StringBuilder sb = new StringBuilder(space);
                sb.AppendFormat(GlobalStrings.NotePersonFactLabelFormat,
                    _fact.Type.ToString(), _fact.ToString());
                return sb.ToString();
            }
            if (_owner == NoteOwner.Person)
            {
                if (_noteType == NoteType.Research)
                {
                    return GlobalStrings.NoteResearchNoteLabel;
                }
                else
                {
                    return GlobalStrings.NotePersonGeneralNoteLabel;
                }
            }
            else if (_owner == NoteOwner.Union)
            {
                if (_noteType == NoteType.Research)
                {
                    return string.Format("{0}{1}", space,
                        GlobalStrings.NoteResearchNoteLabel);
                }
                else
                {
                    return string.Format("{0}{1}", space,
                        GlobalStrings.NotePersonGeneralNoteLabel);
                }
            }
            else if (_owner == NoteOwner.Media)
            {
                return GlobalStrings.NoteArtifactGeneralNoteLabel;
            }
            else if (_owner == NoteOwner.Source)
            {
                return GlobalStrings.NoteArtifactGeneralNoteLabel;
            }
            else if (_owner == NoteOwner.Place)
            {
                return GlobalStrings.NotePlaceGeneralNoteLabel;
            }
            return GlobalStrings.Unknown;
        }
    }
    /// <summary>
    /// This custom render class is used to render the Notes tool 
    /// strip of the Note Editor Card. 
    /// </summary>
    public class NotesToolStripRenderer : ToolStripProfessionalRenderer
    {
        public NotesToolStripRenderer(ProfessionalColorTable colors) :
            base(colors)
        {
        }
        /// <summary>
        /// The two special items are found by Name, so renaming them in the designer makes them
        /// fall back to default rendering.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            ToolStripButton button = e.Item as ToolStripButton;
            ToolStripDropDownButton dropDownButton = e.Item as ToolStripDropDownButton;
            // Text is drawn centered, black when enabled and dark gray when disabled; the button's
            // ForeColor is used for the bar below it, not for the text.
            if (button != null && button.Name == "tsbColor")
            {
                Brush brush = new SolidBrush(button.Enabled ? Color.Black : Color.DarkGray);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                e.Graphics.DrawString(button.Text, button.Font, brush, e.TextRectangle, format);
                format.Dispose();
                brush.Dispose();

                brush = new SolidBrush(button.Enabled ? button.ForeColor : Color.DarkGray);
                // The bar is one pixel wider on each side and 4 pixels high, starting 2 pixels
                // above the text rectangle's bottom; a text rectangle at (10, 5) sized 20 by 12
                // gives a bar at (9, 15) sized 22 by 4.
                Rectangle rect = new Rectangle(e.TextRectangle.X - 1,
                    e.TextRectangle.Y + e.TextRectangle.Height - 2,
                    e.TextRectangle.Width + 2, 4);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }
            else if (dropDownButton != null && dropDownButton.Name == "tsbNotes")
            {
                // NoPrefix shows '&' literally instead of as a mnemonic, and EndEllipsis trims
                // long note labels to fit the button.
                TextRenderer.DrawText(e.Graphics, dropDownButton.Text, dropDownButton.Font,
                    e.TextRectangle, dropDownButton.ForeColor, TextFormatFlags.Bottom |
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            else
                base.OnRenderItemText(e);
        }
        /// <summary>
        /// Paints a white field behind the notes drop-down's content; the width stops 2 pixels
        /// short of the content rectangle and the height spans the whole item.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripDropDownButton dropDownButton = e.Item as ToolStripDropDownButton;
            if (dropDownButton != null && dropDownButton.Name == "tsbNotes")
            {
                Brush brush = new SolidBrush(Color.White);
                Rectangle rect = new Rectangle(dropDownButton.ContentRectangle.X, e.Item.Bounds.Y,
                    dropDownButton.ContentRectangle.Width - 2, e.Item.Bounds.Height);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }
            else
            {
                base.OnRenderDropDownButtonBackground(e);
            }
        }
    }
}
