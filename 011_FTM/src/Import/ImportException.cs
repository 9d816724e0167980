/*
 * Exception that carries an import failure category, which defaults to Unknown.
 */
using System;

namespace FTM.Import
{
    public class ImportException : Exception
    {
        public ImportExceptionType Type = ImportExceptionType.Unknown;

        public ImportException(ImportExceptionType type)
        {
            Type = type;
        }
    }
}
