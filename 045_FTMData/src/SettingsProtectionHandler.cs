/*
 * Settings values are read and written here in two ways. ProjectSettingsProvider keeps each
 * settings property as a named row through a static database manager provider, which must be
 * assigned through DataProvider before any read or write. Settings wraps a project settings object
 * and exposes typed properties over it. The person MRU list is kept as semicolon-separated IDs in
 * a "PersonsMRU" row reached through the DataManager, and the fact-type column order is kept as a
 * converted string. Setters of the cloud-related properties store their value and then raise
 * TreeVaultChanged.
 */
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;

namespace FTM.Data
{
    public class ProjectSettingsProvider : SettingsProvider
    {
        /// <summary>
        /// Shared by every instance and null until DataProvider is assigned; both value methods use
        /// it without a null check, so the assignment must come first.
        /// </summary>
        private static IDbManagersProvider _db;

        public ProjectSettingsProvider()
        {

        }

        public static IDbManagersProvider DataProvider
        {
            set { _db = value; }
        }

        public override string ApplicationName
        {
            // Always empty, and assignments are ignored.
            get { return string.Empty; }
            set { }
        }

        public override string Name
        {
            get { return "ProjectSettingsProvider"; }
        }

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // Registers under the type's own name, whatever name the caller passed.
            base.Initialize(this.GetType().Name, config);
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
			// Nothing is written while the database is read-only; the call just returns.
			if (_db.IsReadOnly)
				return;

            // Only changed properties are written, so unchanged ones cost no lookup.
            foreach (SettingsPropertyValue value in collection)
                if (value.IsDirty)
                {
                    var s = _db.DbSettingsManager.Get(value.Name);

                    // A property with no row yet gets one, so its first value is kept.
                    if (s != null)
                    {
                        // SerializedValue must be a string or null, otherwise this cast throws
                        // InvalidCastException.
                        s.Value = (string)value.SerializedValue;
                        // An existing row is changed in memory first and only persisted by Save.
                        s.Save();
                    }
                    else
                        _db.DbSettingsManager.Set(value.Name, (string)value.SerializedValue);
                }
        }

        /// <summary>
        /// Each requested property is looked up by its name, one row per property.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var vals = new SettingsPropertyValueCollection();
            
            foreach (SettingsProperty prp in collection)
            {
                var s = _db.DbSettingsManager.Get(prp.Name);
                var val = new SettingsPropertyValue(prp)
                {
                    IsDirty = false,
                    SerializedValue = (s == null ? string.Empty : s.Value)
                };
                vals.Add(val);
            }

            return vals;
        }
    }

    public class Settings : ITreeVaultSettings
    {
        private FTM.Data.Properties.Settings _settings;
        private DataManager _dataManager;
        /// <summary>
        /// Filled lazily by the getter from the stored IDs; once it holds any person, it is never
        /// reread.
        /// </summary>
        private List<IPerson> _personsMruList = new List<IPerson>();

        internal Settings(DataManager dataManager)
        {
            _dataManager = dataManager;
            _settings = new FTM.Data.Properties.Settings();
            _personsMruList.Clear();
        }

        /// <summary>
        /// Privacy flag.
        /// </summary>
        public bool FilePrivitized
        {
            get { return _settings.FilePrivitized; }
            set { _settings.FilePrivitized = value; }
        }

        /// <summary>
        /// Persons, selected from main persons list, which are being mostly used later on.
        /// </summary>
        public List<IPerson> PersonsMRUList
        {
            get
            {
                // A null anywhere in the chain gives null, and the getter then returns the cache
                // unchanged.
                var personIDs = _dataManager?.NextDB?.DbSettingsManager?.Get("PersonsMRU")?.Value;

                // An empty or missing stored value returns the current cache, which may be empty;
                // a non-empty cache wins over the stored value.
                if (string.IsNullOrWhiteSpace(personIDs) || _personsMruList.Count > 0)
                    return _personsMruList;

                // Example: "12; 7;40" becomes "12;7;40" and then "12", "7", "40"; IDs that
                // People.Get does not find are skipped.
                var aa = personIDs.Replace(" ", "").Split(';');
                foreach (var a in aa)
                {
                    var p = _dataManager.People.Get(a);
                    if (p != null)
                        _personsMruList.Add(p);
                }

                return _personsMruList;
            }
            set
            {
                // With no "PersonsMRU" row the setter does nothing, not even replacing the cache.
                var so = _dataManager?.NextDB?.DbSettingsManager?.Get("PersonsMRU");

                if (so != null)
                {
                    // The cache becomes the caller's own list, so later changes to that list show
                    // in the getter.
                    _personsMruList = value;
                    var columnIDs = new StringBuilder();
                    foreach (var person in value)
                        columnIDs.Append((int)person.ID).Append("; ");

                    var newSetting = columnIDs.ToString().TrimEnd(new char[] { ' ', ';' });

                    if (newSetting != so?.Value)
                        so.Value = newSetting;

                    // Saved even when the value did not change.
                    so.Save();
                }
            }
        }
        /// <summary>
        /// Used for Family Tree Maker backup
        /// </summary>
        public string FileBackupDate
        {
            get { return _settings.FileBackupDate; }
            set { _settings.FileBackupDate = value; }
        }
        /// <summary>
        /// Submitter information
        /// </summary>
        public SubmitterInfo SubmitterInfo
        {
            get { return _settings.SubmitterInfo; }
            set { _settings.SubmitterInfo = value; }
        }
        /// <summary>
        /// Project ID
        /// If it is never initialized, a new Guid is returned.
        /// </summary>
        public Guid ProjectID
        {
            get
            {
                // While unset, every read returns a different new Guid and none is stored, until
                // the setter runs.
                if (_settings.ProjectID == null)
                {
                    return Guid.NewGuid();
                }
                else
                {
                    return _settings.ProjectID.GetValueOrDefault();
                }
            }
            set
            {
                _settings.ProjectID = value;
            }
        }
        /// <summary>
        /// List which describes the order of columns in PersonExplorer and CheckoutPanels.
        /// </summary>
        public OrderedFactTypesList PeCoFactTypes
        {
            get
            {
                var converter = new ListConverter<FactTypeID>();
                // The stored string is parsed again on every read, so each read returns a new
                // list.
                var factIDs = (IList<FactTypeID>)converter.ConvertFromString(_settings.PeCoFactTypes);

                if (factIDs != null && factIDs.Count > 0)
                {
                    var res = new OrderedFactTypesList();
                    var i = 0;
                    OrderedFactTypeItem ftoi;

                    foreach (var factID in factIDs)
                    {
                        // Positions follow the stored order from 0: stored A, B, C gives A at 0, B
                        // at 1, C at 2.
                        ftoi = new OrderedFactTypeItem(factID, i++);
                        res.Add(ftoi);
                    }

                   return res;
                }
                else
                    return null;
            }
            set 
            {
                // Only the IDs are stored, in the order the list enumerates them; the items' own
                // positions are not kept.
                if (value != null && value.Count > 0)
                {
                    IList<FactTypeID> factIDs = new List<FactTypeID>();
                    foreach (var v in value)
                        factIDs.Add(v.ID);

                    var converter = new ListConverter<FactTypeID>();
                    var fctIDs = converter.ConvertToString(factIDs);

                    _settings.PeCoFactTypes = fctIDs;
                }
                else
                    _settings.PeCoFactTypes = null;
            }
        }
        /// <summary>
        /// Used for global sort Pref. option "Names Start with Title"
        /// </summary>
        public string SortOptions
        {
            get
            {
                return _settings.SortOptions;
            }
        }
        /// <summary>
        /// Global app. options: "With AKA", "With Married Name", "Title".
        /// </summary>
        public void SetDefaultSortOptions()
        {
            // Takes a snapshot of the current global name options in the format built by
            // CompareOption.
            _settings.SortOptions = CompareOption();
        }

        public void ResetSortOptions()
        {
            // An empty value makes IsDefaultCompareOptionSet return false.
            _settings.SortOptions = String.Empty;
        }

        /// <summary>
        /// Checks, if default ustring comparing option is set in the global settings.
        /// </summary>
        /// <returns>True, if default settings are set / False for any other combination.</returns>
        public bool IsDefaultCompareOptionSet()
        {
            // Compared with the live global options, so changing them afterwards makes this false
            // even though the stored snapshot stays the same.
            if (String.IsNullOrEmpty(_settings.SortOptions))
                return false;
            else
                return _settings.SortOptions.Equals(Settings.CompareOption());
        }

        /// <summary>
        /// The cloud account the tree's copy belongs to.
        /// </summary>
        public string TreeVaultAccount
        {
            get { return _settings.TreeVaultAccount; }
            // Each cloud-related setter raises TreeVaultChanged after storing, even when the value
            // is unchanged.
            set { _settings.TreeVaultAccount = value; TreeVaultChanged?.Invoke(); }
        }

        public string LastTreeVaultLogin
        {
            get { return _settings.LastTreeVaultLogin; }
            set { _settings.LastTreeVaultLogin = value; TreeVaultChanged?.Invoke(); }
        }

        /// <summary>
        /// Where the tree file was when it was last uploaded; null before that.
        /// </summary>
        public Uri LastFileLocationURI
        {
            // A null or empty string reads as null; any other value is parsed, so a malformed
            // string throws UriFormatException.
            get { return string.IsNullOrEmpty(_settings.LastFileLocationURI) ? null : new Uri(_settings.LastFileLocationURI); }
            // Null is stored as an empty string, which the getter turns back into null.
            set { _settings.LastFileLocationURI = value?.AbsoluteUri ?? string.Empty; TreeVaultChanged?.Invoke(); }
        }

        public string LastMachine
        {
            get { return _settings.LastMachine; }
            set { _settings.LastMachine = value; TreeVaultChanged?.Invoke(); }
        }

        /// <summary>
        /// Null until the user chose whether the tree is backed up to the cloud.
        /// </summary>
        public bool? TreeVaultAutoBackup
        {
            get { return _settings.TreeVaultAutoBackup; }
            set { _settings.TreeVaultAutoBackup = value; TreeVaultChanged?.Invoke(); }
        }

        public bool? TreeVaultIncludeMedia
        {
            get { return _settings.TreeVaultIncludeMedia; }
            set { _settings.TreeVaultIncludeMedia = value; TreeVaultChanged?.Invoke(); }
        }

        public bool TreeVaultMediaStartSyncing
        {
            get { return _settings.TreeVaultMediaStartSyncing; }
            set { _settings.TreeVaultMediaStartSyncing = value; TreeVaultChanged?.Invoke(); }
        }

        public bool TreeVaultDisplayIsOfflineNotification
        {
            get { return _settings.TreeVaultDisplayIsOfflineNotification; }
            set { _settings.TreeVaultDisplayIsOfflineNotification = value; TreeVaultChanged?.Invoke(); }
        }

        public void ResetTreeVaultAutoBackup()
        {
            // Goes through the property setter, so TreeVaultChanged is raised as well.
            TreeVaultAutoBackup = null;
        }

        /// <summary>
        /// Handlers run synchronously inside the setter that raised the event.
        /// </summary>
        public event Action TreeVaultChanged;

        private static string CompareOption()
        {
            // The three global name options are joined with commas in a fixed order; the stored
            // SortOptions snapshot and IsDefaultCompareOptionSet both rely on this exact format.
            return String.Format("{0},{1},{2}",
                FTM.Shared.Settings.Default.NameOptionsUseAKA,
                FTM.Shared.Settings.Default.NameOptionsUseMarriedName,
                FTM.Shared.Settings.Default.NameOptionsUseTitle);
        }

    }
}
