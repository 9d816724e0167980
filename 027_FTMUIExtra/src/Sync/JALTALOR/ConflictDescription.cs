/*
 * Describes one sync conflict for display: Group picks which label Item returns and how
 * Description turns GroupFtmObject into text, and both are computed on every read. An object whose
 * type doesn't match its group yields an empty Description, while a group outside the listed cases
 * makes either property throw ArgumentOutOfRangeException. Change and Conflict are plain values
 * filled in by whoever creates the instance.
 */
using System;
using TaldaTor.Shared.Data;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using Sync.JALTALOR.Merge;
using Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    public class ConflictDescription
    {
        public ConflictGroup Group { get; set; }
        public object GroupFtmObject { get; set; }
        /// <summary>
        /// Media and Setting use fixed English labels; the other groups take their label from
        /// GlobalStrings.
        /// </summary>
        public string Item
        {
            get
            {
                switch (Group)
                {
                    case ConflictGroup.Person:
                        return GlobalStrings.Person;
                    case ConflictGroup.Relationship:
                        return GlobalStrings.Relationship;
                    case ConflictGroup.SourceCitation:
                        return GlobalStrings.SourceCitation;
                    case ConflictGroup.Task:
                        return GlobalStrings.Task;
                    case ConflictGroup.Media:
                        return "Media";
                    case ConflictGroup.MasterSource:
                        return GlobalStrings.MasterSourcesTitle;
                    case ConflictGroup.Repository:
                        return GlobalStrings.Repository;
                    case ConflictGroup.Setting:
                        return "Setting";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// SyncConflictResolutionViewModel groups conflicts by Group and this text, so two
        /// conflicts on objects that format alike land in the same group.
        /// </summary>
        public string Description
        {
            get
            {
                switch (Group)
                {
                    case ConflictGroup.Person:
                        var person = GroupFtmObject as IPerson;
                        // The person is shown twice, once with its default ToString and once with
                        // the "ls" format in parentheses.
                        return person == null ? string.Empty : $"{person} ({person.ToString("ls")})";
                    case ConflictGroup.Relationship:
                        var rel = GroupFtmObject as IRelationship;
                        // A relationship group may hold either an IRelationship or an FtmChild;
                        // whichever matches is formatted, otherwise the result is empty.
                        return rel != null ? rel.ToString() : (GroupFtmObject as FtmChild)?.ToString() ?? string.Empty;
                    case ConflictGroup.SourceCitation:
                        var citation = GroupFtmObject as ICitation;
                        // The citation's ToString output goes through RtfToText so RTF markup
                        // doesn't show in the plain-text list.
                        return citation == null ? string.Empty : RtfUtils.RtfToText(citation.ToString(), true);
                    case ConflictGroup.Task:
                        return (GroupFtmObject as TaldaTor.Shared.Interfaces.ITask)?.ToString() ?? string.Empty;
                    case ConflictGroup.Media:
                        return (GroupFtmObject as IMedia)?.ToString() ?? string.Empty;
                    case ConflictGroup.MasterSource:
                        return (GroupFtmObject as IMasterSource)?.ToString() ?? string.Empty;
                    case ConflictGroup.Repository:
                        return (GroupFtmObject as IRepository)?.ToString() ?? string.Empty;
                    case ConflictGroup.Setting:
                        // Settings are described by their Name only.
                        return (GroupFtmObject as IDbSetting)?.Name ?? String.Empty;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        public string Change { get; set; }
        public global::Sync.JALTALOR.Merge.Conflict Conflict { get; set; }
    }
}
