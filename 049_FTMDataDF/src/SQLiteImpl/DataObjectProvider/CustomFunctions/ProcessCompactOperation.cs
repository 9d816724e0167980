using System.Data.SQLite;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// PROCESS_COMPACT_OPERATION(operation): aggregate that compacts the operations of one object,
    /// taken in row order, into the single operation they amount to, by the rule of
    /// ADD_OPERATION_IN_JOURNAL. NULL when they cancel out (an insert later deleted).
    /// </summary>
    [SQLiteFunction(Name = "PROCESS_COMPACT_OPERATION", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class ProcessCompactOperation : SQLiteFunction
    {
        private sealed class State
        {
            public OpearationType? Operation;
        }

        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            var state = contextData as State ?? new State();
            contextData = state;
            if (args == null || args.Length != 1)
            {
                return;
            }
            var added = AddOperationInJournal.ToOperation(args[0]);
            // The first operation starts the sequence; an object inserted and deleted may be
            // inserted again, so a cancelled state takes the next operation as a new start.
            state.Operation = stepNumber == 1 ? added : AddOperationInJournal.Combine(state.Operation, added);
        }

        public override object Final(object contextData)
        {
            var operation = (contextData as State)?.Operation;
            return operation.HasValue ? (object)(long)operation.Value : null;
        }
    }
}
