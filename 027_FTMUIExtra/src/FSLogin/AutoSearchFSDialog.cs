/*
 * Asks the user one time whether FamilySearch possible matches should be searched automatically.
 * ShowDialogOnce shows the dialog only while the first-time setting is true. It copies the answer
 * into ShowFamilySearchPossibleMatches only on OK, and then clears the flag. The privacy link's
 * target URL is kept in the link label's Tag and started as a process when the link is clicked.
 */
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace FTM.UI.Extra.FSLogin
{
    [ToolboxItem(false)]
    public partial class AutoSearchFSDialog : Form
    {
        /// <summary>
        /// The default of true matches radioButtonYes, which starts checked.
        /// </summary>
        bool _autoSearch = true;

        public static void ShowDialogOnce(IWin32Window owner)
        {
            if (Shared.Settings.Default.IsFsAutoSearchFirstTime == true)
            {
                using (var asfo = new AutoSearchFSDialog(string.Empty))
                {
                    asfo.StartPosition = FormStartPosition.CenterParent;

                    if (DialogResult.OK == asfo.ShowDialog(owner))
                    {
                        FTM.Shared.Settings.Default.ShowFamilySearchPossibleMatches = asfo.AutoSearch;
                    }

                }

                // The flag is cleared whatever the dialog result, so the question is asked at most
                // once.
                FTM.Shared.Settings.Default.IsFsAutoSearchFirstTime = false;
            }
        }

        public bool AutoSearch
        {
            get
            {
                return _autoSearch;
            }
            set
            {
                _autoSearch = value;
            }
        }

        protected AutoSearchFSDialog(string urlPrivacyStatement)
        {
            InitializeComponent();

            // An empty argument falls back to the location-specific privacy URL. ShowDialogOnce
            // always passes an empty string, so that path always uses the fallback.
            this.linkLabelPrivacy1.Tag = string.IsNullOrEmpty(urlPrivacyStatement) ? LocationProvider.Current.FamilySearchPrivacyURL.AbsoluteUri : urlPrivacyStatement;
        }

        /// <summary>
        /// Yes maps to true and anything else to false. Only this handler sets DialogResult.OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // check answer
            if (this.radioButtonYes.Checked)
            {
                _autoSearch = true;
            }
            else
            {
                _autoSearch = false;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void linkLabelPrivacy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL is passed as the process file name. Any exception from starting it is
            // swallowed, so a failed launch does nothing.
            if (!string.IsNullOrEmpty(this.linkLabelPrivacy1.Tag.ToString()))
            {
                try
                {
                    Process p = new Process();
                    p.StartInfo.FileName = this.linkLabelPrivacy1.Tag as string;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    if (!string.IsNullOrEmpty(p.StartInfo.FileName))
                    {
                        p.Start();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
