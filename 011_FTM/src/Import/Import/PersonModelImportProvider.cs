/*
 * Imports a JSON person-model file into the open database. The file is deserialized into a
 * Container when the provider is built, and that container is handed to a PM3toFtmMerge during
 * Import. The merger's per-item events are forwarded to the base class's progress notifications,
 * so the individuals, families, sources and media counts advance as the merge runs. After the
 * merge, the home and current person IDs are read back from database settings, and Cleanup repairs
 * relationships only when the import completed.
 */
using System.IO;

using FTM.Data.NextDB;
using FTM.Data.NextDB.Merge;
using FTM.Services;
using FTM.Services.FamilySearch;
using Fenbera.PersonModel;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using Newtonsoft.Json;
using Person = Fenbera.PersonModel.Person;
using MediaID = TaldaTor.Shared.Interfaces.MediaID;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import.Import
{
    public class PersonModelImportProvider : ImportProvider
    {
        private Container _container;
        private PM3toFtmMerge _merger = new PM3toFtmMerge();

        /// <summary>
        /// The file is read and parsed here, so a missing file or malformed JSON throws from the
        /// constructor rather than from Import.
        /// </summary>
        public PersonModelImportProvider(string fileToImport)
        {
            _performsPreProcess = true;
            _container = GetContainerFromFile(fileToImport);
            _merger.PersonProcessed += (sender, args2) => { NotifyIncrementedIndividuals(); };
            _merger.RelationshipProcessed += (sender, args2) => { NotifyIncrementedFamilies(); };
            _merger.SourceProcessed += (sender, args2) => { NotifyIncrementedSources(); };
            _merger.MediaProcessed += (sender, args2) => { NotifyIncrementedMedia(); };
        }

        protected override bool InitializeImport()
        {
            NotifyImportInitialized(GetImportPreviewInfo());

            return true;
        }

        public override ImportPreviewInfo GetImportPreviewInfo()
        {
            var result = new ImportPreviewInfo()
            {
                Title = ImportMode == ImportMode.Merge ? ImportStrings.MergeTitle : ImportStrings.ImportTitle
            };

            var labels = new System.Collections.Generic.List<string>(5);
            // Each label has four pipe-separated fields: a key, an empty field, the localized
            // caption and a starting count of 0.
            labels.Add($"inds||{ImportStrings.LabelIndividuals}|0");
            labels.Add($"fams||{ImportStrings.LabelFamilies}|0");
            labels.Add($"srcs||{ImportStrings.LabelSources}|0");

            result.Labels = labels.ToArray();

            return result;
        }

        protected override bool Import()
        {
            // The settings are read only after the merge, so the IDs reflect the database as it
            // stands once the container has been merged in.
            _merger.ImportContainer(_ftmDatabase, _container);

            var setting = _ftmDatabase.DbSettingsManager.Get("HomePerson");
            HomePersonId = setting.IntValue;
            setting = _ftmDatabase.DbSettingsManager.Get("CurrentPerson");
            CurrentPersonId = setting.IntValue;

            return true;
        }

        protected override void Close()
        {
        }

        public override ImportSummaryInfo GetImportSummaryInfo()
        {
            return new ImportSummaryInfo(_fileToImport, _databaseFilename, LogFilename, _numInds, _numFamilies, 
                _numMedia, _numSources, _numRecords, NumErrors, ImportTime, ImportTimeSpan);
        }

        public override void Cleanup(bool importComplete)
        {
            if (importComplete)
            {
                _ftmDatabase?.DbRelationshipManager?.FixRelationShips();
            }
        }

        private static Container GetContainerFromFile(string filename)
        {
            var settings = new JsonSerializerSettings();
            settings.Converters = new[] { new JsonFsPersonConverter() };
            var jsonSerializer = JsonSerializer.Create(settings);

            Container result = null;

            using (var sr = new StreamReader(filename, System.Text.Encoding.UTF8))
            using (var jsonTextReader = new JsonTextReader(new StringReader(sr.ReadToEnd())))
            {
                result = jsonSerializer.Deserialize<Container>(jsonTextReader);
            }

            return result;
        }
    }
}
