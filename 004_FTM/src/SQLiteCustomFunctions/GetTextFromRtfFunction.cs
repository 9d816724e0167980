/*
 * SQL GetTextFromRtf(value) converts RTF to plain text. It returns the input unchanged when the
 * input is blank or when the conversion throws.
 */
using TaldaTor.Shared.Data;
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "GetTextFromRtf", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class GetTextFromRtfFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {            
            var rtf = Convert.ToString(args[0]);
            // Null, empty and whitespace inputs come back as they are, without calling the
            // converter.
            if(string.IsNullOrWhiteSpace(rtf))
                return rtf;

            var text = rtf;
            try
            {
                text = RtfUtils.RtfToText(rtf, false);
            }
            catch
            {
                text = rtf;
            }
            return text;
        }
    }
}
