/*
 * Data contract summarizing a project: its ID, file size, five record counts and an external id.
 * These are written in the fixed Order 1 to 8, and the counts use names without the Count prefix.
 */
using System;
using System.Runtime.Serialization;

namespace FTM.Services
{
	[DataContract(Namespace = "urn:service.treeapp.example")]
	public class FTMProject
	{
		[DataMember(Order = 7, Name = "Citations")]
		public int CountCitations { get; set; }

		[DataMember(Order = 4, Name = "Media")]
		public int CountMedia { get; set; }

		[DataMember(Order = 3, Name = "People")]
		public int CountPeople { get; set; }

		[DataMember(Order = 5, Name = "Places")]
		public int CountPlaces { get; set; }

		[DataMember(Order = 6, Name = "Sources")]
		public int CountSources { get; set; }

		/// <summary>
		/// With IsRequired = false, incoming data may leave ExternalId out, and it then stays null.
		/// </summary>
		[DataMember(Order = 8, Name = "ExternalId", IsRequired = false)]
		public string ExternalId { get; set; }

		[DataMember(Order = 2, Name = "FileSize")]
		public long FileSize { get; set; }

		[DataMember(Order = 1, Name = "ID")]
		public Guid ID { get; set; }
	}
}
