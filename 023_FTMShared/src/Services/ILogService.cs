/*
 * Logs an exception object.
 */
using System;

namespace FTM.Shared.Services
{
    public interface ILogService
    {
        void WriteException(Exception ex);
    }
}
