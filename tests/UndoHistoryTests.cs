using System;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Tasks;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// P40: the undo history size (Edit › change log size) over a tree file's change log.
    /// </summary>
    public class UndoHistoryTests : TreeFileTestBase
    {
        public UndoHistoryTests() : base("UndoHistory") { }

        // With the file's history size set to 2, three task edits leave two undo steps; the first edit stays.
        // The change log records each macro as FTMController does on CommandAdded.
        [Fact]
        public void OnlyTheLastHistorySizeEditsCanBeUndone()
        {
            var dm = Open(true);
            var task = dm.Tasks.Create(new TaskData { Text = "v0" });
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            _db.DbSettingsManager.ChangeMacroCommandMaxCount = 2;
            commands.CommandAdded += (s, e) => _db.DbChangeLogManager.UpdateCommand((MacroCommand)e.Data);
            Func<string> text = () => new DataManager(_db).Tasks.Get(task.ID).Text;

            foreach (var value in new[] { "v1", "v2", "v3" })
                using (TaskCommandCreator.Create<CommandEditTask>(task))
                    task.Text = value;

            Assert.Equal(2, _db.DbChangeLogManager.MacroCommandCount);
            commands.Undo();
            commands.Undo();
            Assert.False(commands.CanUndo);
            Assert.Equal("v1", text());
        }
    }
}
