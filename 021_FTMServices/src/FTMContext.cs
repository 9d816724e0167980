/*
 * Data contract with client, machine and install details, sent under short names. An explicit
 * Order fixes the element order apart from how members are declared. Three values sit in private
 * serialized fields behind typed wrappers: install date as a UTC file time, source id as a numeric
 * string and version as a dotted string.
 */
using System;
using System.Runtime.Serialization;

namespace FTM.Services
{
	[DataContract(Namespace = "urn:service.treeapp.example")]
	public class FTMContext
	{
		/// <summary>
		/// Holds InstallDate as a UTC file time. A zero value reads back as the file-time epoch,
		/// not as DateTime.MinValue.
		/// </summary>
		[DataMember(Order = 7, Name = "IDT")]
		private long _filetimeUtc;

		[DataMember(Order = 2, Name = "SID")]
		private string _sourceId;

		[DataMember(Order = 6, Name = "VER")]
		private string _version;

		[DataMember(Order = 3, Name = "DR")]
		public int DaysRemaining { get; set; }

		public DateTime InstallDate
		{
			get => DateTime.FromFileTimeUtc(_filetimeUtc);
			set => _filetimeUtc = value.ToFileTimeUtc();
		}

		[DataMember(Order = 8, Name = "LCID")]
		public int LocaleId { get; set; }

		[DataMember(Order = 5, Name = "MAC")]
		public string MAC { get; set; }

		[DataMember(Order = 9, Name = "MachineName")]
		public string MachineName { get; set; }

		[DataMember(Order = 10, Name = "OSVersion")]
		public string OSVersion { get; set; }

		[DataMember(Order = 1, Name = "PCODE")]
		public string ProductCode { get; set; }

		[DataMember(Order = 4, Name = "RTT")]
		public string RuntimeType { get; set; }

		[DataMember(Order = 11, Name = "ScreenResolution")]
		public string ScreenResolution { get; set; }

		public int SourceId
		{
			// Zero and null map to each other: 42 is stored as "42", 0 as null. A non-numeric SID
			// makes int.Parse throw here.
			get => _sourceId != null ? int.Parse(_sourceId) : 0;
			set => _sourceId = value != 0 ? value.ToString() : null;
		}

		[DataMember(Order = 12, Name = "TotalMemoryMb")]
		public int TotalMemoryMb { get; set; }

		public Version Version
		{
			// Null or empty reads as null. Otherwise the text must parse as a Version, so "1.2.3"
			// gives major 1, minor 2, build 3, or the getter throws.
			get => string.IsNullOrEmpty(_version) ? null : new Version(_version);
			set => _version = value != null ? value.ToString() : null;
		}
	}
}
