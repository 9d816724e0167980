/*
 * Imports a GEDCOM multimedia object into a database media file and attaches it to its owner.
 * Process handles a level-0 record, ProcessLink a pointer to one, and ProcessEmbedded an inline
 * object. The first two find or create the media file through the provider's xref-to-ID map, so a
 * link and its record share one media file. ProcessLines reads child lines into fields first, then
 * SaveMedia copies them onto the media file, resolves and possibly moves the file, and saves it.
 */
using System;
using System.Diagnostics;
using System.IO;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Import
{	
	/// <summary>
	/// Summary for GedcomObject.
	/// </summary>
	internal class GedcomObject : GedcomRecord
	{
		public string xref;
        public IDbMediaFile _mediaFile;
		
		string _mediaFormat;
		string _mediaType;
		string _fileReference;
		string _title;
		string _date;
		string _text;
		byte[] _blob;
        private string _photoLocation;
		
		public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if ((!line.IsMedia)||(line.Level != 0))
				provider.CriticalError();

			if ((!line.IsXRef)&&(!line.HasXRef))
			{
				provider.LogError(line.LineNum, GedcomErrCode.MediaNoXref);
				return;
			}
			
			if ((int)GetMediaFile(line, provider) <= 0)
				return;
			
			ProcessLines(line, provider);
			SaveMedia(provider);
			
			SetAsDefaultImage(line, provider, DbObject);
		}
		
		/// <summary>
		/// Links the media file for the pointer's xref to DbObject without reading child lines;
		/// caption, file and other details arrive only when Process handles the level-0 record with
		/// that xref and finds the same media file through the shared map.
		/// </summary>
		public void ProcessLink(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if ((int)GetMediaFile(line, provider) <= 0)
				return;
			
			provider.FtmDatabase.DbMediaLinkManager.AddMediaFile(DbObject, _mediaFile, -1);
			
			SetAsDefaultImage(line, provider, DbObject);
		}
		
		public bool ProcessEmbedded(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if ((line.Tag != "OBJE")&&(line.Tag != "OBJECT"))
				provider.CriticalError();
			
            // Embedded objects have no xref, so a new media file is created for DbObject and is
            // not entered in the xref map.
            if (DbObject != null)
                _mediaFile = provider.FtmDatabase.DbMediaFileManager.CreateMediaFile(DbObject, -1);
            else
                return false;

			if (_mediaFile != null)
			{
				// For FTM sources the object line's own text becomes the file reference; a FILE
				// child read by ProcessLines can still replace it.
				if ((provider.ImportSource == ImportSource.FTM) && (!string.IsNullOrEmpty(line.Text)))
					_fileReference = line.Text;

				ProcessLines(line, provider);
				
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
		
		/// <summary>
		/// Only a _PHOTO line on a person makes this media file the person's preferred image; any
		/// other tag or owner type is left untouched.
		/// </summary>
		private void SetAsDefaultImage(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbo)
		{
			if (_mediaFile == null)
				return;
			
			if (line.Tag != "_PHOTO")
				return;
			
			if (!(dbo is IDbPerson))
				return;
			
			var person = dbo as IDbPerson;
			person.PreferredMediaFileId = _mediaFile.ID;
			provider.FtmDatabase.DbPersonManager.SaveObject(person);
		}
		
		/// <summary>
		/// Reuses the media file already mapped to the xref, otherwise creates one and records its
		/// ID so later records and links with that xref reuse it.
		/// </summary>
		private FileID GetMediaFile(GedcomLine line, GedcomImportProvider provider)
		{
			FileID mediaFileId = (FileID)(-1);
			if (provider._mediaXRefs.TryGetValue(line.XRef, out mediaFileId))
			{
				_mediaFile = provider.FtmDatabase.DbMediaFileManager.Get((int)mediaFileId);
			}
			else
			{
				_mediaFile = provider.FtmDatabase.DbMediaFileManager.CreateMediaFile();
				if (_mediaFile != null)
					provider._mediaXRefs[line.XRef] = mediaFileId = (FileID)_mediaFile.ID;
			}
			return mediaFileId;
		}
		
		bool ValidateMedia()
		{
			if (_mediaFile == null)
				return false;
			
			if (!string.IsNullOrEmpty(_fileReference))
			{
				try 
				{
				    var fileUri = new Uri(_fileReference, UriKind.RelativeOrAbsolute);
				    if (fileUri.IsAbsoluteUri && fileUri.Scheme != Uri.UriSchemeFile)
				        return false;
				}
				catch(UriFormatException ex)
				{
					Trace.Fail(ex.Message);	
					return false;
				}
			}
			return true;
		}

		private static bool IsInImportFolder(string fileName, GedcomImportProvider provider)
		{
			// The trailing separator stops a sibling folder with the same prefix from matching:
			// with the GEDCOM in C:\imp, C:\imp2\a.jpg fails the case-insensitive test while
			// C:\imp\a.jpg passes.
			var baseDir = Path.GetFullPath(new FileInfo(provider._fileToImport).DirectoryName);
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(fileName);
			return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
		}

		private void SaveMedia( GedcomImportProvider provider )
		{
			if (_mediaFile != null)
			{
				_mediaFile.Caption = _title;
				if (_date != null)
					_mediaFile.FileDate = _date;
				if (_text != null)
					_mediaFile.Description = _text;
				_mediaFile.FileName = _fileReference;

                // The place is appended after a blank line, so 'Wedding' plus 'Boston' gives
                // 'Wedding', two line breaks, then 'Location: Boston'.
                if (!string.IsNullOrEmpty(_photoLocation))
                {
                    if (!string.IsNullOrEmpty(_mediaFile.Description))
                        _mediaFile.Description += "\r\n\r\n";

                    _mediaFile.Description += "Location: " + _photoLocation;
                }

				// The file is sought at the path as given, then, if the reference holds no ':\',
				// in the GEDCOM file's folder; when neither exists FileName keeps the raw
				// reference.
				if (_fileReference != null)
				{
					bool foundMedia = false;
					
					// search for media in the path as given
					if (!File.Exists(_fileReference))
					{
						// search for the media in the same directory as the gedcom file
						if (!_fileReference.Contains(":\\"))
						{
							var gedFileInfo = new FileInfo( provider._fileToImport );
							var filename = string.Format( "{0}\\{1}", gedFileInfo.DirectoryName, _fileReference );
							
							if (File.Exists(filename))
							{
								_fileReference = filename;
								_mediaFile.FileName = _fileReference;
								foundMedia = true;
							}
						}
					}
					else
					{
						_mediaFile.FileName = _fileReference;
						foundMedia = true;
					}
					
					// Only for a GEDZ import, and only for a file found inside the import folder,
					// is the file moved into the database media directory under its own name.
					if (foundMedia && provider._isGedzImport && IsInImportFolder(_mediaFile.FileName, provider))
					{
						try
						{
							if (!Directory.Exists(provider.FtmDatabase.MediaDirectory))
								Directory.CreateDirectory(provider.FtmDatabase.MediaDirectory);
							
							var destFileName = Path.Combine(provider.FtmDatabase.MediaDirectory, Path.GetFileName(_mediaFile.FileName));
							
							var copiedWithGood = false;
							// An .htm file containing NUL characters is written to the destination
							// with them stripped; if it has none, or reading or writing fails, it
							// is moved unchanged.
							if (Path.GetExtension(_mediaFile.FileName).ToLower() == ".htm")
							{
								try
								{
									var alltext = File.ReadAllText(_mediaFile.FileName);
									if (!string.IsNullOrEmpty(alltext) && alltext.IndexOf("\0") > -1)
									{
										// HTML may have null, which still copies, but drops all the text of the HTML file
										alltext = alltext.Replace("\0", string.Empty);
										File.WriteAllText(destFileName, alltext);
										copiedWithGood = true;
									}
								}
								catch (Exception )
								{
									// ignored
								}
							}

							if (!copiedWithGood)
								System.IO.File.Move(_mediaFile.FileName, destFileName);
							
							_mediaFile.FileName = destFileName;
						}
						catch (IOException)
						{
							// it's OK, as there may be other files here with the exact same filename						
						}
					}
				}
				else if (_blob != null)
				{
					var gedFileInfo = new FileInfo( provider._databaseFilename );
					_fileReference = gedFileInfo.DirectoryName + "\\" + xref;
					if (File.Exists(_fileReference))
						File.Delete(_fileReference);;

					FileStream fs = File.Create(_fileReference);
					BinaryWriter br = new BinaryWriter(fs);
					br.Write(_blob);
					br.Close();
					fs.Close();

					_mediaFile.FileName = _fileReference;
				}

                // Catch the situation where the media doesn't exist.
                // ALWAYS make sure a media file actually has a file name.
                if (string.IsNullOrEmpty(_mediaFile.FileName))
                    _mediaFile.FileName = "C:\\File Not Found.jpg";
				
				provider.FtmDatabase.DbMediaFileManager.SaveObject(_mediaFile);
			}
		}
		
		/// <summary>
		/// Returning false hands the tag back to ProcessLines to be logged as invalid unless it
		/// starts with an underscore; the tags grouped at the end are accepted and ignored.
		/// </summary>
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "TITLE":
				case "TITL":
					_title = line.Text;
					break;
				case "FORM":
					_mediaFormat = line.Text;
					break;
				case "FILE":
					// A FILE with children is parsed by GedcomObjectFile and all six values are
					// replaced, so an earlier TITL is overwritten even by a null title.
					if (line.NumLines > 0)
					{
						var mediaFile = new GedcomObjectFile(line, provider);
						_mediaFormat = mediaFile.MediaFormat;
						_fileReference = mediaFile.FileReference;
						_mediaType = mediaFile.MediaType;
						_title = mediaFile.Title;
						_date = mediaFile.Date;
						_text = mediaFile.Text;
					}
					else _fileReference = line.Text;
					break;
				case "DATE":
				case "_DATE":
					// This date can be replaced in SaveMedia whenever a FILE substructure supplied
					// one.
					if (_mediaFile!=null)
						_mediaFile.FileDate = line.Text;
					break;
                case "PLACE":
				case "PLAC":
					_photoLocation = line.Text;
					break;
				case "TEXT":
				case "_TEXT":
					_text = line.Text;
					break;
				case "NOTE":
					if (_mediaFile != null)
					{
						// Outside FtmOhana sources a non-empty note becomes the description;
						// otherwise ImportNote handles it. A TEXT value still replaces the
						// description in SaveMedia.
						if ((provider._importSource != ImportSource.FtmOhana) && (!string.IsNullOrEmpty(line.Text)))
						{
							_mediaFile.Description = line.Text;
						}
						else
						{
							provider.ImportNote(line, _mediaFile, null);
						}
					}
					break;
				case "_PRIVATE":
				case "_PRIV":
                    if (_mediaFile != null)
                        _mediaFile.IsPrivate = true;
					break;
                default:
					return false;
				case "BLOB":
				case "REFERENCE":
				case "REFN":
				case "REC_ID_NUMBER":
				case "RIN":
				case "CHANGE":
				case "CHAN":
					break;
			}
			return true;
		}
	}
}
