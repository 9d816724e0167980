/*
 * Describes one read-only history entry, including the command's owner, owner ID and operation
 * type, all three of which may be null.
 */
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Shared {
    public interface IHistoryItem {

        int ID { get; }
        string Name { get; }
        HistoryEntryType Type { get; }
        string Description { get; }
        DateTime Time { get; }
        CommandOwner? Owner { get; }
        int? OwnerId { get; }
        CommandOperationType? CommandType { get; }
    }
}
