/*
 * Runs the base sync export provider in-process and returns its result: GenerateProject hands back
 * the Project the run built, and GenerateDataFile returns the path of the objects file the run
 * wrote. Both set SyncManager, derive a zip name from the tree's file name, place that zip in the
 * shared temp directory, and then call InitExport and RunExport in that order.
 */
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using TaldaTor.Shared.Interfaces;
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace FTM.Export
{
    public class VeldaniaSyncExportGenerator : VeldaniaSyncExportProvider
    {
        private static XmlSerializer _xmlSerializer;
        public VeldaniaSyncExportGenerator()
        {
            IncludeGUID = true;

            // A configured MaxNonimageFilesize overrides the inherited limit, and a value that is
            // not a number makes Convert.ToInt64 throw, so construction fails.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxNonimageFilesize"]))
                _maxNonimageFilesize = Convert.ToInt64(ConfigurationManager.AppSettings["MaxNonimageFilesize"]);
        }

        public void ConfigForBulkExportTest()
        {
            _isIncrementalSync = false;
        }


        public Project GenerateProject(IDataService dataService, SyncManager syncManager)
        {
            GenerateProjectOnly = true;
            SyncManager = syncManager;
            var file = Utils.FindNextAvailableFileName(Path.GetDirectoryName(dataService.FileName), Utils.FileNameWithoutExtension(dataService.FileName), ".zip", "-");
            var exportPath = Path.Combine(FileUtils.SharedTempDirectory,Path.GetFileName(file));
            // The cast requires dataService to be a DataManager; any other IDataService
            // implementation throws InvalidCastException here.
            InitExport((DataManager)dataService, exportPath, false);
            RunExport();

            return Project;
        }

        public string GenerateDataFile(IDataService dataService, SyncManager syncManager)
        {
            SyncManager = syncManager;
            var file = Utils.FindNextAvailableFileName(Path.GetDirectoryName(dataService.FileName), Utils.FileNameWithoutExtension(dataService.FileName), ".zip", "-");
            var exportPath = Path.Combine(FileUtils.SharedTempDirectory, Path.GetFileName(file));
            InitExport((DataManager)dataService, exportPath, false);
            RunExport();
            ProjectDataFile = _objectsFile;
            return _objectsFile;
        }

        public string ProjectDataFile { get; set; }

    }
}
