/*
 * Asks what to do with a set of facts of one fact type: delete them all, or pick another
 * compatible fact type to move them to. The constructor fills the combo box with candidate types
 * and keeps a parallel list, so a combo index maps back to a type. On OK, a delete happens right
 * here and GlobalRefresh is raised. A move is only recorded in NewFactType, which the caller reads
 * after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.SmartClient.Interfaces;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Data;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class CustomFactMoveDeleteDialog : Form
    {
        #region Members

        private IDataService _dbManager;
        private IFactType _factType;
        private IList<IFact> _factList;
        private IList<IFactType> _factTypeList;
        /// <summary>
        /// Null until OK is pressed, and null again after a delete; holds the chosen target type
        /// only when Change was selected.
        /// </summary>
        private IFactType _newFactType;

        public event EventHandler<EventArgs> GlobalRefresh;

        #endregion
        public CustomFactMoveDeleteDialog(IDataService dbManager, IFactType factType, IList<IFact> factList)
        {
            _dbManager = dbManager;
            _factType = factType;
            _factList = factList;
            // Filled in step with cbxFactType.Items, so a combo index is also an index into this
            // list; adding to one without the other breaks the lookup in btnOK_Click.
            _factTypeList = new List<IFactType>();

            InitializeComponent();
            captionIcon.BackgroundImage = SystemIcons.Warning.ToBitmap();
            txtFactType.Text = _factType.ToString();
            txtCount.Text = _factList.Count.ToString();

            foreach (IFactType faqType in _dbManager.FactTypes.GetAll())
            {
                // Types with ID 48 or 1 are never offered as a target.
                if (48 == (int)faqType.ID || 1 == (int)faqType.ID)
                    continue;

                // A candidate must share at least one Object bit of Info with the current type and
                // must not be that type itself; if the current type has no Object bits, the mask
                // is 0 and nothing qualifies.
                FactTypeInfo mask = (FactTypeInfo)(_factType.Info & FactTypeInfo.Object);
                if ((faqType.Info & mask) != 0)
                {
                    if (faqType.ID != _factType.ID)
                    {
                        _factTypeList.Add(faqType);
                        cbxFactType.Items.Add(faqType.ToString());
                    }
                }
            }

            // With no compatible type there is nothing to select, so no move is offered.
            if (cbxFactType.Items.Count > 0)
                cbxFactType.SelectedIndex = 0;
            else
                rbtnChange.Enabled = false;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 always shows help and counts as handled, whatever the base class returned.
            bool retVal = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                retVal = true;
            }
            return retVal;
        }

        private void rbtnDelete_CheckedChanged(object sender, EventArgs e)
        {
            cbxFactType.Enabled = false;
        }

        private void rbtnChange_CheckedChanged(object sender, EventArgs e)
        {
            cbxFactType.Enabled = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (rbtnDelete.Checked)
            {
                foreach (IFact fact in _factList)
                {
                    // Facts whose owner is not an IFactContainer are skipped and stay in place.
                    IFactContainer factContainer = (fact as IOwned).Owner as IFactContainer;
                    if (factContainer != null)
                    {
                        using (PublishBehavior lib2 = new PublishBehavior(this))
                        {
                            factContainer.Facts.Delete(fact);
                        }
                    }
                }
                _newFactType = null;
                if (GlobalRefresh != null)
                    GlobalRefresh(this, new EventArgs());
            }
            else
            {
                // Change is enabled only when the list had items and index 0 was preselected, and
                // the drop-down list style allows no free text, so SelectedIndex points into
                // _factTypeList.
                _newFactType = _factTypeList[cbxFactType.SelectedIndex];
            }
            this.Cursor = Cursors.Default;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        public IFactType NewFactType
        {
            get { return _newFactType; }
        }
    }
}
