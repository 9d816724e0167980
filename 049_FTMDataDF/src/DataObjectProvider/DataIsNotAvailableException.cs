/*
 * An exception type that adds no state or behaviour of its own to System.Exception; each of its
 * three constructors passes any message and inner exception unchanged to the matching base
 * constructor.
 */
namespace FTM.Data.DF.DataObjectProvider
{
    using System;

    public class DataIsNotAvailableException : System.Exception
        {
            /// <summary>
            /// Inherited
            /// </summary>
            public DataIsNotAvailableException() 
            {
            }

            /// <summary>
            /// Inherited
            /// </summary>
            public DataIsNotAvailableException(string message) : base(message)
            {
        }

            /// <summary>
            /// Inherited
            /// </summary>
            public DataIsNotAvailableException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }
}
