/*
 * Hosts a settings tab that fills itself with either a breakout game or a picture puzzle, chosen
 * by a static flag when the control is built. The puzzle gets all media items from the warnings
 * tab presenter's shared data manager when one exists. A presenter injected through the Presenter
 * property is linked back to this view and disposed with it, and GetSmartPartInfo gives the
 * workspace the tab's title and description.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.WinForms;
using FTM.UI.Breakout;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    public class ProgramSettingsOtherTab : UserControl, IProgramSettingsOtherTab, ISmartPartInfoProvider
    {
        /// <summary>
        /// Read only in the constructor, so it must be set before an instance is created and
        /// applies to every instance created afterwards.
        /// </summary>
        public static bool Breakout = false;
        private BreakoutControl _breakout;
       
        private PuzzleControl _puzzle;

        private IContainer components;

        public ProgramSettingsOtherTab()
        {
            InitializeComponent();

            if (Breakout)
            {
                _breakout = new BreakoutControl();
                _breakout.Location = new Point(0, 0);
                // Sized once from the client area that InitializeComponent's resources produced,
                // so the game covers the whole tab at construction.
                _breakout.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                this.Controls.Add(_breakout);
            }
            else
            {
                // With no shared data manager, the puzzle is built with null instead of a media
                // list.
                if (ProgramSettingsWarningsTabPresenter.DataManager != null)
                    _puzzle = new PuzzleControl(ProgramSettingsWarningsTabPresenter.DataManager.Media.GetAll());
                else
                    _puzzle = new PuzzleControl(null);
                    // Runs after either branch of the if/else above, so the puzzle sits at the
                    // origin in both cases.
                    _puzzle.Location = new Point(0, 0);
                _puzzle.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                this.Controls.Add(_puzzle);
            }

        }
        private ProgramSettingsOtherTabPresenter _presenter;
        /// <summary>
        /// CompositeUI's ObjectBuilder creates a fresh presenter for this attribute and assigns it
        /// here; the setter hands this view back to it.
        /// </summary>
        [CreateNew]
        public ProgramSettingsOtherTabPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this; 
            }
        }

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// The requested type is ignored; a tab info is always returned.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            TabSmartPartInfo tspi = new TabSmartPartInfo();
            tspi.Description = GlobalStrings.Fun;
            tspi.Title = GlobalStrings.Other;
            tspi.ActivateTab = true;

            return tspi;
        }
        #endregion

        #region IProgramSettingsOtherTab Members

        public void GeneralTabInit() { }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The presenter and the designer components are released only on explicit disposal.
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettingsOtherTab));
            this.SuspendLayout();
            // 
            // ProgramSettingsOtherTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ProgramSettingsOtherTab";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
