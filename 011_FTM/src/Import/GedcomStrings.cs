/*
 * Maps each import error code to its localised message template and formats those messages for the
 * import log. The table is built lazily by the first GetErrorString call, or earlier by an
 * explicit InitializeErrors call. FormatErrorString adds argument formatting on top, with a
 * generic fallback message.
 */
using System;
using System.Collections.Generic;

namespace FTM.Import
{
	public class GedcomStrings
	{
		/// <summary>
		/// Null until InitializeErrors runs; each call to InitializeErrors rebuilds the table from
		/// scratch.
		/// </summary>
		protected static Dictionary<GedcomErrCode, string> errors;
		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private GedcomStrings()
		{
		}

		public static void InitializeErrors()
		{
			errors = new Dictionary<GedcomErrCode, string>();

			// Success maps to an empty message.
			errors[GedcomErrCode.Success] = String.Empty;
			errors[GedcomErrCode.InvalidLevel] = ImportStrings.GedcomErrorInvalidLevel;
			errors[GedcomErrCode.LevelTooLarge] = ImportStrings.GedcomErrorLevelTooLarge;
			errors[GedcomErrCode.MissingTag] = ImportStrings.GedcomErrorMissingTag;
			errors[GedcomErrCode.InvalidTag] = ImportStrings.GedcomErrorInvalidTag;
			errors[GedcomErrCode.UnknownTag] = ImportStrings.GedcomErrorUnknownTag;
			errors[GedcomErrCode.InvalidXRef] = ImportStrings.GedcomErrorInvalidXref;
			errors[GedcomErrCode.ConcWrong] = ImportStrings.GedcomErrorInvalidConc;
			errors[GedcomErrCode.ContWrong] = ImportStrings.GedcomErrorInvalidCont;
			errors[GedcomErrCode.InvalidRecord] = ImportStrings.GedcomErrorInvalidRecord;
			errors[GedcomErrCode.IndNoXRef] = ImportStrings.GedcomErrorIndNoXref;
			errors[GedcomErrCode.FamNoXRef] = ImportStrings.GedcomErrorFamNoXref;
			errors[GedcomErrCode.FamsNoXRef] = ImportStrings.GedcomErrorFamsNoXref;
			errors[GedcomErrCode.FamcNoXRef] = ImportStrings.GedcomErrorFamcNoXref;
			errors[GedcomErrCode.NoteNoXRef] = ImportStrings.GedcomErrorNoteNoXref;
			errors[GedcomErrCode.NoteIgnoreTag] = ImportStrings.GedcomErrorIgnoreNoteTag;
			errors[GedcomErrCode.NoNotes_XRef] = ImportStrings.GedcomErrorNoNotesForXref;
			errors[GedcomErrCode.NoNotes] = ImportStrings.GedcomErrorNoNotes;
			errors[GedcomErrCode.ChangeIgnoreTag] = ImportStrings.GedcomErrorIgnoreChangeTag;
			errors[GedcomErrCode.ChangeMissing] = ImportStrings.GedcomErrorChanMissingDate;
			errors[GedcomErrCode.ChangeBad] = ImportStrings.GedcomErrorChanParsingFailed;
			errors[GedcomErrCode.TextTooLong] = ImportStrings.GedcomErrorTextTooLong;
			errors[GedcomErrCode.HdrDateMissing] = ImportStrings.GedcomErrorHeaderDateMissing;
			errors[GedcomErrCode.HdrDateBad] = ImportStrings.GedcomErrorHeaderDateBad;
			errors[GedcomErrCode.InvalidUid] = ImportStrings.GedcomErrorInvalidUid;
			errors[GedcomErrCode.HusbNoXRef] = ImportStrings.GedcomErrorHusbNoXref;
			errors[GedcomErrCode.WifeNoXRef] = ImportStrings.GedcomErrorWifeNoXref;
			errors[GedcomErrCode.ChildNoXRef] = ImportStrings.GedcomErrorChildNoXref;
			errors[GedcomErrCode.UnknownRel] = ImportStrings.GedcomErrorUnknownRelationship;
			errors[GedcomErrCode.AgeNotNum] = ImportStrings.GedcomErrorAgeNotNum;
			errors[GedcomErrCode.AgeBadRange] = ImportStrings.GedcomErrorAgeBadRange;
			errors[GedcomErrCode.DateInvalid] = ImportStrings.GedcomErrorDateInvalid;
			errors[GedcomErrCode.CustomFactInvalid] = ImportStrings.GedcomErrorInvalidCustomFact;
			errors[GedcomErrCode.MediaNoXref] = ImportStrings.GedcomErrorMediaNoXref;
			errors[GedcomErrCode.MediaIgnoreTag] = ImportStrings.GedcomErrorIgnoreMediaTag;
			errors[GedcomErrCode.SourceIgnoreTag] = ImportStrings.GedcomErrorIgnoreSouceTag;
			errors[GedcomErrCode.SourceNoXRef] = ImportStrings.GedcomErrorSourceNoXref;
			errors[GedcomErrCode.RepoIgnoreTag] = ImportStrings.GedcomErrorIgnoreRepoTag;
			errors[GedcomErrCode.RepoNoXRef] = ImportStrings.GedcomErrorRepoNoXref;
			errors[GedcomErrCode.InvalidData] = ImportStrings.GedcomErrorInvalidData;
			errors[GedcomErrCode.InvalidPath] = ImportStrings.GedcomErrorInvalidMediaPath;
		}

		/// <summary>
		/// A code missing from the table throws rather than returning a default, and
		/// FormatErrorString relies on that to switch to its fallback.
		/// </summary>
		public static string GetErrorString(GedcomErrCode error)
		{
			if (errors == null)
			{
				InitializeErrors();
			}
			if (errors.ContainsKey(error))
			{
				return errors[error];
			}
			else
			{
				throw new Exception("Unknown GedcomErrCode: " + error.ToString());
			}
		}

		/// <summary>
		/// Called with no extra arguments, args is an empty array rather than null, so the template
		/// still goes through string.Format.
		/// </summary>
		public static string FormatErrorString(GedcomErrCode code, params object[] args)
		{
			try
			{
				if (args != null)
				{
					return string.Format(GetErrorString(code), args);
				}	
				return GetErrorString(code);
			}
			catch (Exception)
			{
				// Reached for an unknown code or a template placeholder with no matching argument.
				// The generic message carries the numeric value of the code.
				return string.Format(ImportStrings.GedcomErrorUnknownCode, ((int)code).ToString());
			}
		}
	}
}
