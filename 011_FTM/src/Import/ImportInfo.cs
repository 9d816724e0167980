using System;

namespace FTM.Import
{
    /// <summary>
    /// What the progress window shows before an import or export starts: its title, the length
    /// of the progress bar and the counter labels, each "key|link|text|start count".
    /// </summary>
    public class ImportPreviewInfo
    {
        public string Title { get; set; }

        public int Maximum { get; set; }

        public string[] Labels { get; set; }
    }

    /// <summary>
    /// The counts and timing of a finished import or export.
    /// </summary>
    public class ImportSummaryInfo
    {
        public ImportSummaryInfo(string fileToImport, string databaseFilename, string logFilename,
            int numIndividuals, int numFamilies, int numMedia, int numSources, int numRecords, int numErrors,
            double importTime, TimeSpan importTimeSpan)
        {
            FileToImport = fileToImport;
            DatabaseFilename = databaseFilename;
            LogFilename = logFilename;
            NumIndividuals = numIndividuals;
            NumFamilies = numFamilies;
            NumMedia = numMedia;
            NumSources = numSources;
            NumRecords = numRecords;
            NumErrors = numErrors;
            ImportTime = importTime;
            ImportTimeSpan = importTimeSpan;
        }

        public string FileToImport { get; }
        public string DatabaseFilename { get; }
        public string LogFilename { get; }
        public int NumIndividuals { get; }
        public int NumFamilies { get; }
        public int NumMedia { get; }
        public int NumSources { get; }
        public int NumRecords { get; }
        public int NumErrors { get; }
        public double ImportTime { get; }
        public TimeSpan ImportTimeSpan { get; }
    }
}
