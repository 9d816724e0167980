/*
 * Registers a SQLite scalar function named FORMAT_FACT_DATE that accepts any number of arguments,
 * and defines light IFact and IPlace implementations built from plain values. FactProxy keeps a
 * fact id, a type id, the text, an optional decoded date and an optional PlaceProxy. PlaceProxy
 * holds and exposes only a place id. The Date and Place setters ignore assignments, while the
 * other unsupported members throw NotImplementedException.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions.FactFormat
{
    [SQLiteFunction(Name = "FORMAT_FACT_DATE", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal partial class FactDateFormatFunction : SQLiteFunction
    {
        #region Internal Classes

        internal partial class FactProxy : IFact
        {
            public FactProxy(long factId, long factTypeId, string text, long? placeId, string date)
            {
                _id = factId;
                _factTypeId = factTypeId;
                _text = text;
                // A null placeId leaves Place null; otherwise the place carries only its id, so
                // any member other than ID throws.
                if (placeId.HasValue)
                {
                    _place = new PlaceProxy(placeId.Value);
                }
                // A null date leaves Date null; a non-null string is decoded once, here, so any
                // exception from DecodeDate surfaces from the constructor, not from Date.
                if (date != null)
                {
                    _date = date.DecodeDate();
                }
            }

            #region IFact Members

            /// <summary>
            /// Null when the constructor got no date string.
            /// </summary>
            public IDate Date
            {
                get
                {
                    return _date;
                }
                // Assignments are silently discarded rather than throwing, so Date keeps the value
                // decoded in the constructor.
                set
                {
                }
            }

            public TaldaTor.Shared.FormatInfo Formatter
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public bool IsPreferred
            {
                get
                {
                    // IsPreferred, HasAttachments and IsPrivate have no backing data and throw
                    // when read.
                    throw new NotImplementedException();
                }
            }

            public bool HasAttachments
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public FactID ID
            {
                get
                {
                    // Narrows the long id to int before converting it to FactID; ids outside int
                    // range lose their value or throw, depending on overflow checking.
                    return (FactID)(int)_id;
                }
            }

            public bool IsPrivate
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public IPlace Place
            {
                get
                {
                    return _place;
                }
                // As with Date, setting Place is ignored instead of throwing.
                set
                {
                }
            }

            public string Text
            {
                get
                {
                    return _text;
                }
                set
                {
                    // Unlike Date and Place, setting Text throws.
                    throw new NotImplementedException();
                }
            }

            public IFactType Type
            {
                get
                {
                    // The stored type id is not turned into an IFactType; reading Type throws.
                    throw new NotImplementedException();
                }
            }

            #endregion

            #region IEquatable<IFact> Members

            public bool Equals(IFact other)
            {
                // Equals throws, so facts of this type cannot be compared.
                throw new NotImplementedException();
            }

            #endregion

            #region IFormattable Members

            public string ToString(IFormatProvider formatProvider)
            {
                throw new NotImplementedException();
            }

            #endregion

            public string ToString(string format)
            {
                throw new NotImplementedException();
            }

            public string ToString(string format, IFormatProvider formatProvider)
            {
                throw new NotImplementedException();
            }
        }

        internal partial class PlaceProxy : IPlace
        {
            #region IPlace Members

            /// <summary>
            /// Holds only the place id; every other IPlace member throws.
            /// </summary>
            public PlaceProxy(long id)
            {
                _id = id;
            }

            public int? Code
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public string DisplayName
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public TaldaTor.Shared.FormatInfo Formatter
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public TaldaTor.Shared.Interfaces.PlaceID ID
            {
                get
                {
                    // Uses the same long-to-int narrowing as FactProxy.ID.
                    return (PlaceID)(int)_id;
                }
            }

            public float? Latitude
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public float? Longitude
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public IPlaceName Name
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            #endregion

            #region IComparable<IPlace> Members

            public int CompareTo(IPlace other)
            {
                // CompareTo throws, so sorting these places fails as soon as a comparison is made.
                throw new NotImplementedException();
            }

            #endregion

            public string ToString(IFormatProvider formatProvider)
            {
                // None of the ToString overloads formats a place; all of them throw.
                throw new NotImplementedException();
            }

            public string ToString(string format)
            {
                throw new NotImplementedException();
            }

            public string ToString(string format, IFormatProvider formatProvider)
            {
                throw new NotImplementedException();
            }
        }

        #endregion Internal Classes
    }
}
