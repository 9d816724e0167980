using FTM.Data.DB;
using FTM.Shared.Commands;

namespace FTM.Data.Commands
{
    /// <summary>
    /// One committed write of the open file (an insert, a save or a removal of a record) as an
    /// undoable command. The write has already happened when the database makes it, so only
    /// undo and redo run it: undo puts the row back as it was before, redo as it was after.
    /// </summary>
#pragma warning disable 618 // IDbDataObject.Data is the row the database writes
    public class CommandTransaction : FTMCommand
    {
        private readonly IFtmDatabase _db;
        private readonly IDbDataObject _record;
        private readonly object[] _before;
        private readonly object[] _after;

        /// <summary>
        /// The database's TransactionCommandCreator: before is null for an insert, after is null for
        /// a removal.
        /// </summary>
        public static FTMCommand FactoryMethod(IFtmDatabase db, IDbDataObject record, object[] before, object[] after)
        {
            return new CommandTransaction(db, record, before, after);
        }

        public CommandTransaction(IFtmDatabase db, IDbDataObject record, object[] before, object[] after)
        {
            _db = db;
            _record = record;
            _before = before;
            _after = after;
        }

        protected override void DoExecute()
        {
            Write(_after, _before);
        }

        protected override void DoUnexecute()
        {
            Write(_before, _after);
        }

        /// <summary>
        /// Brings the record from the current row to row: removes it when row is null, inserts it
        /// again when it was removed, else saves row over it keeping the stored times.
        /// </summary>
        private void Write(object[] row, object[] current)
        {
            if (row == null)
            {
                _db.Remove(_record);
                return;
            }
            _record.Data = row;
            if (current == null)
                _db.Insert(_record);
            else
                _record.SaveWithoutTimeStamp();
        }
    }
#pragma warning restore 618
}
