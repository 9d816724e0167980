/*
 * Packs an exported GEDCOM data file and its media files into a single .gdz zip archive once an
 * export finishes. The handler receives the ExportProvider as sender and writes the data file as
 * the entry gedcom.ged, followed by each media file. It then points the exporter's output, temp
 * and data paths at the archive, so later steps handle the .gdz instead of the plain data file.
 */
using FTM.Import;
using FTM.Shared;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace FTM.Export
{
	public class GedZipMetaExportProvider
	{
		public void _exporter_ExportWorkFinishedAndClose(object sender, EventArgs<ImportSummaryInfo> e)
		{
			var exporter = (ExportProvider)sender;
			// ChangeExtension only swaps the extension, so "tree.ged" becomes "tree.gdz" in the
			// same folder.
			string outputFile = Path.ChangeExtension(exporter._outputFile, ".gdz");
			string outputTempFile = Path.ChangeExtension(exporter._outputTempFile, ".gdz");
			Dictionary<string, (string, long?, string)> mediaFiles = exporter.GetMediaFilesToGDZ;
			// This must run before _outputDataFile is reassigned below, because it reads that path
			// to get the GEDCOM text the export has just written.
			ZipFiles(outputTempFile, exporter._outputDataFile, "gedcom.ged", mediaFiles, exporter);
			exporter._outputDataFile = outputTempFile;
			exporter._outputTempFile = outputTempFile;
			exporter._outputFile = outputFile;
		}

		private bool ZipFiles(string outputZipFile, string mainDataFile, string mainDataFileName, Dictionary<string, (string, long?, string)> mediaFiles, ExportProvider exporter)
		{
			using (var zipStream = new ZipOutputStream(File.Create(outputZipFile)))
			{
				// The data file goes in first, then each media file is read from disk at Item1 and
				// stored in the archive under the name in Item3.
				AddFile(zipStream, mainDataFile, mainDataFileName);
				if (mediaFiles != null && mediaFiles.Count > 0)
				{
					foreach (string key in mediaFiles.Keys)
					{
						string contentPath = mediaFiles[key].Item1;
						string fileName = mediaFiles[key].Item3;
						AddFile(zipStream, contentPath, fileName);
					}
				}
			}
			return true;
		}

		private void AddFile(ZipOutputStream zipFile, string contentPath, string fileName)
		{
			try
			{
				// CleanName turns the name into zip path form before the entry is created.
				var entry = new ZipEntry(ZipEntry.CleanName(fileName));
				var fileInfo = new FileInfo(contentPath);
				// Missing files are skipped, and any failure on one file is passed on to the caller
				// so the archive is not reported as complete.
				if (fileInfo.Exists)
				{
					// Timestamp and size come from the file on disk and are set before
					// PutNextEntry, so the entry header carries them.
					entry.DateTime = fileInfo.LastWriteTime;
					entry.Size = fileInfo.Length;
					zipFile.PutNextEntry(entry);
					using (FileStream fileStream = File.OpenRead(contentPath))
					{
						// The file is copied in 40960-byte chunks until Read returns 0.
						byte[] buffer = new byte[40960];
						int bytesRead;
						do
						{
							bytesRead = fileStream.Read(buffer, 0, buffer.Length);
							zipFile.Write(buffer, 0, bytesRead);
						} while (bytesRead > 0);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
