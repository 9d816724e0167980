using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Net;
using System.Xml;
using System.Net.NetworkInformation;

namespace InstallerLib
{
	public class RegistryManager
	{
		#region definitions

		public static string ApplicationGUID = "E47A6E34-E1F4-4626-B31F-B5BAEE1E23CF";

		public static string FTMSubKeyFormat = @"SOFTWARE\Software GarriVik\Family Tree Maker\{0}\Run Options";
        public static string FTMSubKeyDelete = @"SOFTWARE\Software GarriVik\Family Tree Maker\23.0";
        /// <summary>
        /// Built from ApplicationGUID during static initialization. ApplicationGUID must stay
        /// declared above it, or the key is built with empty braces.
        /// </summary>
        public static string AutoPatchSubKey = @"SOFTWARE\PocketSoft\RTPatch\AutoRTPatch\Client\{" + ApplicationGUID + "}";
		public static string SourceIDKey = "Source";
		public static string ProductCodeKey = "Code";
		public static string LanguageCodeKey = "LCode";
		public static string InstallDateKey = "IDate";
		public static string RunTypeKey = "Type";
		public static string DaysRemainingKey = "DRem";
		public static string IsRegisteredKey = "AlRe";
		public static string ExePathKey = "ExePath";
        public static string SetupExePathKey = "SetupExe";
		public static string InstrumentationOptInKey = "Instrumentation";

		public static string ProductCodeDefault = "000000F00";
		public static string LanguageCodeDefault = "1033";
		public static string SourceIDDefault = "000000";
		public static string VerboseSyncLog = "VerboseSyncLog";
		public static string QueryLog = "QueryLog";
		public static string InstanceIdName = "InstanceId";
		public static string RunTypeDefault = FTMInstallEntry.RunTypeFull;
		public static bool IsRegisteredDefault = false;
		public static int DaysRemainingDefault = 0;
		public static DateTime InstallDateDefault = new DateTime(1999, 12, 31); //random date - a dummy
		public static string WeatherServerId = "WeatherServerId";
		public static string FSServerId = "FSServerId";

		public static string CEFLocationKey = "CEF for FTM";
		public static string CEFLocationValueKey = "InstallLocation";

		#endregion

		#region singleton

		private static RegistryManager _defaultInstance;

		public static RegistryManager Default
		{
			get
			{
				if (_defaultInstance == null)
				{
					_defaultInstance = new RegistryManager();
				}
				return _defaultInstance;
			}
		}
		#endregion

		#region Registry on startup
		private static FTMInstallEntry _registryOnStartup;

		public static FTMInstallEntry RegistryOnStartup
		{
			get
			{
				if (_registryOnStartup == null)
				{
					// Stays null when the machine key is missing, and is then looked up again on
					// every access.
					_registryOnStartup = Default.GetFTMInstallEntry(false);
				}
				return _registryOnStartup;
			}
		}
		public static bool IsStarterEdition
		{
			get
			{
				//the link is retired so let's just make everybody "Full" 
				return false;
			}
		} 
		#endregion

		#region Properties

		public IRegistryAccess RegistryAccess
		{
			get
			{
				return _registryAccess;
			}
			// Null is ignored, so the field never becomes null.
			set
			{
				if (value == null)
				{
					return;
				}
				_registryAccess = value;
			}
		}
		private IRegistryAccess _registryAccess = RegistryAccessHelper.CreateInstance();

		public IFileAccess FileAccess
		{
			get
			{
				return _fileAccess;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				_fileAccess = value;
			}
		}
		private IFileAccess _fileAccess = FileAccessHelper.CreateInstance();

		private bool? _writeVerboseLog;

		public bool WriteVerboseLog
		{
			get
			{
				if (!_writeVerboseLog.HasValue)
				{
					// Read once and cached, so later registry changes are not seen by this
					// instance.
					_writeVerboseLog = GetVerboseSyncLogOption();
				}
				return _writeVerboseLog.Value;
			}
			set
			{
				// Skips the registry write when the cached value already matches.
				if (_writeVerboseLog.HasValue && _writeVerboseLog.Value == value)
				{
					return;
				}

				_writeVerboseLog = value;
				if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFTMSubKey()))
				{
					RegistryAccess.SetKeyValue(VerboseSyncLog, value ? 1 : 0, RegistryValueKind.DWord);
				}
			}
		}

		private bool GetVerboseSyncLogOption()
		{
			if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFTMSubKey()))
			{
				object o = RegistryAccess.GetKeyValue(VerboseSyncLog);
				if (o == null) //first time
				{
					// The first read creates the value as 0, so later reads find a DWord.
					RegistryAccess.SetKeyValue(VerboseSyncLog, 0, RegistryValueKind.DWord);
				}
				else if ((int) o != 0)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// This installation's id for the current user, kept under the program's key: a new GUID
		/// is stored the first time it is read. Without the key it is empty.
		/// </summary>
		public string InstanceId
		{
			get
			{
				if (!RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFTMSubKey()))
				{
					return string.Empty;
				}
				var id = RegistryAccess.GetKeyValue(InstanceIdName) as string;
				if (string.IsNullOrEmpty(id))
				{
					id = Guid.NewGuid().ToString();
					RegistryAccess.SetKeyValue(InstanceIdName, id, RegistryValueKind.String);
				}
				return id;
			}
		}

		private bool? _writeQueryLog;

		public bool WriteQueryLog
		{
			get
			{
				if (!_writeQueryLog.HasValue)
				{
					_writeQueryLog = GetQueryLogOption();
				}
				return _writeQueryLog.Value;
			}
			set
			{
				if (_writeQueryLog.HasValue && _writeQueryLog.Value == value)
				{
					return;
				}

				_writeQueryLog = value;
				if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFTMSubKey()))
				{
					RegistryAccess.SetKeyValue(QueryLog, value ? 1 : 0, RegistryValueKind.DWord);
				}
			}
		}

		private bool GetQueryLogOption()
		{
			if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFTMSubKey()))
			{
				object o = RegistryAccess.GetKeyValue(QueryLog);
				if (o == null) //first time
				{
					RegistryAccess.SetKeyValue(QueryLog, 0, RegistryValueKind.DWord);
				}
				else if ((int) o != 0)
				{
					return true;
				}
			}

			return false;
		}


		//use only for testing
		public bool UseDebugWeatherServer
		{
			get
			{
				return IsUseDebugWeatherServer();
			}
		}

		//use only for testing
		public bool UseDebugFSServer
		{
			get
			{
				return IsUseDebugFSServer();
			}
		}

		private bool IsUseDebugFSServer()
		{
			try
			{
				if (RegistryAccess.OpenSubkey(RegistryHive.LocalMachine, RegistryView.Registry32, GetFTMSubKey()))
				{
					// Only the string "2" turns this on; a DWord value or any other string gives
					// false. The value is read from the machine hive on every call.
					return (RegistryAccess.GetKeyValue(FSServerId) as string)?.Equals("2") ?? false;
				}
			}
			catch
			{
			}
			finally
			{
				try
				{
					RegistryAccess?.CloseKey();
				}
				catch
				{
				}
			}

			return false;
		}

		private bool IsUseDebugWeatherServer()
		{
			try
			{
				if (RegistryAccess.OpenSubkey(RegistryHive.LocalMachine, RegistryView.Registry32, GetFTMSubKey()))
				{
					// Same rule as for the FS server: only the string "2" returns true.
					return (RegistryAccess.GetKeyValue(WeatherServerId) as string)?.Equals("2") ?? false;
				}
			}
			catch
			{
			}
			finally
			{
				try
				{
					RegistryAccess?.CloseKey();
				}
				catch
				{
				}
			}

			return false;
		}


		#endregion

		#region install

		public void OnInstall(
			string buildNumberFile, 
			string prdBinDefaultFile,
			string prdBinSecondFile,
			string setupExePath,
			bool instrumentationOptIn = false,
			string installerLanguage = null,
			string installerLCID = null)
		{
			if (!FileAccess.Exists(buildNumberFile))
			{
				throw new Exception(string.Format("Registry error. Path not found: {0}", buildNumberFile));
			}
			if (!FileAccess.Exists(prdBinDefaultFile))
			{
				throw new Exception(string.Format("Registry error. Path not found: {0}", prdBinDefaultFile));
			}

			// From here on all failures are swallowed, including the invalid-data exceptions
			// below. Callers only ever see the two missing-file exceptions above.
			try
			{
				//App Version
				string appVersionFile = buildNumberFile;
				string appVersion = FileAccess.ReadAllText(appVersionFile);
				try
				{
                    // The version read from the build-number file is kept when ftm.exe cannot be
                    // loaded from the current directory.
                    appVersion = AssemblyName.GetAssemblyName("ftm.exe").Version.ToString();
				}
				catch
				{
				}

				//Update and Install Code
				string[] prdDefaultData = FileAccess.ReadAllLines(prdBinDefaultFile);
				if (prdDefaultData.Length < 3)
				{
					throw new Exception(string.Format("Registry error. Invalid data in file A: {0}", prdBinDefaultFile));
				}
				// Line 1 contains the installCode and the daysLeft as key&value on a single line	
				string rawCode = prdDefaultData[1]; //returns the new interpreted format for install code and time-stamp | Format - 000000f1000 ie 000000 f 10 00
				// Index 2 is the third line of the file and holds the language code. A second
				// file, when present, overrides it.
				string installerLCIDPrdBin = prdDefaultData[2];
				// rawCode must hold at least nine characters. A shorter line throws here and, like
				// every error inside this try, is swallowed, so nothing is written.
				string rawCodeFirstPart = rawCode.Substring(0, 6);
				string rawCodeMidPart = rawCode.Substring(6, 1);
				string rawCodeSecondPart = rawCode.Substring(7, 2);

				if (!string.IsNullOrEmpty(prdBinSecondFile) && FileAccess.Exists(prdBinSecondFile))
				{
					string[] prdSecondData = FileAccess.ReadAllLines(prdBinSecondFile);
					if (prdSecondData.Length < 3)
					{
						throw new Exception(string.Format("Registry error. Invalid data in file B: {0}", prdBinSecondFile));
					}
					// Line 1 contains the installCode and the daysLeft as key&value on a single line	
					string rawCode2 = prdSecondData[1]; //returns the new interpreted format for install code and time-stamp | Format - 000000f1000 ie 000000 f 10 00
					installerLCIDPrdBin = prdSecondData[2];
					string rawCode2FirstPart = rawCode2.Substring(0, 6);
					string rawCode2SecondPart = rawCode2.Substring(7, 2); //taking days from the second file

					int firstPartRaw1;
					int.TryParse(rawCodeFirstPart, out firstPartRaw1);
					int firstPartRaw2;
					int.TryParse(rawCode2FirstPart, out firstPartRaw2);
					int secondPartRaw1;
					int.TryParse(rawCodeSecondPart, out secondPartRaw1);
					int secondPartRaw2;
					int.TryParse(rawCode2SecondPart, out secondPartRaw2);

					// Combines the two files field by field with XOR. Example: first parts
					// "000012" and "000005" give 12 ^ 5 = 9, padded to "000009"; day parts "10"
					// and "03" give "09". A part that fails to parse counts as 0, so the other
					// file's value passes through unchanged. The middle character always comes
					// from the first file.
					int post1 = (firstPartRaw1 ^ firstPartRaw2);
					int post2 = (secondPartRaw1 ^ secondPartRaw2);

					string postFirst = post1.ToString().PadLeft(6, '0');
					string postSecond = post2.ToString().PadLeft(2, '0');

					rawCode = string.Format("{0}{1}{2}", postFirst, rawCodeMidPart, postSecond);
				}

				//Language code
				string mapedInstallerLCID = installerLCIDPrdBin; //don't overwrite by default	
				// An explicit LCID wins unless it is "0000". Otherwise the language name is
				// matched case-insensitively, and any unlisted name maps to 2057. With no language
				// name the value from the file is kept.
				if (!string.IsNullOrEmpty(installerLanguage))
				{
					if (!string.IsNullOrEmpty(installerLCID) && !installerLCID.Equals("0000"))
					{
						mapedInstallerLCID = installerLCID;
					}
					else
					{
						switch (installerLanguage.ToLower())
					{
						case "dutch":
							mapedInstallerLCID = "1043";
							break;
						case "polish":
							mapedInstallerLCID = "1045";
							break;
						case "german":
							mapedInstallerLCID = "1031";
							break;
						case "spanish":
							mapedInstallerLCID = "1034";
							break;
						case "swedish":
							mapedInstallerLCID = "1053";
							break;
						default:
							mapedInstallerLCID = "2057";
							break;
					}
				}
				}

				OnInstall(rawCode, mapedInstallerLCID, Application.ExecutablePath, appVersion, setupExePath, instrumentationOptIn);
			}
			catch
			{
			}
		}

		public void OnInstall(
			string productCode,
			string languageCode,
			string exePath,
			string appVersion,
			string setupExePath,
			bool instrumentationOptIn)
		{
			if (!string.IsNullOrEmpty(productCode) && productCode.Length >= 9)
			{
				// Keeps only the first nine characters, so "ABCDEFGHIJK" becomes "ABCDEFGHI".
				// Shorter codes pass through unchanged.
				productCode = productCode.Substring(0, 8) + productCode.Substring(8, 1);
			}
			if (!string.IsNullOrEmpty(languageCode) && languageCode.Length >= 4)
			{
				// Likewise cuts the language code to four characters, so "10331" becomes "1033".
				languageCode = languageCode.Substring(0, 3) + languageCode.Substring(3, 1);
			}

			CreateFTMInstallEntry(productCode, languageCode, exePath, setupExePath, instrumentationOptIn);
		}

		#endregion
		#region uninstall

		public void OnUninstall()
		{
			try
			{
				// Removes the whole fixed-version key, including its Run Options subkey, from both
				// hives.
				RegistryAccess.DeleteSubkey(RegistryHive.LocalMachine, RegistryView.Registry32, FTMSubKeyDelete);
				RegistryAccess.DeleteSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, FTMSubKeyDelete);
			}
			catch (Exception)
			{
			}
		}


		#endregion

		#region registry actions

		private FTMInstallEntry CreateFTMInstallEntry(string productCode,
			string languageCode,
			string exePath, string setupExePath, bool instrumentationOptIn
			)
		{
			//Default values
			string sourceID = SourceIDDefault;
			string runType = RunTypeDefault;
			int daysRemaining = DaysRemainingDefault;
			bool isRegistered = IsRegisteredDefault;

			if (string.IsNullOrEmpty(languageCode))
			{
				languageCode = LanguageCodeDefault;
			}

			//Product Code
			if (!string.IsNullOrEmpty(productCode) && productCode.Length > 7)
			{
				sourceID = productCode.Substring(0, 6);
				runType = productCode.Substring(6, 1);
				try
				{
					// Everything after the run-type character is the day count, so a
					// nine-character code gives two digits. A non-numeric tail falls back to the
					// default.
					daysRemaining = Convert.ToInt32(productCode.Substring(7));
				}
				catch (Exception)
				{
					daysRemaining = DaysRemainingDefault;
				}
			}
			else
			{
				// Rebuilds a code from the defaults. "{2:00}" pads the days to two digits, so 5
				// becomes "05" while 123 stays "123".
				productCode = string.Format("{0}{1}{2:00}", sourceID, runType, daysRemaining);
			}

			var fte = new FTMInstallEntry();
			fte.ProductCode = productCode;
			fte.LanguageCode = languageCode;
			fte.SourceID = sourceID;
			fte.RunType = runType;
			fte.DaysRemaining = daysRemaining;
			fte.InstallDate = DateTime.UtcNow;
			fte.IsRegistered = isRegistered;
			fte.SetupExePath = setupExePath;
			fte.ExePath = exePath;
			fte.InstrumentationOptIn = instrumentationOptIn;
			fte = SetFTMInstallEntry(fte);

			return fte;
		}

		public FTMInstallEntry CheckServerForValidInstall(FTMInstallEntry fte)
		{
			if (fte != null)
			{
				// Rebuilds the code from its parts in the same layout, then rewrites both keys and
				// both hashes.
				fte.ProductCode = string.Format("{0}{1}{2:00}", fte.SourceID, fte.RunType, fte.DaysRemaining);
				fte = SetFTMInstallEntry(fte);
			}

			return fte;
		}

		private FTMInstallEntry SetFTMInstallEntry(FTMInstallEntry fte)
		{
			// The current-user part is written and closed before the machine key is opened, since
			// RegistryAccess works on the one key last opened or created.
			fte = SetCurrentUserEntry(fte);
			string installHash = null;
			try
			{
				RegistryAccess.CreateSubkey(RegistryHive.LocalMachine, RegistryView.Registry32, GetFTMSubKey());
				RegistryAccess.SetKeyValue(SourceIDKey, fte.SourceID, RegistryValueKind.String);
				RegistryAccess.SetKeyValue(RunTypeKey, fte.RunType, RegistryValueKind.String);
				RegistryAccess.SetKeyValue(ProductCodeKey, fte.ProductCode, RegistryValueKind.String);
				RegistryAccess.SetKeyValue(LanguageCodeKey, fte.LanguageCode, RegistryValueKind.String);
				// The date is stored as a UTC file time and read back with FromFileTimeUtc. Both
				// count 100 ns units, so the ticks survive the round trip and the hash recomputed
				// from the read date matches the one written here.
				RegistryAccess.SetKeyValue(InstallDateKey, fte.InstallDate.ToFileTimeUtc(), RegistryValueKind.QWord);
				RegistryAccess.SetKeyValue(DaysRemainingKey, fte.DaysRemaining, RegistryValueKind.DWord);
				RegistryAccess.SetKeyValue(ExePathKey, Application.ExecutablePath, RegistryValueKind.String);
                RegistryAccess.SetKeyValue(SetupExePathKey, fte.SetupExePath, RegistryValueKind.String);

				// The hash covers the values written above. Changing the code, source, run type or
				// date later without rewriting the hash makes IsInstallStillValid return false.
				installHash = GetInstallHash(fte.ProductCode, fte.SourceID, fte.RunType, fte.InstallDate);
				// The install hash is kept in the key's default value as the ASCII bytes of its
				// hex text. GetFTMInstallEntry reads it back with the same encoding, so both sides
				// must change together.
				RegistryAccess.SetKeyValue(null, Encoding.ASCII.GetBytes(installHash), RegistryValueKind.Binary);
				fte.InstallHash = installHash;

				// An exception before this point leaves the values written so far in place and
				// fte.InstallHash unset.
				RegistryAccess.CloseKey();
			}

			catch
			{
			}
			return fte;
		}

		/// <summary>
		/// The key depends on the executing assembly's product major and minor version; version
		/// 23.0.x.y gives the path ending in "23.0\Run Options".
		/// </summary>
		public static string GetFTMSubKey()
		{
		    var version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string productVersion = string.Format("{0}.{1}", version.ProductMajorPart, version.ProductMinorPart);
            return string.Format(FTMSubKeyFormat, productVersion);       
            
		}

		public FTMInstallEntry SetCurrentUserEntry(FTMInstallEntry fte)
		{
			string userHash = null;
			RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32,
							GetFTMSubKey());
			RegistryAccess.SetKeyValue(IsRegisteredKey, Convert.ToInt32(fte.IsRegistered), RegistryValueKind.DWord);
			userHash = GetUserHash(fte.ProductCode, fte.IsRegistered);
			RegistryAccess.SetKeyValue(null, Encoding.ASCII.GetBytes(userHash), RegistryValueKind.Binary);
			fte.UserHash = userHash;

			RegistryAccess.SetKeyValue(InstrumentationOptInKey, Convert.ToInt32(fte.InstrumentationOptIn), RegistryValueKind.DWord);

			RegistryAccess.CloseKey();

			return fte;
		}

		public FTMInstallEntry GetFTMInstallEntry(bool createIfMissing = false)
		{
			if (!RegistryAccess.OpenSubkey(RegistryHive.LocalMachine, RegistryView.Registry32,
							GetFTMSubKey()))
			{
				if (!createIfMissing)
				{
					return null;
				}
				return CreateFTMInstallEntry(null, null, Application.ExecutablePath, null, false);
			}

			FTMInstallEntry fte = new FTMInstallEntry();
			// A missing default value reads as an empty array and gives an empty stored hash.
			fte.InstallHash = Encoding.ASCII.GetString((byte[])RegistryAccess.GetKeyValue(null, new byte[0]));
			fte.ProductCode = RegistryAccess.GetKeyValue(ProductCodeKey) as string;
			fte.LanguageCode = RegistryAccess.GetKeyValue(LanguageCodeKey) as string;
			fte.SourceID = RegistryAccess.GetKeyValue(SourceIDKey) as string;
			fte.RunType = RegistryAccess.GetKeyValue(RunTypeKey) as string;
			// DaysRemaining must exist as a DWord. The unboxing cast throws when it is missing or
			// of another type.
			fte.DaysRemaining = (int)RegistryAccess.GetKeyValue(DaysRemainingKey);
			// A missing date falls back to InstallDateDefault.
			long fileTimeUtc = (long)RegistryAccess.GetKeyValue(InstallDateKey, InstallDateDefault.ToFileTimeUtc());
			fte.InstallDate = DateTime.FromFileTimeUtc(fileTimeUtc);
			fte.ExePath = Application.ExecutablePath;

			object setupExePath = RegistryAccess.GetKeyValue(SetupExePathKey);
			if(setupExePath != null)
			{
				fte.SetupExePath = (string)setupExePath;
			}

			RegistryAccess.CloseKey();

			//check if user data has alrady been set
			if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32,
							GetFTMSubKey()))
			{
				// The current-user key is opened or created even on this read path. Missing values
				// are derived here rather than written.
				object o = RegistryAccess.GetKeyValue(IsRegisteredKey);
				if (o != null)
				{
					fte.UserHash = Encoding.ASCII.GetString((byte[])RegistryAccess.GetKeyValue(null, new byte[0]));
					fte.IsRegistered = Convert.ToBoolean((int)o);
				}
				else  //this will only happen on very first run or after install of non-patched build
				{
					// The hash is computed, not read, because no user values have been stored yet.
					fte.UserHash = GetUserHash(fte.ProductCode, IsRegisteredDefault);
					fte.IsRegistered = IsRegisteredDefault;
				}

				o = RegistryAccess.GetKeyValue(InstrumentationOptInKey);
				if (o != null)
				{
					fte.InstrumentationOptIn = Convert.ToBoolean((int)o);
				}
				else
				{
					// Opt-in defaults to true when it was never written, whereas an install writes
					// the passed flag, which is false by default.
					fte.InstrumentationOptIn = true;
				}

				RegistryAccess.CloseKey();
			}

			return fte;
		}


		public string GetInstallHash()
		{
			FTMInstallEntry fte = GetFTMInstallEntry(false);
			return GetInstallHash(fte);
		}

		public string GetInstallHash(FTMInstallEntry fte)
		{
			if (fte != null)
			{
				return GetInstallHash(fte.ProductCode, fte.SourceID, fte.RunType, fte.InstallDate);
			}

			// With no entry the hash is built from the defaults, so it is still the same on every
			// call.
			return GetInstallHash(null, null, null, InstallDateDefault);
		}

		public string GetInstallHash(string productCode,
			string sourceId,
			string runType,
			DateTime installDate)
		{
			if (string.IsNullOrEmpty(productCode))
			{
				productCode = ProductCodeDefault;
			}

			if (string.IsNullOrEmpty(sourceId))
			{
				sourceId = SourceIDDefault;
			}

			if (string.IsNullOrEmpty(runType))
			{
				runType = RunTypeDefault;
			}


			// Example input: "ABCDEFGHI|ABCDEF|X|630000000000000000". The last field is DateTime
			// ticks, not the file time kept in the registry.
			return GetHash(
				string.Format("{0}|{1}|{2}|{3}",
				new object[] { 
					 productCode, //ProductCode
					 sourceId,    //SourceId
					 runType,     //RunType
					installDate.Ticks  //InstallDate
				}));
		}
		public string GetUserHash(string productCode,
			bool isRegistered)
		{
			//Default productCode if not provided
			if (string.IsNullOrEmpty(productCode))
			{
				productCode = ProductCodeDefault;
			}

			// A bool formats as "True" or "False", so the hashed text reads like
			// "ABCDEFGHI|False".
			return GetHash(
				string.Format("{0}|{1}",
				new object[] { productCode, isRegistered }));
		}

		public string GetStoredInstallHashValue()
		{
			FTMInstallEntry fte = GetFTMInstallEntry(false);
			if (fte != null)
			{
				return fte.InstallHash;
			}
			return null;
		}

		public string GetStoredUserHashValue()
		{
			FTMInstallEntry fte = GetFTMInstallEntry(false);
			if (fte != null)
			{
				return fte.UserHash;
			}
			return null;
		}

		public bool IsInstallStillValid()
		{
			FTMInstallEntry fte = GetFTMInstallEntry(false);
			return IsInstallStillValid(fte);
		}

		/// <summary>
		/// fte must not be null. A missing stored hash never counts as valid.
		/// </summary>
		public bool IsInstallStillValid(FTMInstallEntry fte)
		{
			string storedHash = fte.InstallHash;
			string calculatedHash = GetInstallHash(fte.ProductCode, fte.SourceID, fte.RunType, fte.InstallDate);

			if (storedHash != null && storedHash == calculatedHash)
			{
				return true;
			}
			return false;
		}


		#endregion

		#region Auto-Patch r/w

		/// <summary>
		/// Only missing values are written. Existing ones, including Version, are kept, so version
		/// changes go through UpdateAutoPatchVersion.
		/// </summary>
		public RTPatchEntry CreateAutoPatchEntry(string exePath, string appVersion)
		{
			var companyKeyName = "Company";
			var companyDefaultValue = "Example Genealogy Co.";
			var productNameKeyName = "Name";
			var urlKeyName = "URL";
			var versionKeyName = "Version";
			var exePathKeyName = "EXEPath";

			var productName = "Family Tree Maker 2017";
			var url = "http://downloads.example/ftm/23.0";

			if (string.IsNullOrEmpty(exePath))
			{
				exePath = Application.ExecutablePath;
			}
			if (string.IsNullOrEmpty(appVersion))
			{
				appVersion = Application.ProductVersion;
			}

			RTPatchEntry appEntry = new RTPatchEntry();


			RegistryAccess.CreateSubkey(RegistryHive.LocalMachine, RegistryView.Registry32,
							AutoPatchSubKey);
			appEntry.Company = RegistryAccess.GetKeyValue(companyKeyName) as string;
			if (appEntry.Company == null)
			{
				RegistryAccess.SetKeyValue(companyKeyName, companyDefaultValue, RegistryValueKind.String);
				appEntry.Company = companyDefaultValue;
			}

			appEntry.ProductName = RegistryAccess.GetKeyValue(productNameKeyName) as string;
			if (appEntry.ProductName == null)
			{
				RegistryAccess.SetKeyValue(productNameKeyName, productName, RegistryValueKind.String);
				appEntry.ProductName = productName;
			}

			appEntry.ExecutablePath = RegistryAccess.GetKeyValue(exePathKeyName) as string;
			if (appEntry.ExecutablePath == null)
			{
				RegistryAccess.SetKeyValue(exePathKeyName, exePath, RegistryValueKind.String);
				appEntry.ExecutablePath = exePath;
			}

			appEntry.URL = RegistryAccess.GetKeyValue(urlKeyName) as string;
			if (appEntry.URL == null)
			{
				RegistryAccess.SetKeyValue(urlKeyName, url, RegistryValueKind.String);
				appEntry.URL = url;
			}

			appEntry.Version = RegistryAccess.GetKeyValue(versionKeyName) as string;
			if (appEntry.Version == null)
			{
				RegistryAccess.SetKeyValue(versionKeyName, appVersion, RegistryValueKind.String);
				appEntry.Version = appVersion;
			}

			RegistryAccess.CloseKey();

			return appEntry;
		}

		public void UpdateAutoPatchVersion()
		{
			var versionKeyName = "Version";
			var appVersion = Application.ProductVersion;
			if (RegistryAccess.CreateSubkey(RegistryHive.LocalMachine, RegistryView.Registry32,
							AutoPatchSubKey))
			{
				RegistryAccess.SetKeyValue(versionKeyName, appVersion, RegistryValueKind.String);
			}
			RegistryAccess.CloseKey();
		}

		/// <summary>
		/// Returns an empty string when the key is missing or reading fails, and null when the
		/// value is not a string.
		/// </summary>
		public string GetCEFLocation()
		{
			var subKey = @"Software\" + CEFLocationKey;
			try
			{
				if (RegistryAccess.OpenSubkey(RegistryHive.LocalMachine, RegistryView.Registry32, subKey))
				{
					return RegistryAccess.GetKeyValue(CEFLocationValueKey, string.Empty) as string;
				}
			}
			catch
			{
			}
			finally
			{
				try
				{
					RegistryAccess?.CloseKey();
				}
				catch
				{
				}
			}

			return string.Empty;
		}

		public bool DeleteAutoPatchEntry()
		{
			try
			{
				RegistryAccess.DeleteSubkey(RegistryHive.LocalMachine, RegistryView.Registry32,
							AutoPatchSubKey);
				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}


		#endregion

		#region file reg changes

		private void CleanShortcuts(bool onInstall)
		{
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string taskBarShortcutFolder = Path.Combine(appData, @"Microsoft\Internet Explorer\Quick Launch\User Pinned\TaskBar");
			string startMenuFolder = Path.Combine(appData, @"Microsoft\Internet Explorer\Quick Launch\User Pinned\StartMenu");

			bool wasException = false;
			try
			{
				wasException = DoCleanShortcuts(startMenuFolder, onInstall);
			}
			catch
			{
			}
			try
			{
				wasException = wasException || DoCleanShortcuts(taskBarShortcutFolder, onInstall);
			}
			catch
			{
			}

			// Explorer is restarted only when some shortcut was deleted or marked read-only.
			if (wasException)
			{
				try
				{
					//kill explorer and restart - shortcuts can't be fixed w/o it
					foreach (Process p in Process.GetProcesses())
					{
						try
						{
							// Only the first process whose main module ends in the explorer path
							// is killed. Processes whose module cannot be read are skipped.
							if (p.MainModule.FileName.ToLower().EndsWith(@":\windows\explorer.exe"))
							{
								p.Kill();
								break;
							}
						}
						catch
						{
						}
					}
					Process.Start("explorer.exe");
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// On install, keeps the last matching shortcut in GetFiles order and marks it read-only.
		/// Every other match, and all matches on uninstall, are deleted. Returns true when any file
		/// was changed.
		/// </summary>
		private bool DoCleanShortcuts(string shortCutFolder, bool onInstall)
		{
			bool wasException = false;
			if (Directory.Exists(shortCutFolder))
			{
				DirectoryInfo hdDir = new DirectoryInfo(shortCutFolder);
                FileInfo[] hdFiles = hdDir.GetFiles("Family Tree Maker 2017*.lnk");
				if (hdFiles != null && hdFiles.Length > 0)
				{
					for (int i = 0; i < hdFiles.Length; i++)
					{
						if ((hdFiles.Length == i + 1) && onInstall)
						{
							if (!hdFiles[i].IsReadOnly)
							{
								//mark it read only
								try
								{
									File.SetAttributes(hdFiles[i].FullName, File.GetAttributes(hdFiles[i].FullName) | FileAttributes.ReadOnly);
									wasException = true;
								}
								catch
								{
								}
							}
						}
						else
						{
							//delete it
							try
							{
								File.Delete(hdFiles[i].FullName);
								wasException = true;
							}
							catch
							{
							}
						}
					}
				}
			}
			return wasException;
		}
		#endregion

		#region Hash
		/// <summary>
		/// All stored hashes come from here. Changing the algorithm, or the UTF-16 encoding used
		/// below, makes every existing install and user hash stop matching.
		/// </summary>
		private string GetHash(string strPlain)
		{
			return GetSHA512(strPlain);
		}

		private static string GetMD5(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}

			return strEncoded;
		}

		//40 chars requiing 20 byte
		private static string GetSHA1(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			SHA1Managed x = new SHA1Managed();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}

			return strEncoded;
		}

		private static string GetSHA256(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			SHA256Managed x = new SHA256Managed();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}

			return strEncoded;
		}

		private static string GetSHA384(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			SHA384Managed x = new SHA384Managed();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}

			return strEncoded;
		}

		/// <summary>
		/// Hashes the UTF-16LE bytes of the text and returns 128 lowercase hex characters, two per
		/// byte.
		/// </summary>
		private static string GetSHA512(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			SHA512CryptoServiceProvider x = new SHA512CryptoServiceProvider();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}
			return strEncoded;
		}

		private static string GetSHA512_OLD(string strPlain)
		{
			byte[] data;

			UnicodeEncoding encoder = new UnicodeEncoding();
			data = encoder.GetBytes(strPlain);

			SHA512Managed x = new SHA512Managed();
			byte[] baHashedValue;
			baHashedValue = x.ComputeHash(data);

			string strEncoded = "";

			foreach (byte b in baHashedValue)
			{
				strEncoded += string.Format("{0:x2}", b);
			}
			return strEncoded;
		}
		#endregion

		#region FileType Registration

		public static readonly string DefaultFtmKeyName = "FTM.File2017";

		public static readonly string[] FTMExtensions = new string[] { ".ftm", ".ftmb", ".ftms" };

		#endregion

	}


	public class RTPatchEntry
	{
		private string _company;
		private string _prodName;
		private string _version;
		private string _url;
		private string _exePath;

		public string Company
		{
			get
			{
				return _company;
			}
			set
			{
				_company = value;
			}
		}

		public string ProductName
		{
			get
			{
				return _prodName;
			}
			set
			{
				_prodName = value;
			}
		}

		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}

		public string URL
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}

		public string ExecutablePath
		{
			get
			{
				return _exePath;
			}
			set
			{
				_exePath = value;
			}
		}
	}

	public class UserWorkFlowException: Exception
	{
		public string FenberaErrorMessage { get; protected set; }
		public string FenberaErrorType { get; protected set; }
		public HttpStatusCode Code { get; protected set; }

		public UserWorkFlowException(string message, HttpStatusCode code) : base(message)
		{
			FenberaErrorMessage = string.Empty;
			FenberaErrorType = string.Empty;
			Code = code;
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, DTDs and external entities in the reply are not fetched.
				doc.XmlResolver = null;
				doc.Load(new StringReader(message));
				// Only a root named "error", in any case, is read. A message that is not XML
				// leaves both fields empty. When a child repeats, the last non-empty one wins.
				if (doc != null && doc.DocumentElement != null && !string.IsNullOrEmpty(doc.DocumentElement.Name) && doc.DocumentElement.Name.ToLower().Equals("error"))
				{
					foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
					{
						if (childNode != null 
							&& !string.IsNullOrEmpty(childNode.Name) 
							&& childNode.Name.ToLower().Equals("type") 
							&& !string.IsNullOrEmpty(childNode.InnerText))
						{
							FenberaErrorType = childNode.InnerText;
						}
						else if (childNode != null 
							&& !string.IsNullOrEmpty(childNode.Name) 
							&& childNode.Name.ToLower().Equals("message") 
							&& !string.IsNullOrEmpty(childNode.InnerText))
						{
							FenberaErrorMessage = childNode.InnerText;
						}
					}
				}
			}
			catch 
			{

			}
		}
	}
}
