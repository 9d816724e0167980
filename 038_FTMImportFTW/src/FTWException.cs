/*
 * Exception with no message or data; its type alone signals failure.
 */
using System;

namespace FTM.Import.FTW
{
    public class FTWException : Exception
    {
        public FTWException()
        {
        }
    }
}
