using System;


namespace FTM.Import
{
	/// <summary>
	/// Type of an IException
	/// </summary>
	public enum ImportExceptionType
	{
		/// <summary>
		/// Members have no explicit values, so numbering follows declaration order and reordering
		/// changes each member's number.
		/// </summary>
		NotSupportedFileType,           // file is not in restore format
    NotSupportedVersionGeneral,     // restore format not supported
    FTW4OrOlder,
    Unknown                         // unknown exception
	} //ImportExceptionType
}
