/*
 * SQL PERSON_FULL_NAME_FROM_AKA(text) parses the text as a person name and returns it formatted
 * with the G pattern. Blank input is returned unchanged.
 */
using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "PERSON_FULL_NAME_FROM_AKA", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class PersonFullNameFromAka : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {            
            var akaName = Convert.ToString(args[0]);
            if (string.IsNullOrWhiteSpace(akaName))
                return akaName;

            var nameAuthority = new NameAuthority();
            // A no-op handler is attached to ParseFailure, and ParseName's result is formatted
            // whatever that event reports.
            nameAuthority.ParseFailure += (sender, e) => { };

            return ((IFormattableEx)nameAuthority.ParseName(akaName))
                .ToString("G");
        }
    }
}
