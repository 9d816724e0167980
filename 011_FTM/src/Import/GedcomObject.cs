/*
 * Imports GEDCOM media objects into media files and links them to people or events. Process
 * handles a level-0 media record, ProcessLink a reference to one by xref, and ProcessEmbedded a
 * media object written inline under its owner. Each first finds or creates the media file:
 * GetMediaFile maps xrefs through provider._mediaXRefs, while embedded objects get a fresh file.
 * ProcessLines then lets ProcessLine collect title, file, date, text and flags into private state,
 * and SaveMedia writes that state and resolves the file path. Finally SetAsDefaultImage, and for
 * GEDCOM 7 links SetDefaultImageCrop, may make the file and its crop the person's preferred image.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using TaldaTor.Shared;
using System.Drawing;
using FTM.Data.NextDB;
using FTM.Data.DB;

namespace FTM.Import
{
	/// <summary>
	/// Processes a GEDCOM media object.
	/// </summary>
	class GedcomObject : GedcomRecord
	{
		public string xref;

		/// <summary>
		/// The media file being built; every later step returns early or skips its work when this
		/// is null.
		/// </summary>
		public IDbMediaFile _mediaFile;
		private string _mediaFormat;
		private string _mediaType;
		private string _title;
		private string _date;
		private string _text;
		private string _fileReference;
		private byte[] _blob;
		private string _photoLocation;

		/// <summary>
		/// Set only from a non-empty GEDCOM 7 CROP subtag.
		/// </summary>
		private Rectangle? _crop;
		/// <summary>
		/// Set by a GEDCOM 7 _PHOTO subtag, and lets this file replace a person's existing
		/// preferred image.
		/// </summary>
		private bool _preferred;

		//
		// These methods import the media object.
		// Then the outer method calls ProcessLines to process all
		// nested tags (which include nested OBJE tags).
		// Then it saves the media information here to the database.
		// 

		public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			// Only level-0 media records belong here; links and embedded objects use the other
			// entry points.
			if (!line.IsMedia || line.Level != 0)
				provider.OnCriticalError();

			if (!line.IsXRef && !line.HasXRef)		// XRef is required in media object defn. (0 OBJE). Sigh...
			{
				provider.LogError(line.LineNum, GedcomErrCode.MediaNoXref);
				return;
			}

			// GetMediaFile gives a non-positive id for a void xref or a failed create, which skips
			// all further work.
			if ((int)GetMediaFile(line, provider) > 0)
			{
				// Handle contained media in GEDCOM.
				ProcessLines(line, provider);

				// Go to database and create the media.
				SaveMedia(provider);

				SetAsDefaultImage(line, provider, DbObject);
			}
		}

		public void ProcessLink(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			// A link reuses the media file already mapped to its xref, or creates an empty one
			// that the level-0 record with the same xref will find and fill later through the same
			// mapping.
			if ((int)GetMediaFile(line, provider) > 0)
			{
				if (provider.IsGedcom7xx)
				{
					// OBJE processing not shared with Process, a Media Object not a Media Reference!
					ProcessLines(line, provider);
					// The crop is stored per xref in provider._mediaCropRects before
					// SetDefaultImageCrop reads it below; a later link with the same xref and a
					// crop overwrites it.
					if (_crop != null)
					{
						if (!((Rectangle)_crop).IsEmpty)
						{
							// Store the CROP values with the media xref.
							provider._mediaCropRects[line.XRef] = (Rectangle)_crop;
						}
					}
					// Cannot store the PREF status with the media xref as more than one person or event
					// can prefer the same media item with different a PREF statuses.
				}

				// -1 asks for the default crop on the link itself; any GEDCOM 7 crop goes onto the
				// person's preferred image instead.
				provider.FtmDatabase.DbMediaLinkManager.AddMediaFile(DbObject, _mediaFile, -1); // Use default crop
				SetAsDefaultImage(line, provider, DbObject);
				SetDefaultImageCrop(line, provider, DbObject);
			}
		}

		public bool ProcessEmbedded(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			// The OBJE tag can come with OE (owner event) or OP (owner person).
			//  It's always a media object, never a media link

			if (line.Tag != "OBJE" && line.Tag != "OBJECT")
				provider.OnCriticalError();

			// Embedded objects need an owner: the media file is created tied to DbObject, and
			// without one nothing is imported.
			if (DbObject != null)
				_mediaFile = provider.FtmDatabase.DbMediaFileManager.CreateMediaFile(DbObject);
			else
				return false;

			if (_mediaFile != null)
			{
				// For ImportSource.Other the OBJE value itself can hold the file reference; a FILE
				// subtag processed next replaces it.
				if (provider.ImportSource == ImportSource.Other && !string.IsNullOrEmpty(line.Text))		// No FILE tag present, value in OBJE.
					_fileReference = line.Text;

				ProcessLines(line, provider);

				// A reference that is an absolute non-file URI is rejected, and the media file
				// just created is removed again.
				if (!ValidateMedia())
				{
					provider.LogError(line.LineNum, GedcomErrCode.InvalidPath);
					provider.FtmDatabase.DbMediaFileManager.RemoveObject(_mediaFile);

					return false;
				}

				SaveMedia(provider);

				SetAsDefaultImage(line, provider, DbObject);

				return true;
			}
			return false;
		}

		// Sets the preferred media file selected to be the default image for this person.
		private void SetAsDefaultImage(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbo)
		{
			if (_mediaFile == null)
				return;

			// Under GEDCOM 7 the file becomes preferred when the person has none yet (id zero or
			// less) or a _PHOTO subtag marked it; otherwise the first linked image keeps the
			// place.
			if (provider.IsGedcom7xx)
			{
				if (dbo is IDbPerson person)
				{
					// Only need to set it if it hasn't been set or is being set by this tag.
					if (((IDbPerson)person).PreferredMediaFileId <= 0 || _preferred == true)
					{
						((IDbPerson)person).PreferredMediaFileId = _mediaFile.ID;
						provider.FtmDatabase.DbPersonManager.SaveObject((IDbPerson)person);
					}
				}
			}
			else
			{
				// Ignore OBJE for setting DPI in Fenbera trees. Only use "_PHOTO" tag.
				if (provider.ImportSource != ImportSource.FenberaDotComTrees || line.Tag == "_PHOTO")
				{
					if (dbo is IDbPerson person)
					{
						// Only need to set it if it hasn't been set or is being set by this tag.
						if (((IDbPerson)person).PreferredMediaFileId <= 0 || line.Tag == "_PHOTO")
						{
							((IDbPerson)person).PreferredMediaFileId = _mediaFile.ID;
							provider.FtmDatabase.DbPersonManager.SaveObject((IDbPerson)person);
						}
					}
				}
			}
		}

		private void SetDefaultImageCrop(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbo)
		{
			if (!provider.IsGedcom7xx)
				return;

			if (_mediaFile == null)
				return;

			if (dbo is IDbPerson person)
			{
				// The crop applies only when this file ended up as the preferred image, and only
				// if a crop was recorded for this xref.
				if (person.PreferredMediaFileId != _mediaFile.ID)
					return;

				if (!provider._mediaCropRects.ContainsKey(line.XRef))
					return;

				Rectangle crop = provider._mediaCropRects[line.XRef];
				// X, Y, width and height carry over unchanged; the remaining CropRect arguments
				// are empty.
				person.PreferredMediaFileCrop = new CropRect(crop.X, crop.Y, crop.Width, crop.Height, string.Empty, null);
				provider.FtmDatabase.DbPersonManager.SaveObject(person);
			}
		}

		// Finalize the processing of the media object link instance.
		//========
		// Locate or insert a media object into the database.  Additionally, add a new media link for
		// embedded links.
		private FileID GetMediaFile(GedcomLine line, GedcomImportProvider provider)
		{
			FileID mediaId = (FileID)(-1);
			// A void xref cannot be mapped, so -1 is returned and no file is touched.
			if (line.HasVoidXRef)       // Links must have an XRef
				return mediaId;

			// Find the GEDCOM XRef mapping to our internal mediafile_id
			if (provider._mediaXRefs.TryGetValue(line.XRef, out mediaId))
			{
				_mediaFile = provider.FtmDatabase.DbMediaFileManager.Get((int)mediaId);
			}
			else
			{
				// Else, first time this XRef has been referenced.
				_mediaFile = provider.FtmDatabase.DbMediaFileManager.CreateMediaFile();
				// The mapping is recorded only when creation succeeded; otherwise the returned id
				// is the default zero left by the failed lookup, which callers also treat as
				// nothing found.
				if (_mediaFile != null)
					provider._mediaXRefs[line.XRef] = mediaId = (FileID)_mediaFile.ID;
			}
			return mediaId;
		}

		/// <summary>
		/// Determine whether the _fileReference refers to a local file or urn.
		/// </summary>
		/// <returns>True for a local file and false for a non-file URI.</returns>
		private bool ValidateMedia()
		{
			if (_mediaFile == null)
				return false;

			// If a True url then drop if invalid, else (probably still a local file)
			if (!string.IsNullOrEmpty(_fileReference))
			{
				try
				{
					Uri uri = new Uri(_fileReference, UriKind.RelativeOrAbsolute);
					if (uri.IsAbsoluteUri && uri.Scheme != Uri.UriSchemeFile)
					{
						return false;
					}
					// else assume it's a local file
				}
				catch (UriFormatException e)
				{
					Trace.Fail(e.Message);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Save media to the database.
		/// </summary>
		private void SaveMedia(GedcomImportProvider provider)
		{
			if (_mediaFile != null)
			{
				_mediaFile.Caption = _title;
				// The ?? keeps a date already written to FileDate by a plain DATE subtag when no
				// structured FILE date was given.
				_mediaFile.FileDate = _date ?? _mediaFile.FileDate;
				_mediaFile.Description = _text;

				_mediaFile.FileName = _fileReference;
				// A place is appended to the description after a blank line, for example text
				// "Beach" and place "Nice" give "Beach\r\n\r\nLocation: Nice".
				if (!string.IsNullOrEmpty(_photoLocation))
				{
					if (!string.IsNullOrEmpty(_mediaFile.Description))
						_mediaFile.Description += "\r\n\r\n";

					_mediaFile.Description += "Location: " + _photoLocation;
				}

				if (_fileReference != null)
				{
					// Checks where the file was not found.
					bool fileFound = false;
					if (!File.Exists(_fileReference))
					{
						// A reference without a drive colon and backslash is retried relative to
						// the imported GEDCOM file's folder, for example "img\a.jpg" beside
						// "C:\trees\f.ged" becomes "C:\trees\img\a.jpg".
						if (!_fileReference.Contains(@":\"))
						{
							FileInfo gedFile = new FileInfo(provider._fileToImport);
							string possiblePath = string.Format(@"{0}\{1}", gedFile.DirectoryName, _fileReference);

							if (File.Exists(possiblePath))
							{
								_fileReference = possiblePath;
								_mediaFile.FileName = _fileReference;

								fileFound = true;
							}
						}
					}
					else
					{
						_mediaFile.FileName = _fileReference;

						fileFound = true;
					}

					// The provider receives the final name and whether the file was found, and may
					// hand back a different path that then replaces it.
					if (provider.TryPostSaveMediaFile(_mediaFile.FileName, fileFound, out string validMediaPath))
					{
						_mediaFile.FileName = validMediaPath;
					}
				}
				else if (_blob != null)
				{
					// Create a file from the data if no file reference.
					FileInfo dbFile = new FileInfo(provider.DatabaseFilename);

					// Without a reference, the bytes in _blob are written to a file named by xref
					// in the database's folder, replacing any file already there.
					_fileReference = dbFile.DirectoryName + @"\" + xref;

					if (File.Exists(_fileReference))
						File.Delete(_fileReference);

					FileStream newImg = File.Create(_fileReference);
					BinaryWriter writer = new BinaryWriter(newImg);

					writer.Write(_blob);
					writer.Close();
					newImg.Close();

					_mediaFile.FileName = _fileReference;
				}

				// A fixed path is stored whenever no name resulted, so FileName is never saved
				// empty.
				if (string.IsNullOrEmpty(_mediaFile.FileName))
					_mediaFile.FileName = "C:\\File Not Found.jpg";

				//save
				provider.FtmDatabase.DbMediaFileManager.SaveObject(_mediaFile);
			}

		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			string file;

			switch (line.Tag)
			{
				case "TITLE":       // GEDCOM 5.6.x
				case "TITL":        // GEDCOM 5.5.x
					_title = line.Text;
					break;

				case "FORM":        // GEDCOM 5.5.x
					_mediaFormat = line.Text;
					break;

				case "FILE":        // GEDCOM 5.6.x
					// GEDCOM 5.6.x may get MIME type from structured FILE tag.
					if (line.NumLines > 0)
					{
						GedcomObjectFile of = new GedcomObjectFile(line, provider);
						_mediaFormat = of.MediaFormat;
						file = of.FileReference;
						_mediaType = of.MediaType;
						_title = of.Title;
						_date = of.Date;
						_text = of.Text;
					}
					else
						file = line.Text;

					// GEDCOM 5.6.x expects all file names to be a URN indicating the target.
					//   Local files are specified using the file href.
					// GEDCOM 5.5.x expects file names to be local only.
					if (!string.IsNullOrWhiteSpace(file) && provider.IsGedcom7xx &&
						Uri.IsWellFormedUriString(file, UriKind.Absolute) &&
						Uri.TryCreate(file, UriKind.Absolute, out Uri uri) && uri.IsFile)
					{
						_fileReference = uri.LocalPath;
					}
					else
						_fileReference = file;
					break;

				case "_DATE":       // GEDCOM 5.5.x
				case "DATE":        // GEDCOM 5.6.x
					// This will be in the format: 30 Sep 2005
					if (_mediaFile == null)
						break;
					// This writes straight to the media file, so SaveMedia keeps it unless a
					// structured FILE date is set.
					_mediaFile.FileDate = line.Text;            // Save string for now, convert to encoded date after save.
					break;

				case "PLAC":        // GEDCOM 5.5.x
				case "PLACE":       // GEDCOM 5.6.x
					_photoLocation = line.Text;
					break;

				case "_TEXT":       // GEDCOM 5.5.x
				case "TEXT":        // GEDCOM 5.6.x
					_text = line.Text;
					break;

				case "NOTE":        // Process from GEDCOM 5.6.x and 5.5.x
					if (_mediaFile != null)
						provider.ImportNote(line, _mediaFile);
					break;

				case "SNOTE":       //only use SNOTE for GEDCOM 7
					if (provider.IsGedcom7xx == false)
						return false;
					else
					{
						if (_mediaFile != null)
							provider.ImportNote(line, _mediaFile);
					}
					break;

				case "RESN":        // GEDCOM 5.6.x only
					if (!provider.IsGedcom7xx)
						return false;
					else
					{
						if (_mediaFile != null)
							_mediaFile.IsPrivate = true;
					}
					break;

				case "_PRIV":       // GEDCOM 5.5.x, private
				case "_PRIVATE":	// GEDCOM 5.5.x, private
					if (_mediaFile != null)
						_mediaFile.IsPrivate = true;
					break;

				case "CROP":
					if (!provider.IsGedcom7xx)
						return false;
					else
					{
						GedcomCrop gcrop = new GedcomCrop();
						gcrop.ProcessLines(line, provider);
						// Empty crops are dropped, so an earlier non-empty one stays.
						if (!gcrop.Crop.IsEmpty)
						{
							_crop = gcrop.Crop;
						}
					}
					break;

				case "_PHOTO":
					if (!provider.IsGedcom7xx)
						return false;
					else
					{
						_preferred = true;
					}
					break;

				// No storage for other contained tags.
				case "BLOB":
				// These are accepted without storing anything, so they are not logged as invalid.
				case "REFN":
				case "REFERENCE":
				case "REC_ID_NUMBER": // 7.0.0.1 added
				case "RIN":
				case "CHAN":
				case "CHANGE":
					break;

				default:
					return false;
			}
			return true;
		}
	}
}
