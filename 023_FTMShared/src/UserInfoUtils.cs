/*
 * Keeps a string-to-string user info map in several stores at once: a file under the common
 * application data folder, a binary value under a 32-bit local machine registry key, the same
 * under the current user, and an older file read through RegistrationTools. LoadAll reads each
 * store and yields every copy of one id's value. SaveAll sets that id in the first three stores,
 * reading, changing and writing each one. Failures in one store are swallowed so the other stores
 * still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using InstallerLib;
using InstallerLib.Registration;
using Microsoft.Win32;
using TaldaTor.Shared;
using SharedFTMSecure;

namespace FTM.Shared
{
	public static class UserInfoUtils
	{
        /// <summary>
        /// Each constant has "==" appended and is passed through SecureUtils.UnPrivatizeSMK. The
        /// results serve as the registry value name and, through MakeAllUsersKeys, as file names
        /// and registry subkeys.
        /// </summary>
        private const string colorProfile = "amAOBABrUXDU2G05UO/P3w";
        private const string colorProfile1 = "Hn4pZz+TpXZX4NPq5GbUHD0rnSaAnwXt8eKh//lR4cJ9+4xbl+3DX02ZvD2OWD4b7ZwVZWuWgc/eFSE9zrWqgg";
        private const string colorProfile2 = "CQ08trAosGJ7ruOipfd4Htm8iC87KZ+Y/rEVDb4FaiE1VQSOiPTvMuOXGxkiqqmoGBbcDS5ykNcCzOumrbOPjA";
        private const string colorProfile3 = "CQ08trAosGJ7ruOipfd4Ho8IytNlG/XpSmnSJA3nJSPo+D+pYw8yPDuIjshTU2SSjzNckog/r0kgo7MgHKj1gA";
        private const string colorProfile4 = "Hn4pZz+TpXZX4NPq5GbUHD0rnSaAnwXt8eKh//lR4cLfNLeeQVwJMjbeCT0Gre71mb0CO31qi/83QR238B1aWw";

        /// <summary>
        /// Builds the four store locations. The first and fourth are joined to the common
        /// application data folder to make file paths, and the second and third are used as
        /// registry subkey paths as they stand.
        /// </summary>
        private static void MakeAllUsersKeys(string salt, out string key1 /*all users file*/, out string key2 /*local machine 32-bit*/, out string key3 /*current user 32-bit*/, out string key4 /*all users old file*/)
        {
            key1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SecureUtils.UnPrivatizeSMK(colorProfile1 + "==", false, false));
            key2 = SecureUtils.UnPrivatizeSMK(colorProfile2 + "==", false, false);
            key3 = SecureUtils.UnPrivatizeSMK(colorProfile3 + "==", false, false);
            key4 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SecureUtils.UnPrivatizeSMK(colorProfile4 + "==", false, false));
        }

        public static IEnumerable<string> LoadAll(string id, string salt)
        {
            // Results are gathered in full before anything is yielded, because C# forbids yield
            // return inside a try block that has a catch clause.
            var resultDict = new List<Dictionary<string, string>>();
            try
            {
                string path0ForAllUsers;
                string path1;
                string path2;
                string path3;

                MakeAllUsersKeys(salt, out path0ForAllUsers, out path1, out path2, out path3);

                Dictionary<string, string> r;
                try
                {
                    // This overload catches its own errors and returns null. A null is still added
                    // here and later skipped by the null check below.
                    r = Load(path0ForAllUsers);
                    resultDict.Add(r);
                }
                catch (Exception)
                {
                }

                // Registry reads also return null on any failure, including a missing key, a
                // missing value or a value that is not binary.
                r = Load(RegistryHive.LocalMachine, RegistryView.Registry32, path1, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false));
                resultDict.Add(r);

                r = Load(RegistryHive.CurrentUser, RegistryView.Registry32, path2, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false));
                resultDict.Add(r);

                try
                {
                    r = LoadOld(path3);
                    resultDict.Add(r);
                }
                catch (Exception)
                {
                }                
            }
            catch
            {
                // If anything fails outside the guarded reads, for example while computing the
                // locations, nothing is yielded at all, not even results already loaded.
                yield break;
            }

            // Values come out in store order: all-users file, local machine, current user, old
            // file. If the id exists in both the file and the current user store, two values are
            // yielded, the file's first, with no de-duplication.
            foreach (var user in resultDict)
            {
                if (user != null && user.ContainsKey(id))
                {
                    yield return user[id];
                }
            }
        }
        /// <summary>
        /// Opens the subkey, reads the named value as a byte array and deserializes it. CloseKey
        /// runs in finally after a successful open, so the key is released even if deserialization
        /// fails.
        /// </summary>
        private static Dictionary<string, string> Load(RegistryHive regHive, RegistryView regView, string regSubKey, string regValueName)
        {
            try
            {
                var regAccess = RegistryAccessHelper.CreateInstance();
                if (regAccess.OpenSubkey(regHive, regView, regSubKey))
                {
                    try
                    {
                        var regValue = regAccess.GetKeyValue(regValueName) as byte[];

                        if (regValue != null)
                        {
                            using (var  ms = new MemoryStream(regValue))
                            {
                                return Load(ms);
                            }
                        }
                    }
                    finally
                    {
                        regAccess.CloseKey();
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Any failure opening or reading the file gives null, so callers treat that store as
        /// empty.
        /// </summary>
        private static Dictionary<string, string> Load(string filePath)
        {
            try
            {
                using (var file = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
                {
                    return Load(file);
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Reads the older store only through RegistrationTools.LoadUserInfo, and turns any
        /// exception into null.
        /// </summary>
        private static Dictionary<string, string> LoadOld(string filePath)
        {
            Dictionary<string, string> d = null;
            try
            {
                d = RegistrationTools.LoadUserInfo(filePath);
            }
            catch
            {
                return null;
            }
            return d;
        }
        /// <summary>
        /// Malformed or unreadable data returns null instead of throwing. Callers then treat the
        /// store as absent, and SaveAll rewrites it starting from an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> Load(Stream userInfo)
        {
            try
            {
                var ret = SerializationUtils.Deserialize<Dictionary<string, string>>(userInfo, true);
                return ret;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Updates each store separately: it reads the current map, sets id to value, and writes it
        /// back, so entries for other ids are kept. A store that reads as null is rewritten holding
        /// only this id. The older file is read by LoadAll but never written here.
        /// </summary>
        public static void SaveAll(string id, string value, string salt)
        {
            try
            {
                string path0ForAllUsers;
                string path1;
                string path2;
                string path3;

                MakeAllUsersKeys(salt, out path0ForAllUsers, out path1, out path2, out path3);

                try
                {
                    // for all users - file
                    var userInfo = Load(path0ForAllUsers) ?? new Dictionary<string, string>();
                    userInfo[id] = value;
                    // The file gets the access rule from RegistrationTools.GetFullAccessRightsRule
                    // added after it is written.
                    Save(userInfo, path0ForAllUsers, RegistrationTools.GetFullAccessRightsRule());
                }
                catch (Exception)
                {
                }

                // for all users - new value - HLK
                var userInfo2 = Load(RegistryHive.LocalMachine, RegistryView.Registry32, path1, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false)) ?? new Dictionary<string, string>();
                userInfo2[id] = value;
                try
                {
                    Save(userInfo2, RegistryHive.LocalMachine, RegistryView.Registry32, path1, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false));
                }
                catch
                {
                }

                // for current user - new value - HCU
                var userInfo3 = Load(RegistryHive.CurrentUser, RegistryView.Registry32, path2, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false)) ?? new Dictionary<string, string>();
                userInfo3[id] = value;
                try
                {
                    Save(userInfo3, RegistryHive.CurrentUser, RegistryView.Registry32, path2, SecureUtils.UnPrivatizeSMK(colorProfile + "==", false, false));
                }
                catch (Exception)
                {
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Only IOException is caught here. Other failures, such as denied access while setting
        /// security, reach the caller, and SaveAll swallows them.
        /// </summary>
        public static void Save(Dictionary<string, string> userInfo, string key, FileSystemAccessRule fileFullAccessRule = null)
        {
            if (userInfo != null)
            {
                try
                {
                    // Creates the parent folder if it is missing. CreateDirectory does nothing
                    // when the folder already exists.
                    Directory.CreateDirectory(new FileInfo(key).DirectoryName);
                    using (var file = File.OpenWrite(key))
                    {
                        Save(userInfo, file);
                    }
                    // The rule is added to the file's existing access rules, not used to replace
                    // them.
                    if (fileFullAccessRule != null)
                    {
                        var security = File.GetAccessControl(key, AccessControlSections.Access);
                        security.AddAccessRule(fileFullAccessRule);
                        File.SetAccessControl(key, security);
                    }
                    // ORs in Hidden so the file's other attributes are kept.
                    File.SetAttributes(key, File.GetAttributes(key) | FileAttributes.Hidden);
                }
                catch (IOException)
                {
                }
            }
        }
        /// <summary>
        /// CreateSubkey opens the key or creates it. The map is serialized to memory first, because
        /// the registry value must be written as one byte array.
        /// </summary>
        private static void Save(Dictionary<string, string> userInfo, RegistryHive regHive, RegistryView regView, string regSubKey, string regValueName)
        {
            if (userInfo == null)
            {
                return;
            }

            try
            {
                var regAccess = RegistryAccessHelper.CreateInstance();
                if (regAccess.CreateSubkey(regHive, regView, regSubKey))
                {
                    try
                    {
                        using (var ms = new MemoryStream())
                        {
                            Save(userInfo, ms);
                            var buffer = ms.ToArray();
                            // Stored as a binary value, which matches the byte array cast that the
                            // registry Load expects when reading.
                            regAccess.SetKeyValue(regValueName, buffer, RegistryValueKind.Binary);
                        }
                    }
                    finally
                    {
                        regAccess.CloseKey();
                    }
                }
            }
            catch
            {
            }
        }
        private static void Save(Dictionary<string, string> userInfo, Stream stream)
        {
            if (userInfo == null)
            {
                return;
            }
            // The same serializer and flag are used as in Load(Stream), so the file and registry
            // stores share one format.
            SerializationUtils.SerializeToStream(userInfo, stream, true);
        }
    }
}
