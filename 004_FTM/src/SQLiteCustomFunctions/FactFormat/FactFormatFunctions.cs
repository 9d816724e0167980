/*
 * Defines SQLite scalar functions that format fact columns inside SQL queries: date, name, place,
 * short place and text. Apart from the date function, each takes a GUID string as its first
 * argument and looks up a FormattingFunctionParameterBase in CustomFunctionParameterProvider. That
 * object keeps the last fact ID and its result, so a second call for the same fact returns the
 * stored result at once. The remaining arguments follow a fixed order of fact ID, incomplete flag,
 * then per-function columns. Most bad input makes these functions return null instead of raising
 * an SQL error.
 */
using System;
using System.Data.SQLite;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DF;
using FTM.Data.DB;

using FTM.Data.DF.Utils;

namespace FTM.SQLiteCustomFunctions.FactFormat
{
    /// <summary>
    /// FORMAT_FACT_DATE_SIMPLE takes one encoded date. Null, DBNull or whitespace input gives an
    /// empty string, because Convert.ToString returns "" for null and DBNull. If decoding throws,
    /// the raw text is returned unchanged.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_FACT_DATE_SIMPLE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class FactDateFormatSimpleFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            string result = string.Empty;

            if (args != null && args.Length == 1)
            {
                string factDateStr = Convert.ToString(args[0]);
                if (!string.IsNullOrWhiteSpace(factDateStr))
                {
                    try
                    {
                        result = DateExtensions.DecodeDate(factDateStr).ToString(Date.DefaultFormatter);
                    }
                    catch
                    {
                        result = factDateStr;
                    }
                }
            }

            return result;
        }
    }

    [SQLiteFunction(Name = "FORMAT_FACT_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
    public partial class FactNameFormatFunction : SQLiteFunction
    {
        /// <summary>
        /// Expects the GUID, fact ID, incomplete flag and raw name text, in that order. Only facts
        /// whose incomplete flag is 1 are formatted, and all others return null.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return null;
            }

            Guid guidParameter;
            if (!Guid.TryParse(args[0] as string, out guidParameter))
            {
                return null;
            }

            FormattingFunctionParameterBase functionParameter = CustomFunctionParameterProvider.Instance[guidParameter] as FormattingFunctionParameterBase;
            if (functionParameter == null)
            {
                return null;
            }

            // [ftm_fact].[ID]
            long? fid = null;
            // A value that cannot be converted, such as DBNull, which raises InvalidCastException,
            // leaves fid null, and the function then returns null.
            try { fid = Convert.ToInt64(args[1]); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { }

            // The cache holds a single entry, so it helps only when consecutive calls ask for the
            // same fact ID. A hit returns before the incomplete flag is checked.
            if (fid != null && fid == functionParameter.LastProccessedID)
            {
                return functionParameter.LastProccessedResult;
            }
            else if (fid == null)
            { // no caching possible 
                return null;
            }

            // [ftm_fact].[incomplete]
            long incomplete = 0;
            try { incomplete = Convert.ToInt64(args[2]); }
            catch (FormatException) { return null; }

            // For example, an incomplete value of 0 returns null here and does not touch the
            // cache.
            if (incomplete != 1)
            { // only incomplete names are handled here
                return null;
            }

            // FTMPerson.DefaultFormatInfo
            FormatInfo formatInfo = FtmPerson.GetDefaultFormatInfoForNameFact();
            string result = null;

            // The raw name string is wrapped in a proxy and formatted with the default name-fact
            // format info.
            PersonNameProxy personnprox = new PersonNameProxy(args[3] as string);
            try
            {
                result = formatInfo.Format(null, personnprox, null);
            }
            catch (NotImplementedException) { }

            // The result is stored even when formatting threw NotImplementedException and left it
            // null, so a repeated ID returns null from the cache.
            functionParameter.LastProccessedID = (long)fid;
            functionParameter.LastProccessedResult = result;

            return result;
        }
    }

    [SQLiteFunction(Name = "FORMAT_FACT_PLACE", Arguments = -1, FuncType = FunctionType.Scalar)]
    public partial class FactPlaceFormatFunction : SQLiteFunction
    {
        /// <summary>
        /// Expects the GUID, fact ID, incomplete flag, inactive place description, place ID,
        /// description and date, in that order. Only facts whose incomplete flag is not 1 are
        /// formatted, using the "p" format code.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return null;
            }

            Guid guidParameter;
            if (!Guid.TryParse(args[0] as string, out guidParameter))
            {
                return null;
            }

            FormattingFunctionParameterBase functionParameter = CustomFunctionParameterProvider.Instance[guidParameter] as FormattingFunctionParameterBase;
            if (functionParameter == null)
            {
                return null;
            }

            // [ftm_fact].[ID]
            long? fid = null;
            try { fid = Convert.ToInt64(args[1]); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { }

            if (fid != null && fid == functionParameter.LastProccessedID)
            {
                return functionParameter.LastProccessedResult;
            }
            else if (fid == null)
            { // no caching possible 
                return null;
            }

            // [ftm_fact].[incomplete]
            long incomplete = 0;
            try { incomplete = Convert.ToInt64(args[2]); }
            catch (FormatException) { return null; }

            if (incomplete == 1)
            { // only complete places are handled here
                return null;
            }

            string factDescriptionInactivePlaceDescription = args[3] as string; // may be null

            // [ftm_fact].[pid]
            long? pid = null;
            // A null or DBNull place ID leaves pid null, so the fact is formatted with no place
            // object.
            try { if ((args[4] != null) && (!DBNull.Value.Equals(args[4]))) { pid = Convert.ToInt64(args[4]); } }
            catch (FormatException) { return null; }

            string factDesc = (args[5] != null && !DBNull.Value.Equals(args[5])) ? args[5] as string : null;
            string factDate = (args[6] != null && !DBNull.Value.Equals(args[6])) ? args[6] as string : null;

            IPlace factPlace = null;
            if (pid != null)
            {
                // The place proxy carries the fact's date together with the place ID.
                factPlace = new PlaceProxy((long)pid, factDate);
            }

            IFact factIn = new FactProxy((long)fid, incomplete, factDescriptionInactivePlaceDescription, factDesc, factPlace);

            string result = null;

            FormatInfo factPlaceFormatInfo = FactFormatInfo.Default;

            // A NotImplementedException from the formatter leaves the result null, and that null
            // is still cached for this ID.
            try { result = factPlaceFormatInfo.Format("p", factIn, null); }
            catch (NotImplementedException) { }

            if (fid != null)
            {
                functionParameter.LastProccessedID = (long)fid;
                functionParameter.LastProccessedResult = result;
            }

            return result;
        }
    }

    [SQLiteFunction(Name = "FORMAT_FACT_PLACESHORT", Arguments = -1, FuncType = FunctionType.Scalar)]
    public partial class FactPlaceShortFormatFunction : SQLiteFunction
    {
        /// <summary>
        /// Identical to FORMAT_FACT_PLACE except for the format code, which is "psn" instead of
        /// "p". It takes the same seven arguments in the same order.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return null;
            }

            Guid guidParameter;
            if (!Guid.TryParse(args[0] as string, out guidParameter))
            {
                return null;
            }

            FormattingFunctionParameterBase functionParameter = CustomFunctionParameterProvider.Instance[guidParameter] as FormattingFunctionParameterBase;
            if (functionParameter == null)
            {
                return null;
            }

            // [ftm_fact].[ID]
            long? fid = null;
            try { fid = Convert.ToInt64(args[1]); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { }

            if (fid != null && fid == functionParameter.LastProccessedID)
            {
                return functionParameter.LastProccessedResult;
            }
            else if (fid == null)
            { // no caching possible 
                return null;
            }

            // [ftm_fact].[incomplete]
            long incomplete = 0;
            try { incomplete = Convert.ToInt64(args[2]); }
            catch (FormatException) { return null; }

            if (incomplete == 1)
            { // only complete places are handled here
                return null;
            }

            string factDescriptionInactivePlaceDescription = args[3] as string; // may be null

            // [ftm_fact].[pid]
            long? pid = null;
            try { if ((args[4] != null) && (!DBNull.Value.Equals(args[4]))) { pid = Convert.ToInt64(args[4]); } }
            catch (FormatException) { return null; }

            string factDesc = (args[5] != null && !DBNull.Value.Equals(args[5])) ? args[5] as string : null;
            string factDate = (args[6] != null && !DBNull.Value.Equals(args[6])) ? args[6] as string : null;

            IPlace factPlace = null;
            if (pid != null)
            {
                factPlace = new PlaceProxy((long)pid, factDate);
            }

            // Reuses the FactProxy type nested in FactPlaceFormatFunction, so both place functions
            // build the same fact shape.
            IFact factIn = new FactPlaceFormatFunction.FactProxy((long)fid, incomplete, factDescriptionInactivePlaceDescription, factDesc, factPlace);

            string result = null;

            FormatInfo factPlaceFormatInfo = FactFormatInfo.Default;

            try { result = factPlaceFormatInfo.Format("psn", factIn, null); }
            catch (NotImplementedException) { }

            if (fid != null)
            {
                functionParameter.LastProccessedID = (long)fid;
                functionParameter.LastProccessedResult = result;
            }

            return result;
        }
    }

    /// <summary>
    /// FORMAT_FACT_TEXT expects the GUID, fact ID, incomplete flag, inactive place description,
    /// place ID and description, in that order, with no date. Only facts whose incomplete flag is
    /// not 1 are formatted, using the "t" format code.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_FACT_TEXT", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class FactTextFormatFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return null;
            }

            Guid guidParameter;
            if (!Guid.TryParse(args[0] as string, out guidParameter))
            {
                return null;
            }

            FormattingFunctionParameterBase functionParameter = CustomFunctionParameterProvider.Instance[guidParameter] as FormattingFunctionParameterBase;
            if (functionParameter == null)
            {
                return null;
            }

            // [ftm_fact].[ID]
            long? fid = null;
            try { fid = Convert.ToInt64(args[1]); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { }

            if (fid != null && fid == functionParameter.LastProccessedID)
            {
                return functionParameter.LastProccessedResult;
            }
            else if (fid == null)
            { // no caching possible 
                return null;
            }

            // [ftm_fact].[incomplete]
            long incomplete = 0;
            try { incomplete = Convert.ToInt64(args[2]); }
            catch (FormatException) { return null; }

            if (incomplete == 1)
            { // only complete facts are handled here
                return null;
            }

            string factDescriptionInactivePlaceDescription = args[3] as string; // may be null

            // [ftm_fact].[pid]
            long? pid = null;
            try { if ((args[4] != null) && (!DBNull.Value.Equals(args[4]))) { pid = Convert.ToInt64(args[4]); } }
            catch (FormatException) { return null; }

            // Null and DBNull both become a null description.
            string factDescriptionDescription = (args[5] != null && !DBNull.Value.Equals(args[5])) ? args[5] as string : null;

            FormatInfo textFormatInfo = FactFormatInfo.Default;

            string result = null;
            // This FactProxy comes from FactDateFormatFunction and is given the raw place ID,
            // which may be null, instead of a place object.
            IFact factInput = new FactDateFormatFunction.FactProxy((long)fid, incomplete, factDescriptionInactivePlaceDescription, pid, factDescriptionDescription);
            try { result = textFormatInfo.Format("t", factInput, null); }
            catch (NotImplementedException) { }

            if (fid != null)
            {
                functionParameter.LastProccessedID = (long)fid;
                functionParameter.LastProccessedResult = result;
            }

            return result;
        }
    }
}
