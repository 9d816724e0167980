/*
 * Holds the texts, step counters and commands that a bulk download progress display binds to. The
 * properties are stored through the base class's Get and Set helpers rather than through backing
 * fields. Cancel handling is built from two parts: CancelAction supplies the delegate, and
 * IsCancelEnabled decides whether CancelCommand exposes it.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Extra.Sync;
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace FTM.UI.Extra.BulkDownloadProgressDialog.ViewModels
{
    public class BulkDialogProgressVM : ViewModelBase, IProgressSyncViewModel
    {
        private const string
            HelpTopic =
                "z_CS_Help\\Download_From_Fenbera.htm"; // no need for full path -> it is combined with help file path

        #region Properties

        public string TopText
        {
            get => Get<string>();
            set => Set(value);
        }

        public string FenberaMemberTree
        {
            get => Get<string>();
            set => Set(value);
        }

        public string FamilyTreeMaker
        {
            get => Get<string>();
            set => Set(value);
        }

        public int CurrentTotalStep
        {
            get => Get<int>();
            set => Set(value);
        }

        public int TotalStepCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public string TotalProgressStepDescription
        {
            get => Get<string>();
            set => Set(value);
        }

        public string StepDescription
        {
            get => Get<string>();
            set => Set(value);
        }

        public int CurrentStep
        {
            get => Get<int>();
            set => Set(value);
        }

        public int StepCount
        {
            get => Get<int>();
            set => Set(value);
        }

        public Action CancelAction
        {
            get => Get<Action>();
            set
            {
                Set(value);
                // Each new action is wrapped in a fresh RelayCommand; assigning null removes the
                // command.
                CancelCommand = value != null ? new RelayCommand(value) : null;
            }
        }

        public ICommand CancelCommand
        {
            // Returns null while cancelling is disabled, so a bound button sees no command, even
            // though the stored command is kept.
            get => IsCancelEnabled == false ? null : Get<ICommand>();
            private set => Set(value);
        }

        /// <summary>
        /// Falls back to CreateCommand(Help) when no command has been stored under this property.
        /// </summary>
        public ICommand HelpCommand =>
            Get<ICommand>() ?? CreateCommand(Help);

        public bool IsCancelEnabled
        {
            get => Get<bool>();
            set
            {
                Set(value);
                // CancelCommand's value depends on this flag, so bindings are told to read it
                // again.
                RaisePropertyChanged(nameof(CancelCommand));
            }
        }

        public bool IsStepCountUnknow
        {
            get => Get<bool>();
            set => Set(value);
        }

        #endregion

        /// <summary>
        /// Leaves IsCancelEnabled false, so CancelCommand reads as null until it is enabled.
        /// </summary>
        public BulkDialogProgressVM()
        {
        }

        public BulkDialogProgressVM(
            string topText,
            string fenberaMemberTree,
            string familyTreeMaker,
            Action onCancelAction)
            : this()
        {
            TopText = topText;
            FenberaMemberTree = fenberaMemberTree;
            FamilyTreeMaker = familyTreeMaker;
            // Set before IsCancelEnabled, so the change notification raised next already finds a
            // command to return.
            CancelAction = onCancelAction;
            IsCancelEnabled = true;
        }

        /// <summary>
        /// Shows online help via the browser.
        /// </summary>
        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, HelpTopic);
        }
    }
}
