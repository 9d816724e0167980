using System;
using System.Linq;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Person;
using FTM.Data.Commands.RelativeHints;
using FTM.Data.Commands.Tasks;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The undo history size (Edit › change log size) over a tree file's change log.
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

        // A person deleted inside the command PersonCommandCreator opens (as FTMController's delete does) is one
        // undo step with the delete-person text, owned by that person; undoing it brings the person back.
        [Fact]
        public void PersonDeletedInsideThePersonCommandIsOneUndoStepOfThatPerson()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var person = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            int id = person.ID;
            string name = person.Name.ToString();
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            MacroCommand step = null;
            commands.CommandAdded += (s, e) => step = (MacroCommand)e.Data;

            string shown = person.ToString();
            using (PersonCommandCreator.Create<CommandDeletePerson>(shown, id))
                dm.People.Delete(person);

            Assert.Null(new DataManager(_db).People.Get(id));
            Assert.Equal(string.Format(FTM.Data.Properties.Resources.DeletePersonCommandString, shown), commands.UndoContext);
            Assert.Equal(CommandOwner.Person, step.Owner);
            Assert.Equal(id, step.OwnerId);
            commands.Undo();
            Assert.False(commands.CanUndo);
            Assert.Equal(name, new DataManager(_db).People.Get(id).Name.ToString());
        }

        // A birth date edited through IFact.Date, with no command open (as the fact editors set it), on the
        // reopened tree is one undo step; its Undo brings the old date back on the fact and on the person row.
        // Edit and Undo are run twice.
        [Fact]
        public void BirthDateEditIsOneUndoStepThatReachesThePersonRow()
        {
            var dm = Open(true);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(1900, null, null)), null));
            dm = Open(false);
            var commands = CommandManager.Current = new CommandManager();
            _db.TransactionCommandCreator = CommandTransaction.FactoryMethod;
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            var birth = ((IFactContainer)dm.People.Get(tom.ID)).Facts.FindAll(FactTypeID.Birth).Single();
            Func<string> row = () => _db.DbPersonManager.Get((int)tom.ID).BirthDate;
            string before = row();

            for (int i = 0; i < 2; i++)
            {
                birth.Date = Date.CreateInstance(SDNDate.Encode(1888, 7, 4));
                Assert.NotEqual(before, row());
                commands.Undo();
                Assert.False(commands.CanUndo);
                Assert.Equal(1900, ((IFactContainer)new DataManager(_db).People.Get(tom.ID)).Facts.FindAll(FactTypeID.Birth).Single().Date.Year);
                Assert.Equal(before, row());
            }
        }

        // A relative-hint command that is cancelled and then disposed (as the sticky-note tab does when the save
        // fails) leaves the command it was opened in open.
        [Fact]
        public void CancelledHintCommandLeavesTheOuterCommandOpen()
        {
            CommandManager.Current = new CommandManager();
            using (var outer = new CommandBoundary("outer"))
            {
                var hint = RelativeHintsCommandCreator.Create<CommandMarkHintDone>();
                hint.Cancel();
                hint.Dispose();
                Assert.Same(outer, CommandBoundary.Current);
            }
        }

        // A boundary that is cancelled inside its using block leaves the boundary it was opened in
        // open when the block disposes it.
        [Fact]
        public void CancelledBoundaryLeavesTheOuterBoundaryOpen()
        {
            CommandManager.Current = new CommandManager();
            using (var outer = new CommandBoundary("outer"))
            {
                using (var inner = new CommandBoundary("inner"))
                {
                    inner.Cancel();
                }
                Assert.Same(outer, CommandBoundary.Current);
            }
        }
    }
}
