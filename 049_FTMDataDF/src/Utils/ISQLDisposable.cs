/*
 * A cleanup hook that is given the SQLiteConnection to release resources against.
 */
using System.Data.SQLite;
using System.Xml.Serialization;

namespace FTM.Data.DF.Utils
{
    internal interface ISQLDisposable
    {
        void Dispose(SQLiteConnection conn);
    }
}
