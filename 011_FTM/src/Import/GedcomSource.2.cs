/*
 * Imports GEDCOM SOUR records into master sources, citations and citation links. Process handles a
 * level-0 source record: it finds or creates the master source for the record's xref, applies the
 * sublines through ProcessLine, puts the collected masterComments in front of the existing
 * comments and saves. ProcessCitation handles a SOUR line under another object. Depending on its
 * shape, the line is dropped, turned into a fact note, resolved by xref through ProcessSource, or
 * matched by a content hash to reuse or create a citation, which is then linked, filled from the
 * sublines and saved. The masterSource, source and sourceLink fields carry state from these steps
 * into ProcessLine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FTM.Data.DB;

namespace FTM.Import
{
	internal class GedcomSource : GedcomRecord
	{
		~GedcomSource()
		{					
			masterSource = null;
			source = null;
			sourceLink = null;
			masterComments = null;
		}	
		
		/// <summary>
		/// Builds the key for _linkedSources: source 12 and fact 34 give "12|34".
		/// </summary>
		private string GetLinkSourcesKey(long sourceId, long factId)
		{
			return string.Format("{0}|{1}",  sourceId, factId);
		}	

		/// <summary>
		/// Danger: Recursion
		/// </summary>
		public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			// A line that is not SOUR is reported through CriticalError. A record without any xref
			// is logged and skipped.
			if (!line.IsSource)
			{
				provider.CriticalError();
			}

			if (!line.IsXRef && !line.HasXRef)
			{
				provider.LogError(line.LineNum, GedcomErrCode.SourceNoXRef);
				return;
			}

			// Finds or creates the master source for the xref and leaves it in masterSource.
			MasterSourceID masterSourceID = GetMasterSourceID(line, provider);

			// A -1 from a failed creation, or a SOUR line that is not a top-level record, leaves
			// nothing to save.
			if (((int)masterSourceID) > 0 && line.Level == 0)
			{
				masterSource = provider.FtmDatabase.DbMasterSourceManager.Get(masterSourceID);
				ProcessLines(line, provider);
				// Collected lines from REPO, QUAY and unknown tags come first, followed by a blank
				// line and the comments already set, which include NOTE and TEXT content written
				// during ProcessLines. If nothing was collected, Comments stays as it is.
				if (masterComments.Length > 0)
				{
					if (!string.IsNullOrEmpty(masterSource.Comments))
					{
						masterComments.AppendLine();
						masterComments.AppendLine(masterSource.Comments);
					}
					masterSource.Comments = masterComments.ToString();
				}
				provider.FtmDatabase.DbMasterSourceManager.SaveObject(masterSource);
			}
		}

		/// <summary>
		/// The shape checks below are tried in order and the first one that matches decides; any
		/// shape that does not return ends in the hash-keyed path further down.
		/// </summary>
		public void ProcessCitation(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if (!line.IsSource)
			{
				provider.CriticalError();
			}

			if (line.HasXRef && line.NumLines == 0)
			{
				// This is just a citation behind an xref. 
				// See also #579
				ProcessSource(line, provider, DbObject);
				return;
			}	
			
			// With a single DATA child, the DATA text decides: if it contains DateOfImport the
			// line is resolved by xref like the bare case; otherwise it goes on to the hashed
			// path.
			if (provider.ImportSource == ImportSource.None && line.HasXRef && line.NumLines == 1 && line.lines[0].Tag == DATA)
			{
				// this is a citation behind an xref, but contains a data tag. It may be an data 
				// object transferred into an citation object which is global for all facts
				// '1 SOUR @S370196170679@ 
				// '2 DATA 
				// '3 EVEN 
				// '4 DATE 2018-06-03 22:26:24 -0700

				var gedcomSourceData = new GedcomSourceData(line.lines[0], provider);
				if (gedcomSourceData.Text is object && (gedcomSourceData.Text.IndexOf(FTM.Shared.GlobalStrings.DateOfImport) > -1))
				{
					// If the citation is not global, the data tag may be a regular citation.
					ProcessSource(line, provider, DbObject);	
					return;		
				}
			}
			else if (provider.ImportSource == ImportSource.None && !line.HasXRef && line.NumLines == 0)
			{
				// fenbera strangeness
				if ((line.Text.IndexOf(FTM.Shared.GlobalStrings.DateOfImport) > -1 || line.Text.Trim() == "."))
				{					
					// A bare citation with no xref and no sublines, whose text contains
					// DateOfImport or is only ".", produces no citation and no link.
					return;										
				}
			}
			else if (provider.ImportSource == ImportSource.FenberaDotComTrees && !line.HasXRef && line.NumLines == 1 && line.lines[0].Tag == NOTE)
			{
				// fenbera strangeness
				var factType = DbObject as FTM.Data.DB.IDbFact;
				// For FenberaDotComTrees imports, a NOTE-only citation without xref becomes a note
				// on the fact itself. If DbObject is not a fact, the line goes on to the hashed
				// path.
				if (factType is object)
				{					
					provider.ImportNote(line.lines[0], factType, null);
					return;										
				}
			}
			
			// This is a plain source citation
			string streamed_source_citation = DuplicateSourceHash(line, provider);

			// Citations with the same xref and the same PAGE, DATA, NOTE, _APID, _LINK and OBJE
			// values hash alike, so a repeat reuses the stored citation instead of creating
			// another.
			SourceID sourceID;
			if (!provider._sourceCitationHash.TryGetValue(streamed_source_citation, out sourceID))
			{
				CreateSource(line, provider, DbObject);
				CreateSourceLink(provider, DbObject, true); // isSource = true			

				// With an xref, GetMasterSourceID is called only for its side effect of setting
				// masterSource. Without one, the SOUR text becomes the page, which a later PAGE
				// subline can overwrite.
				if (!string.IsNullOrEmpty(line.XRef))
				{
					// There is a citation from a master source
					GetMasterSourceID(line, provider);
				}
				else
				{
					// This is the source citation u can add a details/page/volume.
					source.PageNumber = line.Text;
				}

				if(masterSource is object)
				{
					source.MasterSourceID = masterSource.ID;
				}
			}	
			else
			{
				// The stored citation is reloaded by ID, and this object still gets its own link
				// to it.
				isDuplicate = true;
				// There is a duplicate citation.
				source = provider.FtmDatabase.DbCitationManager.Get(sourceID);			
				CreateSourceLink(provider, DbObject, true);
			}

			if(line.HasXRef)
			{
				// Makes ProcessLine skip TEXT notes for a citation that came through an xref.
				isCitationRef = true;
			}

			ProcessLines(line, provider);

			// Sublines are applied before these saves, and the hash is then mapped to the citation
			// ID so that later identical citations in this import take the duplicate branch.
			provider.FtmDatabase.DbCitationManager.SaveObject(source);
			provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);

			// Remember the citation		
			provider._sourceCitationHash[streamed_source_citation] = sourceID = source.ID;
        }

        /// <summary>
        /// Handles a citation given only by xref. The first time an xref is seen, it creates a
        /// citation, links and saves it, ties it to the master source for the same xref (creating
        /// that master source if it is new) and records it in _sourceCitations. Later uses of the
        /// xref reload the citation and only add a link. No sublines are read.
        /// </summary>
        private void ProcessSource(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			SourceID sourceID;
			if (!provider._sourceCitations.TryGetValue(line.XRef, out sourceID)) 
			{
				// The citation was not seen before. Create the citation object				
				CreateSource(line, provider, DbObject);
				CreateSourceLink(provider, DbObject, true);

				if (source is object)
				{
					provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);

					// Set the master source ID
					source.MasterSourceID = GetMasterSourceID(line, provider);

					// Save it				
					provider.FtmDatabase.DbCitationManager.SaveObject(source);

					// Remember the citation
					provider._sourceCitations[line.XRef] = sourceID = source.ID;
				}
			}
			else
			{
				source = provider.FtmDatabase.DbCitationManager.Get(sourceID);				
				CreateSourceLink(provider, DbObject, true);
				if(sourceLink is object)
				{
					provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);
				}
				
			}
		}
		
		private MasterSourceID GetMasterSourceID(GedcomLine line, GedcomImportProvider provider)
		{
			MasterSourceID masterSourceID;
			if (!provider._sourceXRefs.TryGetValue(line.XRef, out masterSourceID))
			{
				// Object doesnt exist. Create the object
				masterSource = provider.FtmDatabase.DbMasterSourceManager.CreateMasterSource();

				if (null != masterSource)
				{
					// Remember the xref
					provider._sourceXRefs[line.XRef] = masterSourceID = masterSource.ID;
				}
				else
				{
					masterSourceID = (MasterSourceID)(-1);
				}
			}
			else
			{
				masterSource = provider.FtmDatabase.DbMasterSourceManager.Get(masterSourceID);
			}

			return masterSourceID;
		}

		private void CreateSource(GedcomLine line, GedcomImportProvider provider, IDbDataObject DbObject)
		{
			if (null != DbObject)
			{
                source = provider.FtmDatabase.DbCitationManager.CreateSource(true);
			}
			else
			{
				throw new ArgumentException("Invalid DbObject");
			}
        }

		/// <summary>
		/// Links source to DbObject only when DbObject is a fact, reusing a link already made for
		/// the same source and fact. The static cache holds links for only one owner at a time, the
		/// fact's LinkedDataObject or else the fact itself, and is cleared whenever the owner
		/// changes. For non-fact objects, sourceLink keeps its previous value.
		/// </summary>
		private void CreateSourceLink(GedcomImportProvider provider, IDbDataObject DbObject, bool? isSource)
		{
			if (null == source)
			{
				return;
			}

			var fact = DbObject as FTM.Data.DB.IDbFact;
			if (fact is object)
			{
				var linkedDataObject = fact.LinkedDataObject ?? fact;
				if (_lastObject is null || _lastObject != linkedDataObject)
				{
					_lastObject = linkedDataObject;
					_linkedSources.Clear();
				}

				var linkedSourcesKey = GetLinkSourcesKey(source.ID, fact.ID);
				if (!_linkedSources.TryGetValue(linkedSourcesKey, out sourceLink))
                {
					// AddUniqSource from the extended manager is preferred when the database
					// provides it; either call fills sourceLink through the ref argument.
					var uniqManagerSource = provider.FtmDatabase.DbCitationLinkManager as FTM.Data.NextDB.Managers.Extended.IExtendedDbCitationLinkManager;
					if (uniqManagerSource is object)
					{
						uniqManagerSource.AddUniqSource(DbObject, source, ref sourceLink, isSource);
					}
					else
					{
						provider.FtmDatabase.DbCitationLinkManager.AddSource(DbObject, source, ref sourceLink, isSource);
					}

					_linkedSources.Add(linkedSourcesKey, sourceLink);					
				}				
			}			
		}
		
		/// <summary>
		/// Applies one subline of the current SOUR line. Citation tags write to source when it is
		/// set, master tags write to masterSource, and some tags fall back from one to the other.
		/// Returning true marks the tag as consumed.
		/// </summary>
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch(line.Tag)
			{
				case "_APID":
					if(source is object)
					{
						source.PID= line.Text;
					}
					else if(masterSource is object)
					{	
						// A master source keeps only the text before the first ':', so "abc:12"
						// becomes "abc"; a citation keeps the whole value.
						masterSource.PID = line.Text.Split(':')[0];									
					}
					return true;
				case _ABBR:
				case "ABBREVIATION":
				case ABBR:
					if(source is object)
						source.Abbreviated = line.Text;
					return true;
				case _JUST:
					if(sourceLink is object)
						sourceLink.Justification = line.Text;
					return true;
				case _FOOT:
					if(source is object) 
                    {
					    source.Footnote = line.Text;
						source.IncludeComment = false;
					}
					return true;
				case "AUTHOR":
				case AUTH:
					if (masterSource is object)
						masterSource.Author = line.Text;
					return true;
				case "TITLE":
				case TITL:
					if (masterSource is object)
						masterSource.Title = line.Text;
					return true;
				case "PUBLICATION":
				case PUBL:
					if (masterSource is object)
						masterSource.PublisherName = line.Text;
					return true;
				case "REPOSITORY":
				case REPO:
				{
					if (masterSource is object) 
					{
						// The repository sublines are parsed by GedcomRepository. Its note becomes
						// the publisher location only for ImportSource.None, and its media type
						// goes into masterComments through the SourceMedium format.
						var repository = new GedcomRepository();
						repository.ProcessCitation(line, provider);
						if(repository is object && repository.Repository is object)						
                        {
							masterSource.RepositoryID = repository.Repository.ID;		
						}
						if (!string.IsNullOrEmpty(repository.Note)
							&& provider.ImportSource is ImportSource.None)
							masterSource.PublisherLocation = repository.Note;
						if(!string.IsNullOrEmpty(repository.CallNumber))
						{							
							masterSource.CallNumber = repository.CallNumber;
						}
						if(!string.IsNullOrEmpty(repository.MediaType))
                        {
							masterComments.AppendLine(string.Format(FTM.Shared.GlobalStrings.SourceMedium, repository.MediaType));
						}
					}													
					return true;
				}
				case "CALL_NUMBER":
				case CALN:
					if (masterSource is object)
						masterSource.CallNumber = line.Text;
					return true;
				case PAGE:
					if (!isDuplicate && source is object)
					{
                        // Turning CRLF into CR and then every CR into CRLF yields CRLF for both
                        // break styles without doubling: a CRLF b CR c ends as a CRLF b CRLF c. A
                        // lone LF is left as it is.
                        var page = line.Text.Replace("\r\n", "\r");
                        source.PageNumber = page.Replace("\r","\r\n");
					}
					return true;
				case DATA:
					if (!isDuplicate)
					{
						// Same line-break handling, stored as the citation comment. An empty DATA
						// text leaves the comment unchanged.
						var data = new GedcomSourceData(line, provider);
						if (source is object && !string.IsNullOrEmpty(data.Text)) {							
							var comment = data.Text.Replace("\r\n", "\r");
							source.Comment = comment.Replace("\r", "\r\n");
                        }						
					}
					return true;
				case EVENT:
				case EVEN:
				{
					if (source is object)
					{
					}
					return true;
				}
				case TEXT:
				{
					if (source is object)
					{
						// Each TEXT line adds a new note to a citation unless the citation came
						// through an xref. Without a citation, the text is appended to the master
						// source comments after a line break, which is added even when the
						// comments are empty.
						if(!isCitationRef) {
							source.CreateNote().Text = line.Text;
						}
					}			
                    else if (masterSource is object)
                    {
						masterSource.Comments += "\r\n" + line.Text;
                    }			
					
					return true;
				}				
				case "OBJECT":
				case OBJE:
				{
					if (source is object)
						provider.ImportMediaObject(line, source);
                    else if (masterSource is object)
						provider.ImportMediaObject(line, masterSource);
					return true;
				}
				case NOTE:
					if(!isDuplicate)
					{
						if (source is object)
						{						
							// For ImportSource.None, the NOTE becomes the footnote, taken from the
							// shared note record when its xref is known, and IncludeComment is
							// turned off. Other import sources go through ImportNote.
							if(provider.ImportSource == ImportSource.None)							
							{
								source.IncludeComment = false;
								// GedcomExport exports Footnotes to Source|Note which seems wrong.
								// Gedcom intends to supplement something like records with additional info 
								// in such a case comment would be correct.
								if (line.HasXRef && provider._noteTexts.ContainsKey(line.XRef))
								{
									source.Footnote = provider._noteTexts[line.XRef];
								}
								else
								{
									source.Footnote = line.Text;
								}
								
							}
							else
							{
								provider.ImportNote(line, source, null);
							}
						}
						else if (masterSource is object)
						{													
							// On a master source, the note text, from the shared record or inline,
							// is appended after the existing comments with a line break between
							// them.
							var text = string.Empty;
							if (!String.IsNullOrEmpty(masterSource.Comments))
							{
								text = masterSource.Comments + "\r\n";
							}
							if (line.HasXRef && provider._noteTexts.ContainsKey(line.XRef))
							{
								text +=  provider._noteTexts[line.XRef];	
							}
							else 
                            {
								var noteText = line.Text.Replace("\r", "\r\n");
								text += noteText;
							}
							masterSource.Comments = text;
						}	
					}		
					return true;
				case _LINK:
					// A web link is added only while the citation has none, and never for blank
					// text.
					if (source is object && 
						// seems not correct to me because the _LINK could be at the place of sources which are supposed to be overritten
						(null == source.WebLinks || 0 == source.WebLinks.Count) &&
						// fenbera strangeness that results in links the are only '_LINK'
						!String.IsNullOrEmpty(line.Text.Trim()))
					{											
						var webLink = source.CreateWebLink();
						webLink.Url = line.Text;
						webLink.Save();
					}					
					return true;
			case "QUALITY_OF_DATA":
			case QUAY:
					if (sourceLink is object)
					{
						try
						{
							// Non-numeric text such as "high" logs InvalidData and sets 0 stars.
							// Without a link, a master source records the quality in
							// masterComments instead.
							sourceLink.Stars = Convert.ToInt32(line.Text);
						}
						catch (Exception)
						{
							provider.LogError(line.LineNum, GedcomErrCode.InvalidData);
							sourceLink.Stars = 0;
						}					
					}
					else if (masterSource is object && !String.IsNullOrEmpty(line.Text))
					{	
						masterComments.AppendLine(string.Format(FTM.Shared.GlobalStrings.SourceQuality, line.Text));
					}
					return true;
				case "REFERENCE":
				case "REFN":
				case "REC_ID_NUMBER":
				case "RIN":
				case "CHANGE":
				case "CHAN":
					return true;
				default:
					// On a master source, any other tag is kept as a "TAG: text" line in
					// masterComments, such as "_TYPE: Book". Without a master source, the tag is
					// reported as unhandled.
					if (masterSource is object)
                    {
						masterComments.AppendLine(string.Format("{0}: {1}", line.Tag, line.Text));
					}
					else
					{
						return false;
					}
					return true;
			}
		}

		/// <summary>
		/// Builds the duplicate key from the xref and the trimmed PAGE, DATA text, NOTE texts
		/// (joined by a blank line), _APID, _LINK and OBJE sublines; for single-value tags the last
		/// one wins. Without sublines, the SOUR text is used as the DATA part. Other sublines such
		/// as QUAY or _JUST do not change the key.
		/// </summary>
		private string DuplicateSourceHash(GedcomLine first, GedcomImportProvider provider)
        {
            string pages = string.Empty;
            string data = string.Empty;
            string text = string.Empty;
            string pid = string.Empty;
            string link = string.Empty;
            string obje = string.Empty;

            if (first.lines != null && first.lines.Count > 0)
            {
                foreach (GedcomLine line in first.lines)
                {
                    switch (line.Tag)
                    {
                        case "_APID":
                            pid = line.Text.Trim();
                            break;
                        case PAGE:
                            pages = line.Text.Trim();
                            break;
                        case DATA:
                            var sourceData = new GedcomSourceData(line, provider);
                            data = sourceData.Text;
                            break;
                        case _LINK:
                            link = line.Text.Trim();
                            break;
                        case NOTE:
                            if(string.IsNullOrEmpty(text))
                            {
                                text = line.Text.Trim();
                            }
                            else
                            {
                                text = text + "\n\n" + line.Text.Trim();
                            }						
                            break;
                        case OBJE:
                            obje = line.Text.Trim();
                            break;
                    }
                }
            }
            else
            {
                data = first.Text.Trim();
            }
            return FTM.Shared.HashUtil.GetHash($"{first.XRef}{pages}{data}{text}{pid}{link}{obje}");
        }

        // Master source stuff

        private StringBuilder masterComments = new StringBuilder();

        public IDbMasterSource masterSource;
        public IDbSource source;
        public IDbSourceLink sourceLink;
        /// <summary>
        /// Set on the hash-duplicate path so that PAGE, DATA and NOTE do not overwrite the stored
        /// citation's values.
        /// </summary>
        private bool isDuplicate = false;
		private bool isCitationRef = false;
		
		/// <summary>
		/// Static, so the current owner and its cached links carry over across GedcomSource
		/// instances until a different owner arrives.
		/// </summary>
		internal static FTM.Data.DB.IDbDataObject _lastObject = null;
		internal static Dictionary<string, FTM.Data.DB.IDbSourceLink> _linkedSources = new Dictionary<string, FTM.Data.DB.IDbSourceLink>(10);
	}

	/// <summary>
	/// Parses a DATA subline and exposes its TEXT and DATE values; for repeated tags the last one
	/// wins. Agency, note and the EVEN sub-record are parsed into private fields.
	/// </summary>
	internal class GedcomSourceData : GedcomRecord
	{
		public string Text
		{
			get
			{
				return _text;
			}
		}

		public string Date
		{
			get
			{
				return _date;
			}
		}

		private GedcomSourceData()
		{
		}
		
		internal GedcomSourceData(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != DATA)
			{
				provider.CriticalError();
			}

			ProcessLines(line, provider);
		} 

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch(line.Tag)
			{
				case EVEN:
					_event = new GedcomeSourceDataEvent(line, provider);
					break;
				case AGNC:
					_agency = line.Text;
					break;
				case NOTE:
					_note = line.Text;
					break;
				case TEXT:
					_text = line.Text;
					break;
				case DATE:
					_date = line.Text;
					break;
				default:
					return false;
			}

			return true;
		}
		
		private string _text;
		private string _date;
		private string _note;
		private string _agency;
		private GedcomeSourceDataEvent _event;
	}

	/// <summary>
	/// Parses an EVEN or EVENT subline of DATA: its own text when it has no xref, plus its DATE,
	/// PLAC and ROLE values.
	/// </summary>
	internal class GedcomeSourceDataEvent : GedcomRecord
	{
		private GedcomeSourceDataEvent()
		{
		} 

		internal GedcomeSourceDataEvent(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != EVEN && line.Tag != EVENT)
			{
				provider.CriticalError();
			}

			if (!line.IsXRef && !line.HasXRef)
			{
				_text = line.Text;
			}

			ProcessLines(line, provider);
		} 

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch(line.Tag)
			{
				case DATE:
					_date = line.Text;
					break;
				case PLAC:
					_place = line.Text;
					break;
				case ROLE:
					_role = line.Text;
					break;

				default:
					return false;
			}

			return true;
		}
		
		private string _text;
		private string _date;
		private string _place;
		private string _role;
	}
}
