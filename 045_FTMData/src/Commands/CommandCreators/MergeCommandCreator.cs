using FTM.Shared.Commands;

namespace FTM.Data.Commands.Merge
{
    /// <summary>
    /// A merge command whose person is known only once the merge is done; a merge that fails is
    /// cancelled instead of disposed.
    /// </summary>
    public interface IMergeCommandPostUpdate : System.IDisposable
    {
        bool IsUpdated { get; }

        void UpdateCommand(int? personId, string personName);

        void CancelCommand();
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Merge;

    /// <summary>
    /// Opens the merge commands; the person merged into becomes the owner once named.
    /// </summary>
    public static class MergeCommandCreator
    {
        public static IMergeCommandPostUpdate Create<T>() where T : CommandBoundary
        {
            T step = CommandCreatorHelper.Step<T>();
            return new MergeCommandBoundary(step.Name, step.Notify);
        }

        private class MergeCommandBoundary : CreatedCommandBoundary, IMergeCommandPostUpdate
        {
            internal MergeCommandBoundary(string name, bool notify)
                : base(name, CommandOwner.Person, null, notify)
            {
            }

            public bool IsUpdated { get; private set; }

            /// <summary>
            /// The person's name fills the history text.
            /// </summary>
            public void UpdateCommand(int? personId, string personName)
            {
                OwnerId = personId;
                Name = string.Format(Name, personName);
                IsUpdated = true;
            }

            public void CancelCommand()
            {
                Cancel();
            }
        }
    }
}
