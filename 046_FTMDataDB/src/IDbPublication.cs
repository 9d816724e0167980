/*
 * A stored publication: category, type, name, numeric attributes and context, and XML content.
 */
using System;

namespace FTM.Data.DB
{
    public interface IDbPublication : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        #region Public Properties
        int Category { get; set; }
        string Type { get; set; }
        string Name { get; set; }
        int Attributes { get; set; }
        int Context { get; set; }
        int Size { get; }
        string Xml { get; set; }
        /// <summary>
        /// The new modifier hides the base CreateDate setter, so through this interface the date is
        /// read-only.
        /// </summary>
        new DateTime CreateDate { get; }
        DateTime ModifyDate { get; }
        #endregion
    }
}
