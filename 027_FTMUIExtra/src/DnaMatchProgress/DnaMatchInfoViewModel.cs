/*
 * Holds the state of a DNA match progress display: a progress bar range and value, an
 * indeterminate flag, a step description and a details popup. IsVisible drives the popup. Hiding
 * the view model closes the popup, and it re-queries ShowDetails, whose can-execute returns
 * IsVisible. ShowDetails opens the popup and Cancel's handler closes it. Except for IsVisible, the
 * setters raise PropertyChanged on every assignment, even when the value is unchanged.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using WebServiceProxies;

namespace FTM.UI.Extra.DnaMatchProgress
{
    public class DnaMatchInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// The commands are bound here to the private handlers and can-execute checks below. The
        /// workItem argument is not stored.
        /// </summary>
        public DnaMatchInfoViewModel(WorkItem workItem)
        {
            ShowDetails = new RelayCommand(OnInfoCommand, OnCanInfoCommand);
            Cancel = new RelayCommand(OnCancel, OnCanCancel);
        }

        #region Visibility
        bool _isVisible;
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // Returning early on an equal value stops redundant notifications and an extra
                // CanExecuteChanged.
                if (_isVisible == value) return;
                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);

                // Hiding also closes the popup so it is not left open. ShowDetails is then
                // re-queried because its can-execute reads IsVisible.
                if (!_isVisible)
                    IsOpenPopup = false;
                (ShowDetails as RelayCommand)?.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region StepDescription

        private string _stepDescription;
        public string StepDescription
        {
            get
            {
                return _stepDescription;
            }
            set
            {
                _stepDescription = value;
                RaisePropertyChanged("StepDescription");
            }
        }
        #endregion

        #region Minimum

        private double _minimum;
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                RaisePropertyChanged("Minimum");
            }
        }
        #endregion

        #region Maximum

        private double _maximum;
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                RaisePropertyChanged("Maximum");
            }
        }
        #endregion

        #region Value

        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }
        #endregion

        #region IsIndeterminate

        private bool _isIndeterminate;
        public bool IsIndeterminate
        {
            get
            {
                return _isIndeterminate;
            }
            set
            {
                _isIndeterminate = value;
                RaisePropertyChanged("IsIndeterminate");
            }
        }
        #endregion

        #region IsOpenPopup

        private bool _isOpenPopup;
        public bool IsOpenPopup
        {
            get
            {
                return _isOpenPopup;
            }
            set
            {
                _isOpenPopup = value;
                RaisePropertyChanged("IsOpenPopup");
            }
        }
        #endregion

        /// <summary>
        /// The null-conditional chain gives null instead of throwing when there are no credentials
        /// or no user name.
        /// </summary>
        public string FenberaUser => FTMSecurity.GetCredentials()?.UserName?.UserName;

        #region ShowDetails
        public System.Windows.Input.ICommand ShowDetails { get; set; }
        private void OnInfoCommand()
        {
            IsOpenPopup = true;
        }
        /// <summary>
        /// ShowDetails is enabled only while IsVisible is true, and the IsVisible setter keeps
        /// bound controls in step.
        /// </summary>
        private bool OnCanInfoCommand()
        {
            return IsVisible;
        }
        #endregion

        #region Cancel
        public System.Windows.Input.ICommand Cancel { get; set; }
        private void OnCancel()
        {
            IsOpenPopup = false;
        }
        private bool OnCanCancel()
        {
            return false;
        }
        #endregion
    }
}
