using System;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// Progress of a long process: the step text, the count processed so far, the total and the
    /// progress bar style (Marquee when the total is not known).
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        public ProcessEventArgs(string processText)
            : this(processText, 0, 0)
        {
        }

        public ProcessEventArgs(int processedCount)
            : this(null, processedCount, 0)
        {
        }

        public ProcessEventArgs(string processText, int minValue, int maxValue)
            : this(processText, minValue, maxValue, ProgressBarStyle.Blocks)
        {
        }

        public ProcessEventArgs(string processText, int minValue, int maxValue, ProgressBarStyle progressStyle)
        {
            ProcessText = processText;
            ProcessedCount = minValue;
            TotalCount = maxValue;
            ProgressStyle = progressStyle;
        }

        public string ProcessText { get; }

        public int ProcessedCount { get; }

        public int TotalCount { get; }

        public ProgressBarStyle ProgressStyle { get; }
    }
}
