/*
 * Asks whether to install an available update and reports the choice through DialogResult: OK to
 * update now, Abort to be reminded later, No to skip, while UpdateDelayTimeValue tells when the
 * reminder should come. When the UpdateRequired setting is on, the constructor shows the warning
 * label and disables the skip and remind options, so only updating or cancelling remains. The
 * three delay buttons sit in their own panel, a radio group apart from the main options, so a
 * delay can stay checked alongside Remind me later; they are enabled only while that option is
 * checked.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class UpdateAvailableDialog : Form
    {
        /// <summary>
        /// După ce utilizatorul execută click pe butonul de update se va executa una din 
        /// opțiunile de mai jos.
        /// </summary>
        public enum UpdateDelayTime : int
        {
            NextStartup = 0,
            Tomorrow = 1,
            TwoWeeks = 2
        }

        #region Properties.

        public UpdateDelayTime UpdateDelayTimeValue
        {
            get { return _delayTime; }
            set { _delayTime = value;}
        }
        #endregion

        /// <summary>
        /// Starts as NextStartup, the enum's zero value, and changes only when Update is pressed
        /// with Remind me later checked; callers read it after an Abort result.
        /// </summary>
        private UpdateDelayTime _delayTime;

        #region My Methods.

        public UpdateAvailableDialog()
        {
            InitializeComponent();

            if (FTM.Shared.Settings.Default.UpdateRequired)
            {
                udpateRequiredLabel.Visible = true;
                radioButtonSkipUpdate.Enabled = false;
                radioButtonRemindMeLater.Enabled = false;
            }
            else
            {
                udpateRequiredLabel.Visible = false;
                radioButtonSkipUpdate.Enabled = true;
                radioButtonRemindMeLater.Enabled = true;
            }
        }

        private void linkLabelUpdateInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (UpdateDescription dlg = new UpdateDescription(
                FTM.Shared.Settings.Default.UpdateDescription))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Escape also lands here because this button is the form's CancelButton. Without a
        /// required update, cancelling returns Abort, the same result as Remind me later, with
        /// whatever delay _delayTime already holds.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (FTM.Shared.Settings.Default.UpdateRequired)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.Abort;
            }
            Close();
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            if (radioButtonUpdateNow.Checked)
            {
                DialogResult = DialogResult.OK;
            }
            else if (radioButtonRemindMeLater.Checked)
            {
                DialogResult = DialogResult.Abort;

                // For example, Remind me later with Tomorrow checked closes with Abort and
                // Tomorrow; if no delay button were checked, the earlier value would stay.
                if (radioButtonOnNextStartup.Checked)
                {
                    _delayTime = UpdateDelayTime.NextStartup;
                }
                else if (radioButtonTomorrow.Checked)
                {
                    _delayTime = UpdateDelayTime.Tomorrow;
                }
                else if (radioButtonInTwoWeeks.Checked)
                {
                    _delayTime = UpdateDelayTime.TwoWeeks;
                }
            }
            else if (radioButtonSkipUpdate.Checked)
            {
                DialogResult = DialogResult.No;
            }

            Close();
        }

        private void buttonSkipUpdate_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private void radioButtonRemindMeLater_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRemindMeLater.Checked)
            {
                radioButtonOnNextStartup.Enabled = true;
                radioButtonTomorrow.Enabled = true;
                radioButtonInTwoWeeks.Enabled = true;
            }
            else
            {
                radioButtonOnNextStartup.Enabled = false;
                radioButtonTomorrow.Enabled = false;
                radioButtonInTwoWeeks.Enabled = false;
            }
        }
        #endregion
    }
}
