/*
 * Holds run and install values and binds them to the SettingsPropertyValue given at construction.
 * Every setter stores its value and then sets IsDirty on that property value, so the settings
 * system knows it has to write the object on the next save. This happens even when the new value
 * equals the old one. Getters only read their backing field.
 */
using System;
using System.Configuration;

namespace FTM.Shared
{
	public class RunOptions
	{
		/// <summary>
		/// propVal must not be null: every setter dereferences it, so a null here only fails at the
		/// first property assignment.
		/// </summary>
		public RunOptions(SettingsPropertyValue propVal)
		{
			_propVal = propVal;
		}

		private string _productCode;
		public string ProductCode
		{ get { return _productCode; } set { _productCode = value; _propVal.IsDirty = true; } }

		private string _sourceId;
		public string SourceId
		{ get { return _sourceId; } set { _sourceId = value; _propVal.IsDirty = true; } }

		private string _languageCode;
		public string LanguageCode
		{ get { return _languageCode; } set { _languageCode = value; _propVal.IsDirty = true; } }

		private char _runtimeType;
		public char RuntimeType
		{ get { return _runtimeType; } set { _runtimeType = value; _propVal.IsDirty = true; } }

		private DateTime _installDate;
		public DateTime InstallDate
		{ get { return _installDate; } set { _installDate = value; _propVal.IsDirty = true; } }

		private string _mac;
		public string MAC
		{ get { return _mac; } set { _mac = value; _propVal.IsDirty = true; } }

		private int _daysRemaining;
		public int DaysRemaining
		{ get { return _daysRemaining; } set { _daysRemaining = value; _propVal.IsDirty = true; } }

		private bool _isRegistered;
		public bool IsRegistered
		{ get { return _isRegistered; } set { _isRegistered = value; _propVal.IsDirty = true; } }

		/// <summary>
		/// Shared by all eight setters; only its IsDirty flag is ever touched.
		/// </summary>
		private SettingsPropertyValue _propVal;

	}
}
