/*
 * Supplies the current UTC time as an injectable dependency.
 */
using System;

namespace FTM.Shared {
    public interface IDateTimeProvider {
        DateTime CurrentUTC { get; }
    }
}
