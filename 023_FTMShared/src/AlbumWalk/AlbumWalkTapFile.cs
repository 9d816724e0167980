using System;
using System.Collections;
#if !__MOBILE__
using System.Windows.Forms;
#endif
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FTM.Shared.AlbumWalk.SerializationModels;
using FTM.Shared.AlbumWalk.Interfaces;
using ICSharpCode.SharpZipLib.Zip;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace FTM.Shared.AlbumWalk
{
    public class AlbumWalkTapFile : IAlbumWalkTapFile, IAlbumWalkTapFileBackup, IDisposable, IIsDisposed
    {
        public const string AWJsonDataFileName = "Data.json";
        public const string ImageFileName = "image";
        public const string BgAudioFileName = "backgroundMusic";
        public const string SpotFileNamePrefix = "spot_";
        public const string PersonFileNamePrefix = "person_";
        public const string ObjectFileNamePrefix = "object_";
        public const string ThumbnailFileName = "thumbnail";
        public const string BackupImageFileNameSuffix = "_backup";
        public const string NewFileNameSuffix = "_new";

        private readonly string _tapFilePath;
        private readonly string _extractedTapDirectory;
        private readonly string _dataJsonFilePath;
        private readonly IEnumerable<string> _extractedFiles;
        private readonly object _fileLock = new object();
        private readonly Dictionary<string, string> _spotAudioFilePaths = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _audioFragmentFilePaths = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _spotTranscriptionsFilePaths = new Dictionary<string, string>();
        private AWTapDataJSON _tapData;

        bool IIsDisposed.IsDisposed => _isDisposed;
        private bool _isDisposed;

        private readonly Func<Guid[], IDictionary<Guid, IPerson>> _getPersonByGuid;

        public event EventHandler<IAWTapSpot> SoundSpotChanged;

        public static string AWTapResourcesPath => Path.Combine(FileUtils.TempDirectory, "AWTapResourcesPath");

        public static string AWTapBGMusicPath => Path.Combine(Directory.GetCurrentDirectory(), "Music");

        public AlbumWalkTapFile(string tapFilePath
            , IAlbumWalkSpotChangeAggregator spotChangeAggregator
            , IAWTapAlbum album = null
            , IReadOnlyList<Task<IAlbumWalkTapFile>> albumStoriesLazy = null
            , int indexInAlbum = 0
            , Func<Guid[], IDictionary<Guid, IPerson>> getPersonByGuid = null
            )
        {
            if (!tapFilePath.IsTap())
                throw new ArgumentException(tapFilePath + " is not a AlbumWalk TAP file type", nameof(tapFilePath));
            this._tapFilePath = tapFilePath;
            SpotChangeAggregator = spotChangeAggregator;
            _getPersonByGuid = getPersonByGuid;
            this.Album = album;
            this.AlbumStoriesLazy = albumStoriesLazy;
            IndexInAlbum = indexInAlbum;
            var tapFileNameWithoutExtension = FileUtils.GetFileNameWithoutExtension(_tapFilePath);
            this._extractedTapDirectory =
                Path.Combine(
                    AWTapResourcesPath,
                    tapFileNameWithoutExtension.Replace(' ', '_') + $"_{Guid.NewGuid()}");
            this._dataJsonFilePath = Path.Combine(_extractedTapDirectory, AWJsonDataFileName);

            this.Clear();

            try
            {
                this.ExtractTap();
                if (Directory.Exists(_extractedTapDirectory))
                {
                    _extractedFiles = Directory.GetFiles(_extractedTapDirectory);
                    if (InitTapDataFromDataFile())
                    {
                        this.InitTapSpotsAudioFilePathes();
                        this.InitTapSpotsAudioFragmentFilePaths();
                        this.InitBackgroundFilePath();
                        this.InitImageFilePath();
                        this.InitBackupImageFilePath();
                        this.InitTapSpotsTranscription();
                    }
                }
            }
            catch
            {
                /*ignored*/
            }
        }
        
        private void Clear()
        {
            try
            {
                lock (_fileLock)
                {
                    if (!string.IsNullOrWhiteSpace(_extractedTapDirectory) && Directory.Exists(_extractedTapDirectory))
                    {
                        Directory.Delete(_extractedTapDirectory, true);
                    }
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        private void ExtractTap()
        {
            var fastZip = new FastZip();
            ZipStrings.UseUnicode = true;
            fastZip.ExtractZip(_tapFilePath, _extractedTapDirectory, null);
        }

        private bool InitTapDataFromDataFile()
        {
            try
            {
                string dataJsonString;
                using (var fileStream = new FileStream(_dataJsonFilePath, FileMode.Open, FileAccess.Read))
                using (var sr = new StreamReader(fileStream))
                {
                    dataJsonString = sr.ReadToEnd();
                }

                _tapData = JsonConvert.DeserializeObject<AWTapDataJSON>(dataJsonString);
                if (_tapData?.TapFile?.Spots?.Any() ?? false)
                {
                    foreach (var awTapSpot in _tapData.TapFile.Spots.OfType<AWTapSpot>())
                    {
                        awTapSpot.DataJson = _tapData;
                    }
                }

                if (_tapData?.Persons?.Any() ?? false)
                {
                    foreach (var awTapPerson in _tapData.Persons.OfType<AWTapPerson>())
                    {
                        awTapPerson.GetPersonByGuidFunc = _getPersonByGuid;
                    }
                }

                return _tapData?.TapFile != null;
            }
            catch (Exception)
            {
                /*ignored*/
            }

            return false;
        }

        private void InitTapSpotsAudioFilePathes()
        {
            if (TapData?.TapFile?.Spots == null)
                return;
            if (!Directory.Exists(_extractedTapDirectory))
                return;
            foreach (var spot in TapData.TapFile.Spots)
            {
                if (spot == null)
                    continue;

                var audioFile = _extractedFiles
                    .Where(f => ImageUtils.IsAwalkAudio(f, true))
                    .FirstOrDefault(a => string.Compare(SpotFileNamePrefix + spot.Id,
                        Path.GetFileNameWithoutExtension(a), StringComparison.OrdinalIgnoreCase) == 0);
                if (!string.IsNullOrWhiteSpace(audioFile))
                {
                    _spotAudioFilePaths.Add(spot.Id, audioFile);
                }
            }
        }

        private void InitTapSpotsAudioFragmentFilePaths()
        {
            if (TapData?.TapFile?.Spots == null)
                return;
            if (!Directory.Exists(_extractedTapDirectory))
                return;
            foreach (var spot in TapData.TapFile.Spots)
            {
                if (spot?.MediaFragments == null)
                    continue;

                foreach (var audioFragment in spot.MediaFragments)
                {
                    var audioFile = _extractedFiles
                        .Where(f => ImageUtils.IsAwalkAudio(f, true))
                        .FirstOrDefault(a => a.Contains(audioFragment.FileName));
                    if (!string.IsNullOrWhiteSpace(audioFile))
                    {
                        _audioFragmentFilePaths.Add(audioFragment.Id, audioFile);
                    }
                }
            }
        }
        
        public static bool UseMediaFileExtensions => true;

        /// <summary>
        /// Map JSON bg music name to small music
        /// </summary>
        public static readonly IDictionary<string, string> MappedBgMusicNames = new Dictionary<string, string>
        {
            {"Old Ship", Path.Combine(AWTapBGMusicPath, "ANW3132_07_Old-Ship.mp3")},
            {"Dreamville", Path.Combine(AWTapBGMusicPath, "ANW1551_03_Dreamsville.mp3")},
            {"Home and Hearth", Path.Combine(AWTapBGMusicPath, "ANW3132_05_Home-And-Hearth.mp3")},
            {"Yearn 4", Path.Combine(AWTapBGMusicPath, "ANW2071_08_Yearn.mp3")},
            {"Fallen Heroes", Path.Combine(AWTapBGMusicPath, "ANW2071_02_Fallen-Heroes.mp3")},
            {"Valse Astoria", Path.Combine(AWTapBGMusicPath, "ANW1821_06_Valse-Astoria.mp3")},
        };

        private void InitBackgroundFilePath()
        {
            if (TapData?.TapFile == null)
                return;
            if (!Directory.Exists(_extractedTapDirectory))
                return;

            var bgTitle = TapData?.TapFile?.BackgroundMusic?.Name;
            if (!string.IsNullOrWhiteSpace(bgTitle) &&
                MappedBgMusicNames.TryGetValue(bgTitle, out var mappedBgPath))
            {
                BackgroundAudioFilePath = mappedBgPath;
            }

            this.BackgroundAudioFilePath ??= _extractedFiles
                .Select(a => (a, Path.GetFileNameWithoutExtension(a)))
                .Where(a => string.Compare(BgAudioFileName, a.Item2, StringComparison.OrdinalIgnoreCase) == 0 && ImageUtils.IsAwalkAudio(a.Item1, true))
                .FirstOrDefault().Item1;
        }

        private void InitImageFilePath()
        {
            if (TapData?.TapFile == null)
                return;
            if (!Directory.Exists(_extractedTapDirectory))
                return;

            this.ImageFilePath = _extractedFiles
                .Select(a => (a, Path.GetFileNameWithoutExtension(a)))
                .Where(a => string.Compare(ImageFileName, a.Item2, StringComparison.OrdinalIgnoreCase) == 0 && a.Item1.IsAWalkImage())
                .FirstOrDefault().Item1;
        }

        private void InitBackupImageFilePath()
        {
            var backupFileName = Path.GetFileNameWithoutExtension(this.ImageFilePath) + BackupImageFileNameSuffix;
            BackupStoryImageFilePath = _extractedFiles
                .Select(a => (a, Path.GetFileNameWithoutExtension(a)))
                .Where(a => string.Compare(backupFileName, a.Item2, StringComparison.OrdinalIgnoreCase) == 0 && a.Item1.IsAWalkImage())
                .FirstOrDefault().Item1;
            HasBackup = BackupStoryImageFilePath.Exists();
        }

        private void InitTapSpotsTranscription()
        {
            if (TapData?.TapFile?.Spots == null)
                return;
            if (!Directory.Exists(_extractedTapDirectory))
                return;
            foreach (var spot in TapData.TapFile.Spots)
            {
                if (spot == null)
                    continue;

                var audioFile = _extractedFiles
                    .Where(a => ImageUtils.IsAwalkTranscription(a, true))
                    .FirstOrDefault(a => string.Compare(spot.TranscriptionFilename.GetFileNameWithoutExtension(),
                        Path.GetFileNameWithoutExtension(a), StringComparison.OrdinalIgnoreCase) == 0);
                if (!string.IsNullOrWhiteSpace(audioFile))
                {
                    _spotTranscriptionsFilePaths.Add(spot.Id, audioFile);
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return
                    _tapFilePath.Exists() &&
                    !string.IsNullOrWhiteSpace(_extractedTapDirectory) &&
                    Directory.Exists(_extractedTapDirectory) &&
                    ImageFilePath.Exists() &&
                    TapData?.Version == CurrentTAPSpecificationSupportVersion;
            }
        }

        public static string CurrentTAPSpecificationSupportVersion = "0";

        #region IAlbumWalkTapFile

        public bool AutoPlay { get; set; }
        public IAlbumWalkSpotChangeAggregator SpotChangeAggregator { get; }

        public IAWTapAlbum Album { get; }

        public IReadOnlyList<Task<IAlbumWalkTapFile>> AlbumStoriesLazy { get; }

        public int IndexInAlbum { get; }

        public IAWTapDataJSON TapData => _tapData;

        public string ImageFilePath { get; private set; }

        public string BackgroundAudioFilePath { get; private set; }

        public bool HasBackup { get; private set; }

        public string BackupStoryImageFilePath { get; private set; }

        public string GetSpotAudioFilePath(string spotId)
        {
            if (!_spotAudioFilePaths.TryGetValue(spotId, out var result))
                return null;
            return result;
        }

        public string GetSpotAudioFragmentFilePath(string audioFragmentId)
        {
            if (!_audioFragmentFilePaths.TryGetValue(audioFragmentId, out var result))
                return null;
            return result;
        }

        public string GetSpotTranscriptionFilePath(string spotId)
        {
            if (!_spotTranscriptionsFilePaths.TryGetValue(spotId, out var result))
                return null;
            return result;
        }

        public string GetStoryTranscript()
        {
            var stringBuilder = new System.Text.StringBuilder();
            var spotList = this.TapData?.TapFile?.Spots?.ToList();
            if (spotList != null && spotList.Any())
            {
                foreach (var spot in spotList)
                {
                    var title = spot.Title;
                    var spotTranscriptionFile = GetSpotTranscriptionFilePath(spot.Id);
                    if (spotTranscriptionFile != null)
                    {
                        var transcript = System.IO.File.ReadAllText(spotTranscriptionFile);
                        if (!string.IsNullOrWhiteSpace(transcript))
                        {
                            stringBuilder.AppendLine(title);
                            stringBuilder.AppendLine(transcript);
                            if (!ReferenceEquals(spot, spotList.Last()))
                            {
                                stringBuilder.AppendLine();
                            }
                        }
                    }
                }
            }

            return stringBuilder.ToString();
        }

        #endregion
        #region Save

        /// <summary>
        /// Create new zip content and replace the old file with it
        /// </summary>
        public void Save()
        {
            var zip = new FastZip();
            string newFilePath = null;
            lock (_fileLock)
            {
                try
                {
                    newFilePath = Path.Combine(Path.GetDirectoryName(this._tapFilePath)!,
                        Path.GetFileNameWithoutExtension(_tapFilePath) + NewFileNameSuffix +
                        Path.GetExtension(_tapFilePath));
                    if (newFilePath.Exists())
                    {
                        newFilePath.Delete();
                    }

                    zip.CreateZip(newFilePath, _extractedTapDirectory, true, null);

                    _tapFilePath.Delete();
                    newFilePath.Move(_tapFilePath);
                }
                catch (Exception)
                {
                    if (newFilePath.Exists() && !_tapFilePath.Exists())
                    {
                        newFilePath.Move(_tapFilePath);
                    }
                }
            }
        }

        public void SaveStory()
        {
            ZipFile zipFile = null;
            string newFilePath = null;
            try
            {
                lock (_fileLock)
                {
                    if (!_dataJsonFilePath.Exists() || !_tapFilePath.Exists())
                    {
                        return;
                    }

                    var oldPath = $"{_dataJsonFilePath}{Guid.NewGuid()}";
                    _dataJsonFilePath.Move(oldPath);
                    var serializeSettings = new JsonSerializerSettings
                    {
                        DefaultValueHandling = DefaultValueHandling.Ignore,
                    };
                    var resultText = JsonConvert.SerializeObject(TapData, serializeSettings);
                    System.IO.File.AppendAllText(_dataJsonFilePath, resultText);
                    newFilePath = Path.Combine(Path.GetDirectoryName(this._tapFilePath)!,
                        Path.GetFileNameWithoutExtension(_tapFilePath) + NewFileNameSuffix +
                        Path.GetExtension(_tapFilePath));
                    if (newFilePath.Exists())
                    {
                        newFilePath.Delete();
                    }

                    _tapFilePath.Copy(newFilePath, true);
                    zipFile = new ZipFile(newFilePath);
                    zipFile.BeginUpdate();
                    zipFile.Add(_dataJsonFilePath, Path.GetFileName(_dataJsonFilePath));
                    zipFile.CommitUpdate();
                    zipFile.Close();
                    zipFile = null;

                    _tapFilePath.Delete();
                    newFilePath.Move(_tapFilePath);
                    oldPath.Delete();
                }
            }
            catch (Exception)
            {
                lock (_fileLock)
                {
                    if (newFilePath.Exists() && !_tapFilePath.Exists())
                    {
                        newFilePath.Move(_tapFilePath);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        public void SaveStoryImageFile()
        {
            ZipFile zipFile = null;
            string newFilePath = null;
            try
            {
                lock (_fileLock)
                {
                    if (!ImageFilePath.Exists() || !_tapFilePath.Exists())
                    {
                        return;
                    }

                    newFilePath = Path.Combine(Path.GetDirectoryName(this._tapFilePath)!,
                        Path.GetFileNameWithoutExtension(_tapFilePath) + NewFileNameSuffix +
                        Path.GetExtension(_tapFilePath));
                    if (newFilePath.Exists())
                    {
                        newFilePath.Delete();
                    }

                    _tapFilePath.Copy(newFilePath, true);
                    zipFile = new ZipFile(newFilePath);
                    zipFile.BeginUpdate();
                    zipFile.Add(this.ImageFilePath, Path.GetFileName(ImageFilePath));
                    zipFile.CommitUpdate();
                    zipFile.Close();
                    zipFile = null;
                    _tapFilePath.Delete();
                    newFilePath.Move(_tapFilePath);
                }
            }
            catch (Exception)
            {
                lock (_fileLock)
                {
                    if (newFilePath.Exists() && !_tapFilePath.Exists())
                    {
                        newFilePath.Move(_tapFilePath);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        public void SetStoryImageFile(string imageFilePath)
        {
            try
            {
                var oldPath = $"{ImageFilePath}{Guid.NewGuid()}";
                lock (_fileLock)
                {
                    ImageFilePath.Move(oldPath);
                    imageFilePath.Copy(ImageFilePath, true);
                    oldPath.Delete();
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        public void SetStorySpotCenter(string spotId, string centerValues, bool save = true)
        {
            if (!(_tapData?.TapFile?.Spots?.FirstOrDefault(a => a.Id == spotId) is AWTapSpot spot)) return;
            var prevCenterValues = spot.Center;
            spot.Center = centerValues;
            if (save)
            {
                SpotChangeAggregator?.RegisterCenterChange(spotId, prevCenterValues, centerValues);
            }

            SoundSpotChanged?.Invoke(this, spot);
        }

        public void SetStorySpotRadius(string spotId, double? radius, bool save = true)
        {
            if (!(_tapData?.TapFile?.Spots?.FirstOrDefault(a => a.Id == spotId) is AWTapSpot spot)) return;
            var prevRadius = spot.Radius;
            spot.Radius = radius;
            if (save)
            {
                SpotChangeAggregator?.RegisterRadiusChange(spotId, prevRadius ?? 0, radius ?? 0);
            }

            SoundSpotChanged?.Invoke(this, spot);
        }

        public void SetStorySpotLinkedPerson(string spotId, IPerson person, bool save = true)
        {
            if (!(_tapData?.TapFile?.Spots?.FirstOrDefault(a => a.Id == spotId) is AWTapSpot spot)) return;
            if ((PersonID) spot.ReferencedID == person?.PID)
                return;
            var prevPersonGuid = spot.ReferencedID;
            spot.ReferencedID = person?.PID.ToString();
            var personGuidPID = person?.PID.ToString();
            if (spot.ReferencedID != null && personGuidPID != null && TapData.Persons.All(a => !StringComparer.OrdinalIgnoreCase.Equals(a.Id, personGuidPID)) && spot.ReferencedPerson == null)
            {
                var awTapPerson = new AWTapPerson
                {
                    Id = person.PID.ToString(),
                    FirstName = person.Name.GivenName,
                    LastName = person.Name.FamilyName,
                    GetPersonByGuidFunc = _getPersonByGuid,
                };
                TapData.Persons.Add(awTapPerson);
            }
            if (spot.ReferencedID != null && personGuidPID != null && spot.ReferencedPerson != null && spot.ReferencedPerson.FTMPerson == null)
            {
                spot.ReferencedPerson.ExternalLinkage.References.Add(person.PID.ToString());
            }
            var prevPerson = GetPersonByGuid(prevPersonGuid);
            if (save)
            {
                SpotChangeAggregator?.RegisterLinkedPersonChange(spotId, prevPerson, person);
            }

            SoundSpotChanged?.Invoke(this, spot);
        }

        private IPerson GetPersonByGuid(string personGuid)
        {
            if (string.IsNullOrWhiteSpace(personGuid) ||
                !Guid.TryParse(personGuid, out var familyGuid))
            {
                return null;
            }

            var personDictionary = _getPersonByGuid?.Invoke(new[] { familyGuid });
            if (personDictionary == null || !personDictionary.ContainsKey(familyGuid))
            {
                return null;
            }

            return personDictionary[familyGuid];
        }

        private void SaveBackupStoryImageFile()
        {
            ZipFile zipFile = null;
            string newFilePath = null;
            try
            {
                lock (_fileLock)
                {
                    if (!BackupStoryImageFilePath.Exists() || !_tapFilePath.Exists())
                    {
                        return;
                    }

                    newFilePath = Path.Combine(Path.GetDirectoryName(this._tapFilePath)!,
                        Path.GetFileNameWithoutExtension(_tapFilePath) + NewFileNameSuffix +
                        Path.GetExtension(_tapFilePath));
                    if (newFilePath.Exists())
                    {
                        newFilePath.Delete();
                    }

                    _tapFilePath.Copy(newFilePath, true);
                    zipFile = new ZipFile(newFilePath);
                    zipFile.BeginUpdate();
                    zipFile.Add(BackupStoryImageFilePath, Path.GetFileName(BackupStoryImageFilePath));
                    zipFile.CommitUpdate();
                    zipFile.Close();
                    zipFile = null;
                    _tapFilePath.Delete();
                    newFilePath.Move(_tapFilePath);
                }
            }
            catch (Exception)
            {
                lock (_fileLock)
                {
                    if (newFilePath.Exists() && !_tapFilePath.Exists())
                    {
                        newFilePath.Move(_tapFilePath);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        private void RemoveBackupStoryImageFile()
        {
            ZipFile zipFile = null;
            string newFilePath = null;
            try
            {
                lock (_fileLock)
                {
                    if (BackupStoryImageFilePath.Exists() || !_tapFilePath.Exists())
                    {
                        return;
                    }

                    newFilePath = Path.Combine(Path.GetDirectoryName(this._tapFilePath)!,
                        Path.GetFileNameWithoutExtension(_tapFilePath) + NewFileNameSuffix +
                        Path.GetExtension(_tapFilePath));
                    if (newFilePath.Exists())
                    {
                        newFilePath.Delete();
                    }

                    _tapFilePath.Copy(newFilePath, true);
                    zipFile = new ZipFile(newFilePath);
                    zipFile.BeginUpdate();
                    zipFile.Delete(Path.GetFileName(BackupStoryImageFilePath));
                    zipFile.CommitUpdate();
                    zipFile.Close();
                    zipFile = null;
                    _tapFilePath.Delete();
                    newFilePath.Move(_tapFilePath);
                }
            }
            catch (Exception)
            {
                lock (_fileLock)
                {
                    if (newFilePath.Exists() && !_tapFilePath.Exists())
                    {
                        newFilePath.Move(_tapFilePath);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        public void CreateBackup()
        {
            try
            {
                lock (_fileLock)
                {
                    if (!ImageFilePath.Exists())
                    {
                        return;
                    }

                    if (HasBackup)
                    {
                        BackupStoryImageFilePath.Delete();
                    }
                    else
                    {
                        this.BackupStoryImageFilePath = Path.Combine(
                            Path.GetDirectoryName(this.ImageFilePath)!,
                            Path.GetFileNameWithoutExtension(this.ImageFilePath) + BackupImageFileNameSuffix +
                            Path.GetExtension(this.ImageFilePath));
                    }

                    this.ImageFilePath.Copy(this.BackupStoryImageFilePath, true);
                    this.HasBackup = BackupStoryImageFilePath.Exists();
                    if (this.HasBackup)
                    {
                        SaveBackupStoryImageFile();
                    }
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        public void RemoveBackup()
        {
            if (!this.HasBackup)
            {
                return;
            }

            try
            {
                lock (_fileLock)
                {
                    BackupStoryImageFilePath.Delete();
                    RemoveBackupStoryImageFile();
                    this.HasBackup = false;
                    this.BackupStoryImageFilePath = null;
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        public void RestoreBackup()
        {
            if (!this.HasBackup)
            {
                return;
            }

            if (!ImageFilePath.Exists())
            {
                return;
            }

            try
            {
                var oldPath = $"{ImageFilePath}{Guid.NewGuid()}";
                lock (_fileLock)
                {
                    ImageFilePath.Move(oldPath);
                    BackupStoryImageFilePath.Copy(ImageFilePath, true);
                    oldPath.Delete();
                    this.SaveStoryImageFile();
                }
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            _isDisposed = true;

            this.Clear();
        }

        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
