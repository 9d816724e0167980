/*
 * Modal options form for a report. Each property reads or writes one checkbox directly, so values
 * must be read before the form is disposed. The two Show…Options properties are write-only and
 * only toggle the visibility of the private-facts and sources boxes. A hidden box keeps its
 * Checked value, so IncludePrivateFacts and IncludeSources still report it. OK and Cancel close
 * the form through their designer-set DialogResult values.
 */
using System;
using System.Windows.Forms;
using FtmShared = FTM.Shared;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public partial class PublishReportOptionsDialog : Form
    {
        #region Properties

        public bool ShowThumbnails
        {
            get { return chkShowThumbnails.Checked; }
            set { chkShowThumbnails.Checked = value; }
        }


        public bool ShowBlended
        {
            get { return chkShowBlended.Checked; }
            set { chkShowBlended.Checked = value; }
        }

        public bool IncludePrivateFacts
        {
            get { return chkIncludePrivateFacts.Checked; }
            set { chkIncludePrivateFacts.Checked = value; }
        }

        public bool IncludeSources
        {
            get { return chkIncludeSources.Checked; }
            set { chkIncludeSources.Checked = value; }
        }

        public bool ShowPrivateFactsOptions
        {
            // Hiding this box does not clear it. A caller that hides it may also want
            // IncludePrivateFacts set to false.
            set { chkIncludePrivateFacts.Visible = value; }
        }

        public bool ShowSourcesOptions
        {
            set { chkIncludeSources.Visible = value; }
        }

        #endregion

        #region Constructors

        //---------------------------------------------------------------
        public PublishReportOptionsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        //---------------------------------------------------------------
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // This opens the same help topic as the pedigree options dialog and swallows any
            // failure.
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
