namespace FTM.UI.Extra.TV2WelcomeWizard
{
    /// <summary>
    /// The last card the cloud-backup welcome wizard shows, chosen from the account's trial,
    /// expiry and media state; None ends the wizard without such a card.
    /// </summary>
    public enum TV2WelcomeWizardLastStep
    {
        None,
        TrialTransition,
        TrialSubscription,
        TrialLastDay,
        StartSyncing,
        ExpirationCard,
        AboutToExpireCard
    }
}
