namespace FTM.UI.PublishModule.Models.ReportOptions {
    
    /// <summary>
    /// Default ordinals 0 to 4; inserting a member shifts every later value.
    /// </summary>
    public enum IndividualsToInclude {
        ImmediateFamily, // immediate family only
        AllIndividuals, // all individuals in database
        SelectedIndividuals, // invidividuals in master's Selected Individuals list (in the Persons workspace)
        ExtendedFamily, // immediate family's + spousal and blood immediate family
        Filter // filtered list
    }
}
