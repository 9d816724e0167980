/*
 * A bordered user control that shows one family's father, mother and children and can be marked as
 * the chosen option. SelectPanel and DeselectPanel switch the radio button together with the four
 * edge labels, and the mouse handlers give the pointer a hand shape over the panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class SelectFamilyPanel : UserControl
    {
        public SelectFamilyPanel()
        {
            // The labels exist only after InitializeComponent, so the placeholder texts must be
            // set after it.
            InitializeComponent();

            this.labelFather.Text = FTM.Shared.GlobalStrings.NoFatherLabel;
            this.labelMother.Text = FTM.Shared.GlobalStrings.NoMotherLabel;
            this.labelChildren.Text = FTM.Shared.GlobalStrings.NoChildrenLabel;
        }
        #region Public Methods

        public void SelectPanel()
        {
            this.checkBoxFamily.Checked = true;

            // The four edge labels form a highlight frame, so all of them are shown or hidden
            // together.
            this.labelLineTop.Visible
                = this.labelLineRight.Visible
                = this.labelLineLeft.Visible
                = this.labelLineBottom.Visible
                = true;
        }

        public void DeselectPanel()
        {
            this.checkBoxFamily.Checked = false;

            this.labelLineTop.Visible
                = this.labelLineRight.Visible
                = this.labelLineLeft.Visible
                = this.labelLineBottom.Visible
                = false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Used by the panel and most of its children; the status label and labelLine2 have no
        /// handlers, so the pointer stays default over them.
        /// </summary>
        private void labelLineTop_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void labelLineTop_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        #endregion
    }
}
