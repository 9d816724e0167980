namespace FTM.UI.TreeSharingModule
{
    using FTM.Shared.ViewModels;
    using FTM.UI.TreeSharingModule.AntennaTreeIssue;
    using System;

    /// <summary>
    /// Base ViewModel within TreeSharing which checks for antenna tree issues
    /// -> e.g. Antenna Working, Update Required, Update Recommended banners
    /// </summary>
    public abstract class ViewModelBaseAntennaIssues : BaseViewModelWithDispatcher, IDisposable
    {
        protected Microsoft.Practices.CompositeUI.WorkItem _workItem;

        /// <summary>
        /// Initializes a new instance of the ViewModelBaseAntennaIssues :
        /// Base ViewModel for TreeSharing screens with internal antenna issue banner checks
        /// </summary>
        /// <param name="workItem">Work item</param>
        /// <param name="checkIssueForGuestCount">Flag if to check if guest count limit</param>
        protected ViewModelBaseAntennaIssues(Microsoft.Practices.CompositeUI.WorkItem workItem, bool checkIssueForGuestCount = true)
            :this (workItem, new AntennaTreeIssueViewModel(workItem, checkIssueForGuestCount, false))
        {
        }

        /// <summary>
        /// antennaTreeIssueVM may be null; in that case no issue handler is attached.
        /// </summary>
        protected ViewModelBaseAntennaIssues(Microsoft.Practices.CompositeUI.WorkItem workItem, AntennaTreeIssueViewModel antennaTreeIssueVM)
        {
            _workItem = workItem;

            this.AntennaTreeIssue = antennaTreeIssueVM;
            if (this.AntennaTreeIssue != null)
            {
                this.AntennaTreeIssue.HasAntennaTreeIssueChanged += this.AntennaTreeIssue_HasAntennaTreeIssueChanged;
            }
        }

        /// <summary>
        /// Hook for derived classes; the base version does nothing.
        /// </summary>
        protected virtual void AntennaTreeIssue_HasAntennaTreeIssueChanged(bool obj)
        {
        }

        public AntennaTreeIssueViewModel AntennaTreeIssue
        {
            get => this.Get<AntennaTreeIssueViewModel>();
            private set => this.Set(value);
        }

        public virtual void Dispose()
        { 
            if (this.AntennaTreeIssue != null)
            {
                // Detach before disposing so the issue view model keeps no reference back to this
                // instance.
                this.AntennaTreeIssue.HasAntennaTreeIssueChanged -= this.AntennaTreeIssue_HasAntennaTreeIssueChanged;
                this.AntennaTreeIssue.Dispose();
            }

            this.AntennaTreeIssue = null;
            // Derived Dispose overrides must finish using _workItem before calling this method.
            _workItem = null;
        }
    }
}
