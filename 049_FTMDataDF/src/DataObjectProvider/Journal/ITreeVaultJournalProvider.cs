namespace FTM.Data.DF.DataObjectProvider.Journal
{
    using FTM.Shared;
    using System;

    public interface ITreeVaultJournalProvider : IJournalProvider
    {
        /// <summary>
        /// Can journal provider dispose
        /// Because firstly file can be not from FTM, than will be checked in FTM which file was not officially created in tree vault mode.
        /// </summary>
        Boolean CanDispose { get; }

        /// <summary>
        /// Was data added
        /// </summary>
        event EventHandler<EventArgs<Boolean>> WasAddedChanged;

        /// <summary>
        /// Raised with the new media-allowed value; the tree vault controller shows a notice only
        /// when it becomes false.
        /// </summary>
        event EventHandler<EventArgs<Boolean>> IsMediaAllowedChanged;
    }
}
