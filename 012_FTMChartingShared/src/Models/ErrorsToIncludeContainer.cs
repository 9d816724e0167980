using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Which date and name errors the data errors report lists: each known error with its
    /// on/off flag.
    /// </summary>
    public class ErrorsToIncludeContainer : ICloneable
    {
        public Dictionary<DataChecker.ImprobableDate, bool> DateErrors { get; set; } = new Dictionary<DataChecker.ImprobableDate, bool>();

        public Dictionary<DataChecker.ImprobableName, bool> NameErrors { get; set; } = new Dictionary<DataChecker.ImprobableName, bool>();

        public IEnumerable<DataChecker.ImprobableDate> IncludedDateErrors
        {
            get { return DateErrors.Where(p => p.Value).Select(p => p.Key); }
        }

        public IEnumerable<DataChecker.ImprobableName> IncludedNameErrors
        {
            get { return NameErrors.Where(p => p.Value).Select(p => p.Key); }
        }

        /// <summary>
        /// Every single date and name error, each switched on.
        /// </summary>
        public static ErrorsToIncludeContainer GetAllErrorsToInclude()
        {
            var container = new ErrorsToIncludeContainer();
            foreach (DataChecker.ImprobableDate date in SingleFlags<DataChecker.ImprobableDate>(DataChecker.ImprobableDate.All))
                container.DateErrors[date] = true;
            foreach (DataChecker.ImprobableName name in SingleFlags<DataChecker.ImprobableName>(null))
                container.NameErrors[name] = true;
            return container;
        }

        public object Clone()
        {
            return new ErrorsToIncludeContainer
            {
                DateErrors = new Dictionary<DataChecker.ImprobableDate, bool>(DateErrors),
                NameErrors = new Dictionary<DataChecker.ImprobableName, bool>(NameErrors)
            };
        }

        /// <summary>
        /// The enum's one-bit values (inside mask when given), in declared order.
        /// </summary>
        internal static IEnumerable<T> SingleFlags<T>(T? mask) where T : struct
        {
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                long bits = Convert.ToInt64(value);
                if (bits == 0 || (bits & (bits - 1)) != 0)
                    continue;
                if (mask.HasValue && (Convert.ToInt64(mask.Value) & bits) == 0)
                    continue;
                yield return value;
            }
        }
    }
}
