using FTM.Shared.ViewModels;

namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// The shared tree as the Connect workspace names it: the tree's name, and its owner (the
    /// signed-in account) as the sender of invitations.
    /// </summary>
    public class TreeInfoViewModel : ViewModelBase
    {
        public string Name { get => Get<string>(); set => Set(value); }

        public string Owner { get => Get<string>(); set => Set(value); }

        public string OwnerEmail { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// When the tree was made and last changed (UTC).
        /// </summary>
        public System.DateTime Created { get => Get<System.DateTime>(); set => Set(value); }

        public System.DateTime Modified { get => Get<System.DateTime>(); set => Set(value); }
    }
}
