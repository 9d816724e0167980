/*
 * Reads a submitter record into a SubmitterInfo, which the provider keeps after its first pass.
 * Process rejects records whose text is not SUBM or SUBMITTER. It then hands each sub-line to
 * ProcessLine, which fills in the name, address, email and phone and returns false for any other
 * tag.
 */
using FTM.Import;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
	class GedcomSubmitter : GedcomRecord
	{
		private SubmitterInfo submitter;

		public SubmitterInfo SubmitterInfo
		{
			get
			{
				return submitter;
			}
		}

		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Text != "SUBM" && line.Text != "SUBMITTER")
			{
				provider.OnCriticalError();
			}
			submitter = new SubmitterInfo();
			ProcessLines(line, provider);
		}

		private NameParseError _parseError;

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			string verType = line.Tag;
			switch (verType)
			{
				case "NAME":
					// NameAuthority reports problems through ParseFailure, whose handler keeps the
					// last error in _parseError. A title found this way goes in front of the first
					// name and a nickname after it, while a suffix is appended to the last name.
					NameAuthority auth = new NameAuthority();
					auth.ParseFailure += auth_ParseFailure;
					var name = auth.ParseName(line.Text);
					this.submitter.FirstName = name.GivenName;
					this.submitter.LastName = name.FamilyName;
					if (!string.IsNullOrEmpty(name.NameSuffix))
						this.submitter.LastName += " " + name.NameSuffix;
					if (_parseError != null)
					{
						if (_parseError.Reason == NameParseErrorType.Titles)
							this.submitter.FirstName = _parseError.Title + " " + this.submitter.FirstName;
						if (_parseError.Reason == NameParseErrorType.NickNameFound)
							this.submitter.FirstName = this.submitter.FirstName + " " + _parseError.Nickname;
					}
					break;

				case "ADDRESS":
				case "ADDR":
					this.submitter.Address = line.Text;
					break;

				case "EMAIL":
				case "EMAI":
					this.submitter.Email = line.Text;
					break;

				case "PHONE":
				case "PHON":
					this.submitter.Telephone = line.Text;
					break;

				default:
					return false;
			}
			return true;
		}

		private void auth_ParseFailure(object sender, NameParseEventArgs e)
		{
			_parseError = e.Error;
		}

	}
}
