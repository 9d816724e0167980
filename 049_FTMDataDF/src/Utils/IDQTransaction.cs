/*
 * A transaction handle that is committed or rolled back, and is IDisposable so callers can scope
 * it with using.
 */
using System;

namespace FTM.Data.DF.Utils
{
    public interface IDQTransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }
}
