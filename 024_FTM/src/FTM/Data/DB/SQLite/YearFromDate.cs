/*
 * Registers YEAR_FROM_DATE, which decodes a text date and returns its year. Non-text input and
 * undecodable dates give SDNDate.MaxYear, and a wrong argument count gives NULL.
 */
using System.Data.SQLite;
using TaldaTor.Shared;
using FTM.Data.DB;

namespace FTM.Data.DB.SQLite;

[SQLiteFunction(Name = "YEAR_FROM_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
public class YearFromDate : SQLiteFunction
{
    public override object Invoke(object[] args)
    {
        if (args == null || args.Length != 1)
        {
            return null;
        }

        // SQL NULL and numeric values also reach this branch and yield MaxYear.
        if (args[0] is not string text)
        {
            return SDNDate.MaxYear;
        }

        var date = text.DecodeDate();
        return date?.Year ?? SDNDate.MaxYear;
    }
}
