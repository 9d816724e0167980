using System;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using TaldaTor.Shared;

namespace FTM.SQLiteCustomFunctions
{
    #region Predicate based on integer

    /// <summary>
    /// A user defined function that translates the predicate passed.
    /// 
    /// Use this function when performance might be an issue.  It caches the result
    /// 
    /// Formatter must be a <see cref="Predicate{T}"/> of int.
    /// </summary>
    [SQLiteFunction(Name = "PREDICATE_INT", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class PredicateIntFunction : SQLiteFunction
    {
        /// <summary>
        /// args[0] is a GUID string naming a registered parameter. The columns listed in
        /// SentColumnsOrderedList follow in that order, so column i is at args[i + 1].
        /// </summary>
        public override object Invoke(object[] args)
        {
            if ((args == null) || (args.Length < 2))
            {
                return(null);
            }
            Guid guid;
            if (!Guid.TryParse(args[0] as string, out guid))
            {
                return(null); //internal error
            }
            FormattingFunctionParameter paramDescription = CustomFunctionParameterProvider.Instance[guid] as FormattingFunctionParameter;
            if (paramDescription == null)
            {
                return(null); //internal error
            }

            // There must be one argument for each listed column, plus the GUID.
            if (args.Length < (paramDescription.SentColumnsOrderedList.Count + 1))
            {
                return(null);
            }

            // If no ID column is listed, index is -1 and args[0] (the GUID string) is read
            // instead.
            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase)); //ensure exists
            long? id = null;
            try
            {
                id = Convert.ToInt64(args[index + 1]);
            }
            catch(Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                //intentionally ignored
            }
            
                
            // Only the previous row's ID is remembered per parameter, so this saves work only when
            // rows with the same ID come one after another.
            if (id.HasValue)
            {
                //same row as last time, reuse the cached result
                if (id.Value == paramDescription.LastProccessedID)
                {
                    return (paramDescription.LastProccessedResult);
                }
            }

            var pred = paramDescription.Parameter as Predicate<int>;

            //result
            bool result = false;

            if (id.HasValue)
            {
                // A missing Parameter, or one that is not a Predicate<int>, yields false.
                result = (pred != null) ? pred((int)id.Value) : false;
            }

            if (id.HasValue)
            {
                // Rows without a usable ID are never cached, so the previous entry stays in place.
                paramDescription.LastProccessedID = id.Value;
                paramDescription.LastProccessedResult = result; //BOX
            }

            return (result);
        }
    }

    #endregion
}
