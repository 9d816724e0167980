using System;
using System.Runtime.CompilerServices;

namespace ImportHelper
{
    /// <summary>
    /// ImportHelper.exe "input file" "header file" "person file" "relationship file": parses a file
    /// of another genealogy program through the import library and writes the three "::--::" line
    /// files the XML import provider replays. Empty or missing output paths fall back to files
    /// beside the program named after the input.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 1)
                return;

            Import(args);

            // The worker closes its writers itself; collecting it only runs any finalizer left.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Import(string[] args)
        {
            ImportWorker worker = new ImportWorker(args[0],
                args.Length > 1 ? args[1] : null,
                args.Length > 2 ? args[2] : null,
                args.Length > 3 ? args[3] : null);
            worker.Run();
        }
    }
}
