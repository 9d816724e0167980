using TaldaTor.Shared;

namespace FTM.Shared
{
    /// <summary>
    /// Each method shows one user notice. Only the login and source-tree notices receive
    /// ITreeVaultSettings. The others take no arguments.
    /// </summary>
    public interface ITreeVaultStatusMessageProvider
    {
        /// <summary>
        /// Notifies user about TreeVault service unavailability
        /// </summary>
        void NotifyServiceUnavailable();

        /// <summary>
        /// Notifies user that he must login into current TreeVault account
        /// </summary>
        void NotifyLoginReminder(ITreeVaultSettings settings);

        /// <summary>
        /// Notifies user that he is trying to use TV on not source tree
        /// </summary>
        void NotifyNotSourceTree(ITreeVaultSettings settings);

        /// <summary>
        /// Notifies user that he hasn't uploaded tree to TV yet
        /// </summary>
        void NotifyNoSourceTree(ITreeVaultSettings settings);

        /// <summary>
        /// Notifies user about changelist for allowing sync media
        /// </summary>
        [System.Obsolete("Old implementation of media upload to TreeVault")]
        void NotifyIsMediaAllowedChanged();

        /// <summary>
        /// Notifies user that a storage upgrade is required when sync/media sync is requested
        /// </summary>
        void NotifyStorageUpgradeRequired();

        /// <summary>
        /// Notifies user that required storage upgrade cannot be satisfied (i.e. upgrade cost too high for current user)
        /// </summary>
        void NotifyStorageUpgradeImpossible();

        /// <summary>
        /// Notifies user that media storage subscription will expire soon
        /// </summary>
        void NotifyAboutToExpire();

        /// <summary>
        /// Notifies user that media storage subscriptions has expired
        /// </summary>
        void NotifyTrialExpired();
    }

    /// <summary>
    /// Color, Tint, Spacing and Angle are plain ints. Spacing is not typed as WatermarkSpacing, so
    /// any mapping to that enum happens outside this interface.
    /// </summary>
    public interface IWatermarkOptions
    {
        string Text { get; set; }
        int Color { get; set; }
        int Tint { get; set; }
        string FontFamily { get; set; }
        int FontSize { get; set; }
        int Spacing { get; set; }
        int Angle { get; set; }
    }
}
