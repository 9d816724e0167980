using System;
using Microsoft.Win32;

namespace InstallerLib
{
	/// <summary>
	/// Works on one registry key at a time: the key last opened or created, until CloseKey.
	/// </summary>
	public interface IRegistryAccess
	{
		bool OpenSubkey(RegistryHive hive, RegistryView view, string subKey);
		bool CreateSubkey(RegistryHive hive, RegistryView view, string subKey);
		void DeleteSubkey(RegistryHive hive, RegistryView view, string subKey);
		object GetKeyValue(string name);
		object GetKeyValue(string name, object defaultValue);
		void SetKeyValue(string name, object value, RegistryValueKind kind);
		void CloseKey();
	}

	public static class RegistryAccessHelper
	{
		public static IRegistryAccess CreateInstance()
		{
			return new RegistryAccess();
		}

		private class RegistryAccess : IRegistryAccess
		{
			private RegistryKey _baseKey;
			private RegistryKey _key;

			/// <summary>
			/// Opens the key for reading; a missing key gives false.
			/// </summary>
			public bool OpenSubkey(RegistryHive hive, RegistryView view, string subKey)
			{
				CloseKey();
				try
				{
					_baseKey = RegistryKey.OpenBaseKey(hive, view);
					_key = _baseKey.OpenSubKey(subKey, false);
				}
				catch
				{
					CloseKey();
				}
				return _key != null;
			}

			/// <summary>
			/// Opens the key for writing, creating it when missing; false when that fails.
			/// </summary>
			public bool CreateSubkey(RegistryHive hive, RegistryView view, string subKey)
			{
				CloseKey();
				try
				{
					_baseKey = RegistryKey.OpenBaseKey(hive, view);
					_key = _baseKey.CreateSubKey(subKey);
				}
				catch
				{
					CloseKey();
				}
				return _key != null;
			}

			/// <summary>
			/// Deletes the key with all its subkeys; a missing key is no error.
			/// </summary>
			public void DeleteSubkey(RegistryHive hive, RegistryView view, string subKey)
			{
				CloseKey();
				using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
				{
					baseKey.DeleteSubKeyTree(subKey, false);
				}
			}

			public object GetKeyValue(string name)
			{
				return _key?.GetValue(name);
			}

			public object GetKeyValue(string name, object defaultValue)
			{
				return _key != null ? _key.GetValue(name, defaultValue) : defaultValue;
			}

			/// <summary>
			/// A null name writes the key's default value.
			/// </summary>
			public void SetKeyValue(string name, object value, RegistryValueKind kind)
			{
				if (_key == null)
				{
					throw new InvalidOperationException("No registry key is open.");
				}
				_key.SetValue(name ?? string.Empty, value, kind);
			}

			public void CloseKey()
			{
				_key?.Close();
				_key = null;
				_baseKey?.Close();
				_baseKey = null;
			}
		}
	}
}
