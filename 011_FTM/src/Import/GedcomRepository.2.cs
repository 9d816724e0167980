/*
 * Imports GEDCOM repository records and repository references in citations into database
 * repositories. Both paths resolve the xref through the provider's xref-to-ID map, creating and
 * recording a repository on first sight, so all references to one xref share one repository.
 * ProcessLine then fills its fields from child lines. Process parses and saves only level-0
 * records, while ProcessCitation can also fall back to note or media text as the lookup key.
 */
using System;
using System.Diagnostics;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Import
{
	/// <summary>
	/// Summary for GedcomRepository.
	/// </summary>
	internal class GedcomRepository : GedcomRecord
	{
		public string _xref;
		public IDbRepository _repository;
		private string _callNumber;
		private string _mediaType;
		private string _note;
		
		public string CallNumber
		{
			get { return _callNumber; }
		}
		
		public string MediaType
		{
			get { return _mediaType; }
		}
		
		public string Note
		{
			get { return _note; }
		}
		
		public IDbRepository Repository
		{
			get { return _repository; }
		}

		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			if (!line.IsRepo)
				provider.CriticalError();
			
			if ((!line.IsXRef)&&(!line.HasXRef))
			{
				provider.LogError(line.LineNum, GedcomErrCode.RepoNoXRef);
				return;
			}
			
			_xref = line.XRef;
			// A record below level 0 is mapped to a repository but not parsed or saved here.
			if (((int)GetRepositoryID(line.XRef, provider) > 0)&&(line.Level==0))
			{
				ProcessLines(line, provider);
				provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
			}
		}

		public void ProcessCitation(GedcomLine line, GedcomImportProvider provider)
		{
			GetRepositoryID(line.XRef, provider);
			ProcessLines(line, provider);
			
			if (provider.ImportSource != ImportSource.FTM)
			{
				// For non-FTM sources, a citation without a repository uses its note text,
				// lowercased, as the map key, so 'Town Library' and 'town library' share one
				// repository, named with the latest casing; the media type is tried the same way
				// only if the note gave none.
				if ((_repository == null)&&(!string.IsNullOrEmpty(_note)))
				{
					// see if this repository is already defined
					GetRepositoryID(_note.ToLower(), provider);
					if (_repository != null)
					{
						_repository.Name = _note;
						provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
					}
				}
				
				if ((_repository == null)&&(!string.IsNullOrEmpty(_mediaType)))
				{
					// see if this repository is already defined
					GetRepositoryID(_mediaType.ToLower(), provider);
					if (_repository != null)
					{
						_repository.Name = _mediaType;
						provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
					}
				}
			}
		}
		
		private RepositoryID GetRepositoryID(string xref, GedcomImportProvider provider)
		{
			RepositoryID repoId = (RepositoryID)(-1);
			// An empty xref returns -1 and leaves _repository as it was, which is null on a new
			// instance.
			if (string.IsNullOrEmpty(xref))
				return repoId;
			
			if (!provider._repoXRefs.TryGetValue(xref, out repoId))
			{
				_repository = provider.FtmDatabase.DbRepositoryManager.CreateRepository();
				if (_repository != null)
					provider._repoXRefs[xref] = repoId = (RepositoryID)_repository.ID;
			}
			else
			{
				_repository = provider.FtmDatabase.DbRepositoryManager.Get((int)repoId);	
			}
			return repoId;
		}
		
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			string tag = line.Tag;
			switch (tag)
			{
				case "NAME":
					// The cases below set repository fields only when a repository was found or
					// created; otherwise the line is skipped.
					if (_repository != null)
						_repository.Name = line.Text;
					break;
				case "EMAIL":
				case "EMAI":
					if (_repository != null)
						_repository.Email = line.Text;
					break;
				case "ADDRESS":
				case "ADDR":
					GedcomAddress address = new GedcomAddress(line, provider, null);
					if (_repository != null)
						_repository.Address = address.ToString();
					break;
				case "PHONE":
				case "PHON":
					if (_repository != null)
						_repository.Phone += (!string.IsNullOrEmpty(_repository.Phone) ? "\r\n" : "") + line.Text;
					break;
				case "NOTE":
					// A NOTE pointing at a known note record takes that record's stored text;
					// otherwise the line's own text is used.
					if ((line.HasXRef)&&(provider._noteTexts.ContainsKey(line.XRef)))
						_note = provider._noteTexts[line.XRef];
					else
						_note = line.Text;
					break;
				case "CALL_NUMBER":
				case "CALN":
					_callNumber = line.Text;
					
					if ((line.NumLines == 1)&&(line.lines[0].Tag == "MEDI"))
						_mediaType = line.lines[0].Text;
					break;
				default:
					return false;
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
