namespace FTM.Shared
{
    /// <summary>
    /// Keys of the root WorkItem's State under which the views share the current selection.
    /// </summary>
    public static class SearchCriterion
    {
        public const string SELECTED_PERSON = "SelectedPerson";
        public const string SELECTED_PERSON_INFO = "SelectedPersonInfo";
        public const string SELECTED_RELATIONSHIP = "SelectedRelationship";
    }
}
