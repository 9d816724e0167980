/*
 * Writes "tabMediaError" rows. Each media record gets one row per warning returned by
 * MediaChecker, or a single row with empty errors when IncludeMediaWithoutErrors is set. Two more
 * checks then add rows for unused files in the media folder and for files found in several
 * folders. Both checks receive the lowercased filenames gathered from the media records visited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class MediaErrorsReportDocument : BaseReportDocument
	{
		public MediaErrorsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "MediaErrorsReport";
		}

		//_____ BaseReportDocument methods __________________________________
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			// This local shadows the field with the same name; the direct cast throws on any other
			// options type.
			MediaErrorsReportOptions reportOptions = (MediaErrorsReportOptions)this.reportOptions;

			List<string> mediaFilenames = new List<string>();
			foreach (IMedia media in dbManager.Media.GetAll())
			{
				// The filename is added before the cancel check, and break, unlike return, still
				// runs both folder checks below with whatever filenames were gathered so far.
				mediaFilenames.Add(media.Filename.ToLower());

				if (CancelReportGeneration) break;

				// Asks for every warning kind at once; each kind returned becomes its own row.
				List<MediaChecker.ImprobableMedia> improbableMediaWarnings = TaldaTor.Shared.MediaChecker.Default.CheckMediaForErrors
				(
					this.dbManager, media, TaldaTor.Shared.MediaChecker.ImprobableMedia.All
				);
				// With IncludeMediaWithoutErrors set but no warnings, a single row with an empty
				// errors column is written for that media.
				if ((improbableMediaWarnings.Count != 0) || reportOptions.IncludeMediaWithoutErrors)
				{
					if (improbableMediaWarnings.Count == 0)
						WriteMediaError(media.ID.ToString(), media.ToString(), media.Filename, media.IsPrivate, string.Empty);
					foreach (TaldaTor.Shared.MediaChecker.ImprobableMedia improbableMediaWarning in improbableMediaWarnings)
					{
						WriteMediaError(media.ID.ToString(), media.ToString(), media.Filename, media.IsPrivate, improbableMediaWarning.ToString());
					}
				}
			}

			// NOTE: We must also show related but unused files
			foreach (FileInfo file in TaldaTor.Shared.MediaChecker.Default.CheckFileInMediaFolderUnused
				(
					this.dbManager, mediaFilenames, TaldaTor.Shared.MediaChecker.ImprobableMedia.FileInMediaFolderUnused
				)
			)
			{
				// Unused files have no media record, so the ID is empty, the caption is the bare
				// file name and the row is marked not private.
				WriteMediaError(string.Empty, Path.GetFileName(file.FullName), file.FullName, false, "FileInMediaFolderUnused");
			}

			foreach (FileInfo file in TaldaTor.Shared.MediaChecker.Default.CheckFileInMultipleFolders
				(
					this.dbManager, mediaFilenames, TaldaTor.Shared.MediaChecker.ImprobableMedia.FileInMultipleFolders
				)
			)
			{
				// One file sits in several places, so the filename column holds fixed text instead
				// of a single path.
				WriteMediaError(string.Empty, Path.GetFileName(file.FullName), "[multiple folder locations]", false, "FileInMultipleFolders");
			}
		}

		//_____ privates ____________________________________________________
		private void WriteMediaError(string mediaID, string caption, string filename, bool isPrivate, string errors)
		{
			xmlWriter.WriteStartElement("tabMediaError");
			ReportUtils.WriteElement(xmlWriter, "colID", mediaID);
			ReportUtils.WriteElement(xmlWriter, "colMedia", caption);
			ReportUtils.WriteElement(xmlWriter, "colFilename", filename);
			ReportUtils.WriteElement(xmlWriter, "colIsPrivate", isPrivate.ToString());
			ReportUtils.WriteElement(xmlWriter, "colErrors", errors);
			xmlWriter.WriteEndElement();
		}
	}
}
