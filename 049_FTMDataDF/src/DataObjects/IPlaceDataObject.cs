/*
 * Holds a place's name, display name and dates. It does not extend IDataObject.
 */
using System;

namespace FTM.Data.DF.DataObjects
{
    public interface IPlaceDataObject
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        DateTime CreateDate { get; set; }

        DateTime UpdateDate { get; set; }
    }
}
