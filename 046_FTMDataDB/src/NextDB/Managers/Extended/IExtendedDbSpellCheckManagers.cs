using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers.Extended;

namespace FTM.Data.NextDB.Managers.Extended
{
    /// <summary>
    /// The note texts global spell check reads.
    /// </summary>
    public interface IExtendedDbNoteManager
    {
        /// <summary>(id, text as stored, RTF) of every note with text.</summary>
        IList<Tuple<int, string>> GetNoteInfoForSpellCheck();
    }

    /// <summary>
    /// The master source comments global spell check reads.
    /// </summary>
    public interface IExtendedDbMasterSourceManager
    {
        /// <summary>(id, comments as stored, RTF) of every master source with comments.</summary>
        IList<Tuple<int, string>> GetMasterSourceInfoForSpellCheck();
    }

    /// <summary>
    /// The citation texts global spell check reads.
    /// </summary>
    public interface IExtendedDbCitationManager
    {
        /// <summary>(id, page number, comment, footnote (RTF), abbreviation) of every citation.</summary>
        IList<Tuple<int, string, string, string, string>> GetCitationInfoForSpellCheck();
    }

    /// <summary>
    /// The media texts global spell check reads.
    /// </summary>
    public interface IExtendedDbMediaFileManager
    {
        /// <summary>(id, caption, description) of every media file with either.</summary>
        IList<Tuple<int, string, string>> GetMediaInfoForSpellCheck();
    }

    /// <summary>
    /// The task texts global spell check reads.
    /// </summary>
    public interface IExtendedDbTaskManager
    {
        /// <summary>(id, text) of every task with text.</summary>
        IList<Tuple<int, string>> GetTaskInfoForSpellCheck();
    }
}

namespace FTM.Data.NextDB.Managers
{
    internal sealed partial class NextDbNoteManager : IExtendedDbNoteManager
    {
        public IList<Tuple<int, string>> GetNoteInfoForSpellCheck()
        {
            return EnumerateAllObjects().Where(n => n.Text != null).Select(n => Tuple.Create(n.ID, n.Text)).ToList();
        }
    }

    internal sealed partial class NextDbMasterSourceManager : IExtendedDbMasterSourceManager
    {
        public IList<Tuple<int, string>> GetMasterSourceInfoForSpellCheck()
        {
            return EnumerateAllObjects().Where(s => s.Comments != null).Select(s => Tuple.Create(s.ID, s.Comments)).ToList();
        }
    }

    internal sealed partial class NextDbCitationManager : IExtendedDbCitationManager
    {
        public IList<Tuple<int, string, string, string, string>> GetCitationInfoForSpellCheck()
        {
            return EnumerateAllObjects().Select(c => Tuple.Create(c.ID, c.PageNumber, c.Comment, c.Footnote, c.Abbreviated)).ToList();
        }
    }

    internal sealed partial class NextDbMediaFileManager : IExtendedDbMediaFileManager
    {
        public IList<Tuple<int, string, string>> GetMediaInfoForSpellCheck()
        {
            return EnumerateAllObjects().Where(m => m.Caption != null || m.Description != null)
                .Select(m => Tuple.Create(m.ID, m.Caption, m.Description)).ToList();
        }
    }
}
