/*
 * Formats a fact's date for SQL queries through the scalar FORMAT_FACT_DATE function. The first
 * argument is a GUID string used as a key into CustomFunctionParameterProvider. That lookup yields
 * a FormattingFunctionParameterBase, which also keeps a one-row cache holding the last ID and its
 * result. The remaining positional arguments are the row ID, date type, description, source object
 * ID and place name. They are packed into a FactProxy, formatted by FactFormatInfo.Default, and
 * the result is cached before it is returned.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using TaldaTor.Shared;

namespace FTM.SQLiteCustomFunctions.FactFormat
{
    #region Date fact formatting

    /// <summary>
    /// A user defined FORMAT_FACT_DATE function.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_FACT_DATE", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal partial class FactDateFormatFunction:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if ((args == null) || (args.Length < 2))
            {
                return(null);
            }
            Guid guid;
            if(!Guid.TryParse(args[0] as string, out guid))
            {
                return(null); //internal error
            }
            var paramDescription = CustomFunctionParameterProvider.Instance[guid] as FormattingFunctionParameterBase;
            if (paramDescription == null)
            {
                return(null); //internal error
            }

            long? id = null;
            try
            {
                // A DBNull or non-numeric ID leaves id null, so the call returns null below
                // without touching the cache.
                id = Convert.ToInt64(args[1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                //intentionally ignored
            }

            if (id.HasValue)
            {
                //same row as last time, reuse the cached result
                if (id.Value == paramDescription.LastProccessedID)
                {
                    return (paramDescription.LastProccessedResult);
                }
                
            }

            if (!id.HasValue)
            {
                return (null);
            }

            //At least three if we follow the pattern.
            long dateType = 0;
            try
            {
                // Only a FormatException turns into a null result here; any other conversion
                // exception propagates to SQLite.
                dateType = Convert.ToInt64(args[2]);
            }
            catch (FormatException)
            {
                return(null);
            }

            // Date type 1 yields null and, like the other early returns, skips the cache update,
            // so the next call for the same row runs the whole method again.
            if (dateType == 1)
            {
                return(null);
            }

            var description = args[3] as string;

            int? sourceObjectID = null;
            try
            {
                if ((args[4] != null) && !DBNull.Value.Equals(args[4]))
                {
                    sourceObjectID = Convert.ToInt32(args[4]);
                }
            }
            catch (FormatException)
            {
                return(null);
            }

            var placeName = ((args[5] != null) && !DBNull.Value.Equals(args[5])) ? args[5] as string : null;

            var formatInfo = FactFormatInfo.Default;
            string result = null;
            var proxy = new FactProxy(id.Value, dateType, description, sourceObjectID, placeName);
            try
            {
                // A NotImplementedException from the formatter leaves result null, and that null
                // is still cached for this ID.
                result = formatInfo.Format("d", proxy, null);
            }
            catch(NotImplementedException)
            {
                //Ignore we have a problem.
            }

            if (id.HasValue)
            {
                paramDescription.LastProccessedID = id.Value;   //BOXES
                paramDescription.LastProccessedResult = result; //BOX
            }
            return (result);
        }
    }

    #endregion
}
