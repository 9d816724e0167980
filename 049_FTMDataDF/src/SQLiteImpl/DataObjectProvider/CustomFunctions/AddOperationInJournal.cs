using System.Data.SQLite;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// ADD_OPERATION_IN_JOURNAL(recorded, added): the operation a journal row holds after another
    /// operation on the same object is added to it. Operations are OpearationType values
    /// (Insert 0, Delete 1, Update 2); NULL means nothing is recorded yet, and a NULL result means
    /// the row no longer records anything (an insert undone by a delete).
    /// </summary>
    [SQLiteFunction(Name = "ADD_OPERATION_IN_JOURNAL", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class AddOperationInJournal : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return null;
            }
            var result = Combine(ToOperation(args[0]), ToOperation(args[1]));
            return result.HasValue ? (object)(long)result.Value : null;
        }

        internal static OpearationType? ToOperation(object value)
        {
            if (value == null || value is System.DBNull)
            {
                return null;
            }
            return (OpearationType)System.Convert.ToInt32(value);
        }

        /// <summary>
        /// An insert stays an insert when updated and vanishes when deleted; a delete followed by
        /// an insert is an update; otherwise the later operation wins.
        /// </summary>
        internal static OpearationType? Combine(OpearationType? recorded, OpearationType? added)
        {
            if (!recorded.HasValue)
            {
                return added;
            }
            if (!added.HasValue)
            {
                return recorded;
            }
            switch (recorded.Value)
            {
                case OpearationType.Insert:
                    return added.Value == OpearationType.Delete ? (OpearationType?)null : OpearationType.Insert;
                case OpearationType.Delete:
                    return added.Value == OpearationType.Insert ? OpearationType.Update : OpearationType.Delete;
                default:
                    return added.Value == OpearationType.Delete ? OpearationType.Delete : OpearationType.Update;
            }
        }
    }
}
