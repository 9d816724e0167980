/*
 * Analyzes an open database or a file by name, returning a long; reports progress and can be
 * cancelled.
 */
using System;
using System.ComponentModel;

namespace FTM.Data.DB
{
    public interface IDbAnalyzer
    {
        long Analyze(IFtmFileDatabase storage);
        long Analyze(String filename);
        void Cancel();

        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }
}
