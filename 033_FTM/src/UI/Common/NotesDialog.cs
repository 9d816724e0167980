/*
 * Hosts a NotesEditor inside a modal, resizable window and passes the editor's note create, update
 * and delete events to NotesDialogPresenter, which republishes them. The builder injects the
 * presenter through the Presenter setter. DisplayNote must run after that, because it stores the
 * owner type in the presenter before it builds the editor. GetSmartPartInfo gives the workspace
 * its window settings and takes the size from the saved NotesDialogSize setting, and SizeChanged
 * writes the host window's size back to that setting. F1 and the Help button open help using
 * values from the control's resources.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using System.Drawing;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Expose an ISmartPart-compatible interface for neater page loading 
    /// in the workspaces.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false), SmartPart]
    public class NotesDialog : UserControl, INotesDialog, ISmartPartInfoProvider
    {

        #region Private / Protected Members

        private FTM.Shared.Controls.HiddenMenuManager _hiddenMenu;
        private NotesEditor _editor;
        /// <summary>
        /// Used as the window title until DisplayNote replaces it; read by both
        /// NotesDialog_ParentChanged and GetSmartPartInfo.
        /// </summary>
        private string _title = GlobalStrings.EditNote;
        /// <summary>
        /// True only while the constructor runs, so that any SizeChanged raised while the designer
        /// code applies sizes does not overwrite the saved dialog size.
        /// </summary>
        private bool _initializing;
        private NotesDialogPresenter _presenter;

        #endregion

        #region Constructors

        /// <summary>
        /// Default empty constructor
        /// </summary>
        public NotesDialog()
        {
            _initializing = true;
            InitializeComponent();
            this.ParentChanged += new EventHandler(NotesDialog_ParentChanged);
            // Set after InitializeComponent because helpProvider is created there.
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            _hiddenMenu = new FTM.Shared.Controls.HiddenMenuManager(this);
            _initializing = false;
        }

        /// <summary>
        /// The base handling runs first, but F1 is then always reported as handled, whatever the
        /// base returned, so the key goes no further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                // Passing nulls is harmless because btnHelp_Click does not read its arguments.
                btnHelp_Click(null, null);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Applies the title and a fixed 500 by 300 size only when the direct parent is a Form; any
        /// other parent is ignored.
        /// </summary>
        private void NotesDialog_ParentChanged(object sender, EventArgs e)
        {
            Form f = this.Parent as Form;
            if (f != null)
            {
                f.Text = _title;
                f.ShowIcon = false;
                f.Width = 500;
                f.Height = 300;
                f.MinimumSize = new Size(350, 200);
            }
        }
        #endregion

        /// <summary>
        /// Presenter is set by the builder
        /// </summary>
        [CreateNew]
        public NotesDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Gives the presenter its view back-reference; a null value here would throw.
                _presenter.View = this;
            }
        }


        #region ISmartPartInfoProvider Members

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo spi;
            // True when the requested type is WindowSmartPartInfo or one of its base types or
            // interfaces, for example ISmartPartInfo itself; any other type is created by
            // Activator and must implement ISmartPartInfo, since Title is set on the result.
            if (smartPartInfoType.IsAssignableFrom(typeof(WindowSmartPartInfo))) 
            {
                WindowSmartPartInfo wspi = new WindowSmartPartInfo();
                
                wspi.Modal = true;
                wspi.MinimizeBox = false;
                wspi.MaximizeBox = false;
                wspi.ControlBox = true;

                wspi.Width = Settings.Default.NotesDialogSize.Width;
                wspi.Height = Settings.Default.NotesDialogSize.Height;
                // These Keys entries are passed to the window the workspace builds; CancelButton
                // points at btnClose, whose DialogResult is Cancel.
                wspi.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
                wspi.Keys["CancelButton"] = this.btnClose;
                wspi.Keys["MinimumSize"] = new Size(350, 200);
                wspi.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
                wspi.Keys["ShowInTaskBar"] = false;
                spi = wspi;
            }
            else
                spi = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;
            spi.Title = _title;
            return spi;
        }

        #endregion

        #region INotesDialog Members

        /// <summary>
        /// A null container returns at once, leaving the title unchanged and creating no editor.
        /// The owner type is chosen by testing IFact first, then the other interfaces in order, so
        /// the first match wins.
        /// </summary>
        public void DisplayNote(INoteContainer inc, NoteType nt, string title)
        {
            if (inc == null)
                return;

            _title = title; 

            // Determine the type of note owner
            NoteOwner ownerType = NoteOwner.Person;
            IFact fact = inc as IFact;
            if (fact != null)
            {
                // Fact
                if ((fact.Type.Info & FactTypeInfo.Union) == FactTypeInfo.Union)
                {
                    ownerType = NoteOwner.UnionFact;
                }
                else
                {
                    ownerType = NoteOwner.PersonFact;
                }
            }
            else 
            {
                // RELATIONSHIP
                if (inc is IRelationship)
                {
                    ownerType = NoteOwner.Union;
                }
                // SOURCE
                else if (inc is ICitation)
                {
                    ownerType = NoteOwner.Source;
                }
                // MEDIA
                else if (inc is IMedia)
                {
                    ownerType = NoteOwner.Media;
                }
                // PLACE
                else if (inc is IPlace)
                {
                    ownerType = NoteOwner.Place;
                }
                else
                {
                    ownerType = NoteOwner.Person;
                }
            }

            // Store the type parameter in the presenter
            _presenter.NoteOwner = ownerType;

            // The editor is built only here, once the owner type is known, because InitNotesEditor
            // takes that owner type.
            _editor = new NotesEditor();
            _editor.NoteCreated += new EventHandler<FTM.Shared.EventArgs<INote>>(_editor_NoteCreated);
            _editor.NoteUpdated += new EventHandler<FTM.Shared.EventArgs<INote>>(_editor_NoteUpdated);
            _editor.NoteDeleted += new EventHandler<FTM.Shared.EventArgs<INote>>(_editor_NoteDeleted);

            _editor.AllowNoNoteText = false;
            // With AutoSave off, edits are committed only when btnOk_Click calls Save, which
            // raises the events handled below.
            _editor.AutoSave = false;
            _editor.ShowGeneralResearchButtons = false;
            _editor.InitNotesEditor(ownerType);
            _editor.Dock = DockStyle.Fill;
            editorPanel.Controls.Add(_editor);

            // Show the note
            _editor.DisplayNote(inc, nt);
        }

        /// <summary>
        /// The three handlers pass e.Data to the presenter unchanged, and the presenter ignores
        /// null notes.
        /// </summary>
        void _editor_NoteUpdated(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.INote> e)
        {
            _presenter.OnNoteChanged(e.Data);
        }

        void _editor_NoteCreated(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.INote> e)
        {
            _presenter.OnNoteAdded(e.Data);
        }

        void _editor_NoteDeleted(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.INote> e)
        {
            _presenter.OnNoteDeleted(e.Data);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// OK Button asks the editor to save any changes before closing
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Ask the editor to finalize any changes
            _editor.Save();
        }

        private void NotesDialog_SizeChanged(object sender, EventArgs e)
        {
            // Stores the parent window's size, not this control's, because that is the value
            // GetSmartPartInfo reads back as the window width and height.
            if (!_initializing)
                if (this.Parent != null)
                    Settings.Default.NotesDialogSize = this.Parent.Size;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The keyword and navigator come from the resources applied in InitializeComponent.
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, 
                this.helpProvider.GetHelpNavigator(this),
                this.helpProvider.GetHelpKeyword(this));

            // Give the editor focus back
            _editor.Focus();
        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel editorPanel;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnHelp;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The hidden menu is cleaned up and the presenter disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing)
            {
                if (_hiddenMenu != null)
                    _hiddenMenu.Cleanup();
                if(_presenter != null)
                    _presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesDialog));
this.editorPanel = new System.Windows.Forms.Panel();
this.btnClose = new System.Windows.Forms.Button();
this.btnOk = new System.Windows.Forms.Button();
this.helpProvider = new System.Windows.Forms.HelpProvider();
this.btnHelp = new System.Windows.Forms.Button();
this.SuspendLayout();
// 
// editorPanel
// 
resources.ApplyResources(this.editorPanel, "editorPanel");
this.editorPanel.Name = "editorPanel";
this.editorPanel.TabStop = true;
// 
// btnClose
// 
resources.ApplyResources(this.btnClose, "btnClose");
this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
this.btnClose.Name = "btnClose";
this.btnClose.UseVisualStyleBackColor = true;
// 
// btnOk
// 
resources.ApplyResources(this.btnOk, "btnOk");
this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
this.btnOk.Name = "btnOk";
this.btnOk.UseVisualStyleBackColor = true;
this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
// 
// btnHelp
// 
resources.ApplyResources(this.btnHelp, "btnHelp");
this.btnHelp.Name = "btnHelp";
this.btnHelp.UseVisualStyleBackColor = true;
this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
// 
// NotesDialog
// 
resources.ApplyResources(this, "$this");
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.Controls.Add(this.btnOk);
this.Controls.Add(this.btnHelp);
this.Controls.Add(this.btnClose);
this.Controls.Add(this.editorPanel);
this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
this.MinimumSize = new System.Drawing.Size(200, 150);
this.Name = "NotesDialog";
this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
this.SizeChanged += new System.EventHandler(this.NotesDialog_SizeChanged);
this.ResumeLayout(false);

        }

        #endregion

    }
}
