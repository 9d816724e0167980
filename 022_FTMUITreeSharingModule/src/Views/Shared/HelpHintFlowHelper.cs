/*
 * Holds one shared, lazily created help-hint flow state object: the main-form-active flag and the
 * current hint step, which can be set only inside this assembly.
 */
using FTM.Shared.ViewModels;

namespace FTM.UI.TreeSharingModule.Views.Shared
{
    public class HelpHintFlowHelper : ViewModelBase
    {
        public const int MaxHelpHintStep = 4;
        private static HelpHintFlowHelper _instance;
        /// <summary>
        /// Built on first read and reused afterwards; the private constructor leaves this as the
        /// only way to get an instance.
        /// </summary>
        public static HelpHintFlowHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HelpHintFlowHelper();
                }

                return _instance;
            }
           
        }

        public bool ShowHelpFlow
        {
            // Reads false regardless of any value set.
            get { return false; }
            internal set { Set(value); }
        }
        public bool IsMainFormActive
        {
            get { return Get<bool>(); }
            internal set { Set(value); }
        }
        public int CurrentHelpHintStep
        {
            get { return Get<int>(); }
            internal set { Set(value); }
        }
        private HelpHintFlowHelper()
        {
            IsMainFormActive = true;
        }
    }
}
