/*
 * SQL FACT_TYPE_LOCALIZE(typeId, fallback) returns the label of the default fact type for ids
 * below 1000. Otherwise, or when no label exists, it returns the second argument as text.
 */
using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "FACT_TYPE_LOCALIZE", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class FactTypeLocalizeFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {       
            var typeId = Convert.ToInt64(args[0]);

            if (typeId < 1000)
            {
                // When GetDefault returns null, the ?. yields null and the fallback text is used.
                var lablel =  FactTypeData.GetDefault((FactTypeID)typeId)?.Label;
                return lablel ?? args[1].ToString();
            }            
            return args[1].ToString();
        }
    }
}
