/*
 * Modal options form for a pedigree publication. Every property reads or writes a control
 * directly, with no stored copy, so callers set the properties before showing the form and read
 * them back before it is disposed. OK and Cancel close the form through the DialogResult values
 * set in the designer. Clearing the thumbnails box disables the silhouettes box.
 * ShowPedigreeOptions hides or shows the total-generations label, the per-page label and count,
 * and the empty-branches box together.
 */
using System;
using System.Windows.Forms;
using FtmShared = FTM.Shared;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public partial class PublishPedigreeOptionsDialog : Form
    {
        #region Properties

        public int Generations
        {
            // The designer limits this control to 1–15 with a default of 4. The decimal value is
            // cast to int for callers.
            get { return (int)numericUpDownGenerations.Value; }
            set { numericUpDownGenerations.Value = (Decimal)value; }
        }

        public int GenerationsPerPage
        {
            // The designer limits this control to 1–6 with a default of 4.
            get { return (int)numericUpDownGenerationsPerPage.Value; }
            set { numericUpDownGenerationsPerPage.Value = (Decimal)value; }
        }

        public bool IncludeThumbnails
        {
            get { return chkIncludeThumbnails.Checked; }
            set { chkIncludeThumbnails.Checked = value; }
        }

        public bool UseSilhouettes
        {
            // A disabled silhouettes box keeps its Checked value, so this can still return true
            // while thumbnails are off.
            get { return chkUseSilhouettes.Checked; }
            set { chkUseSilhouettes.Checked = value; }
        }

        public bool IncludeEmptyBranches
        {
            get { return chkIncludeEmpty.Checked; }
            set { chkIncludeEmpty.Checked = value; }
        }

        public bool IncludeSources
        {
            get { return chkIncludeSources.Checked; }
            set { chkIncludeSources.Checked = value; }
        }

        public bool ShowPedigreeOptions
        {
            // The getter reads only the total-generations label's visibility and treats it as the
            // state of the whole group the setter toggles.
            get { return labelTotalGenerations.Visible; }
            set
            {
                labelTotalGenerations.Visible = value;

                labelPerPage.Visible = value;
                numericUpDownGenerationsPerPage.Visible = value;
                chkIncludeEmpty.Visible = value;
            }
        }

        #endregion

        #region Constructors

        //---------------------------------------------------------------
        public PublishPedigreeOptionsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        //---------------------------------------------------------------
        private void chkIncludeThumbnails_CheckedChanged(object sender, EventArgs e)
        {
            // This handler runs only when the value changes. Both boxes start checked, so the
            // initial enabled state already matches.
            this.chkUseSilhouettes.Enabled = chkIncludeThumbnails.Checked;
        }

        //---------------------------------------------------------------
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Any exception from opening help is discarded, so the dialog stays open with no
            // message.
            try
            {
                FtmShared.HelpUtility.ShowHelp(FtmShared.Utils.GetHelpFilePath(), HelpNavigator.Topic,
			        @"d_People/People_Printing_and_Sharing.htm");
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
