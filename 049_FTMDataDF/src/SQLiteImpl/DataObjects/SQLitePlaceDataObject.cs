/*
 * Plain settable holder implementing IPlaceDataObject: two dates, a name and a display name, with
 * no logic.
 */
using FTM.Data.DF.DataObjects;
using System;

namespace FTM.Data.DF.SQLiteImpl.DataObjects
{
    internal class SQLitePlaceDataObject : IPlaceDataObject
    {
        public DateTime CreateDate { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public DateTime UpdateDate { get; set; }
    }
}
