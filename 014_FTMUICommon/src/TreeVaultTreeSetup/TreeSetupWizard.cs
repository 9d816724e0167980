using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Common.TreeVaultTreeSetup
{
    /// <summary>
    /// What the user does with the guests of a new cloud copy.
    /// </summary>
    public enum GuestListActions
    {
        GenerateList,
        UseCurrentList,
        EnterEmails
    }

    /// <summary>
    /// The choices made in the tree setup wizard; a null choice was not asked or not made.
    /// </summary>
    public class TreeSetupWizardState
    {
        public bool? CreateAntennaTree { get; set; }

        public bool? IncludeMedia { get; set; }

        public GuestListActions? GuestListAction { get; set; }
    }

    /// <summary>
    /// The steps of setting up a tree's cloud copy: create it (with or without media), add media
    /// to it later, and invite guests. Each step is a modal page; closing a page leaves its
    /// choices unmade.
    /// </summary>
    public static class TreeSetupWizard
    {
        public static TreeSetupWizardState CreateAntennaTree(WorkItem workItem)
        {
            var state = new TreeSetupWizardState { CreateAntennaTree = false };
            using (var page = new SetupPage(GlobalStrings.AntennaTreeSetupWizard_CreateAntennaTreeHeader,
                GlobalStrings.AntennaTreeSetupWizard_CreateAntennaTreeDescription))
            {
                var media = page.AddCheckBox(GlobalStrings.AntennaTreeSetupWizard_CreateAntennaTreeIncludeMediaCheckbox);
                if (page.ShowDialog() == DialogResult.OK)
                {
                    state.CreateAntennaTree = true;
                    state.IncludeMedia = media.Checked;
                }
            }
            return state;
        }

        /// <summary>
        /// An existing cloud copy gets its media and its guests: both pages are shown.
        /// </summary>
        public static TreeSetupWizardState UpgradeAntennaTree(WorkItem workItem)
        {
            var state = AddMedia(workItem);
            state.GuestListAction = InviteGuests(workItem).GuestListAction;
            return state;
        }

        public static TreeSetupWizardState AddMedia(WorkItem workItem)
        {
            var state = new TreeSetupWizardState();
            using (var page = new SetupPage(GlobalStrings.AntennaTreeSetupWizard_IncludeMediaHeader,
                GlobalStrings.AntennaTreeSetupWizard_IncludeMediaDescription, GlobalStrings.AntennaTreeSetupWizard_AddMediaButton))
            {
                var result = page.ShowDialog();
                if (result == DialogResult.OK || result == DialogResult.Ignore)
                    state.IncludeMedia = result == DialogResult.OK;
            }
            return state;
        }

        public static TreeSetupWizardState InviteGuests(WorkItem workItem)
        {
            var state = new TreeSetupWizardState();
            using (var page = new SetupPage(GlobalStrings.AntennaTreeSetupWizard_InviteGuestsHeader,
                GlobalStrings.AntennaTreeSetupWizard_InviteGuestsDescription_Part1))
            {
                var generate = page.AddRadioButton(GlobalStrings.AntennaTreeSetupWizard_InviteGuestsGenerateList, true);
                var current = page.AddRadioButton(GlobalStrings.AntennaTreeSetupWizard_InviteGuestsUseCurrentList, false);
                page.AddRadioButton(GlobalStrings.AntennaTreeSetupWizard_InviteGuestsEnterEmails, false);
                if (page.ShowDialog() == DialogResult.OK)
                {
                    state.GuestListAction = generate.Checked ? GuestListActions.GenerateList
                        : current.Checked ? GuestListActions.UseCurrentList : GuestListActions.EnterEmails;
                }
            }
            return state;
        }

        /// <summary>
        /// One page: a header, a description, the page's choices, and OK (with a Not now button when
        /// the page has a yes/no question) and Cancel.
        /// </summary>
        private class SetupPage : Form
        {
            private readonly FlowLayoutPanel _panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(12)
            };

            public SetupPage(string header, string description, string okText = null)
            {
                Text = GlobalStrings.AntennaTreeSetupWizard_AntennaTreeSetupHeader;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(460, 260);
                _panel.Controls.Add(new Label { Text = header, AutoSize = true, MaximumSize = new Size(430, 0), Font = new Font(Font, FontStyle.Bold) });
                _panel.Controls.Add(new Label { Text = description, AutoSize = true, MaximumSize = new Size(430, 0) });

                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = okText ?? GlobalStrings.OK, DialogResult = DialogResult.OK, AutoSize = true };
                buttons.Controls.Add(cancel);
                if (okText != null)
                    buttons.Controls.Add(new Button { Text = GlobalStrings.NotNow, DialogResult = DialogResult.Ignore });
                buttons.Controls.Add(ok);
                AcceptButton = ok;
                CancelButton = cancel;
                Controls.Add(_panel);
                Controls.Add(buttons);
            }

            public CheckBox AddCheckBox(string text)
            {
                var box = new CheckBox { Text = text, AutoSize = true };
                _panel.Controls.Add(box);
                return box;
            }

            public RadioButton AddRadioButton(string text, bool isChecked)
            {
                var button = new RadioButton { Text = text, AutoSize = true, Checked = isChecked };
                _panel.Controls.Add(button);
                return button;
            }
        }
    }
}
