using System;
using System.Linq;
using TaldaTor.Shared;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using System.Diagnostics;

namespace FTM.Import
{
	/// <summary>
	/// Processes a GEDCOM name into a NameFact.
	/// </summary>
	/// <remarks>
	/// GED 5.5.x - NameFact is always a Name fact.
	/// Other versions - ALIA/ALIAS is AKA, everything else is a Name fact.
	/// </remarks>
	class GedcomName : GedcomRecord
	{
		// Set to true if name processing fails for any reason.
		private bool _parseFailed;
		private static bool IsNullOrEmpty(string s)
		{
			return (s == null || s.Length == 0);
		}

		// Set if the name is an Individual StubFact.
		private IndID? _indID;

		/// <summary>
		/// Process GEDCOM name.
		/// </summary>
		/// <param name="line">GEDCOM NAME or ALIA tag lines.</param>
		/// <param name="provider">FTM data import provider</param>
		/// <param name="person">The person that the name belong to.</param>
		/// <param name="isPreferred">Is a preferred name for this person.</param>
		/// <param name="indId">IndID of the Individual for matching to an StubFact.</param>
		public GedcomName(GedcomLine line, GedcomImportProvider provider, IDbPerson person, bool isPreferred, IndID? indId)
		{
			if (line.Tag != "NAME" && line.Tag != "ALIA" && line.Tag != "ALIAS")
				provider.OnCriticalError();

			// Set default fact type.
			if (!provider.IsGedcom55x && (line.Tag == "ALIA" || line.Tag == "ALIAS"))
				FactTypeID = FactTypeID.AKA;
			else
				FactTypeID = FactTypeID.Name;

			this.person = person;
			_isPreferredName = isPreferred;
			_indID = indId;
			nameStr = String.IsNullOrEmpty(line.Text) ? null : line.Text;

			NameAuthority nameAuth = new NameAuthority();
			nameAuth.ParseFailure += new EventHandler<NameParseEventArgs>(nameAuth_ParseFailure);
			IPersonName name = null;

			if (nameStr != null)
			{
				name = nameAuth.ParseName(nameStr);
				if (!_parseFailed)
				{
					if (FactTypeID == FactTypeID.Name)
						nameStr = name.Text;
					else
						nameStr = name.ToString();
				}
			}

			if (_indID != null && provider.TryGetIndividualStubFact((IndID)_indID, FactTypeID.Name, out NameFact))
			{
				NameFact.IsPreferred = _isPreferredName;
				NameFact.Text = nameStr;
				NameFact.Save();

				provider.UnregisterIndividualStubFact((IndID)_indID, FactTypeID.Name);
			}
			else
			{
				NameFact = provider.DbWrapper.CreateFact(person, FactTypeID, nameStr, _isPreferredName);
			}

			if (line.HasPrivacy)
			{
				NameFact.Private = line.HasPrivacy;
				NameFact.Save();
			}

			ProcessLines(line, provider);

			// Recalculate the name when the suffix name part exists.
			if (!IsNullOrEmpty(Suffix) && name != null)
			{
				IPersonName n = name;

				string surname;

				if (!string.IsNullOrEmpty(surnamePrefix))
				{
					surname = surnamePrefix + " " + (string.IsNullOrEmpty(Family) ? n.FamilyName : Family);
				}
				else
				{
					surname = string.IsNullOrEmpty(Family) ? n.FamilyName : Family;
				}

				PersonName name2 = new PersonName(string.IsNullOrEmpty(Given) ? n.GivenName : Given, surname, Suffix);

				name = nameAuth.ParseName(name2.Text);
				if (!_parseFailed)
				{
					NameFact.Text = name.Text;
					NameFact.Save();
				}
			}
		}

		// Processes GEDCOM name subtags.
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "NAME_PREFIX":
				case "NPFX":
					Prefix = line.Text;

					provider.DbWrapper.CreateFact(person, FactTypeID.Title, line.Text, _isPreferredName);
					break;

				case "GIVN":
				case "GIVEN_NAME":
					Given = line.Text;
					break;

				case "NICK":
				case "NICKNAME":
					Nickname = line.Text;

					IDbFactType nickFactType = provider.DbWrapper.GetFactType(a => a.Name == "Nickname") ??
						provider.DbWrapper.CreateFactType("NICK", "Nickname", true, false);

					if (nickFactType != null)
						provider.DbWrapper.CreatePreferredFact(person, (FactTypeID)nickFactType.ID, line.Text).Private = line.HasPrivacy;

					break;

				case "SURN_PREFIX":
				case "SPFX":
					surnamePrefix = line.Text;
					break;

				case "SURN":
				case "SURNAME":
					Family = line.Text;
					break;

				case "NAME_SUFFIX":
				case "NSFX":
					Suffix = line.Text;
					break;

				case "_AKA":
					AKA = line.Text;

					provider.DbWrapper.CreateFact(person, FactTypeID.AKA, line.Text).Private = line.HasPrivacy;
					break;

				case "OBJE":        // GEDCOM 5.5.x
				case "OBJECT":      // GEDCOM 5.6.x
					provider.ImportMediaObject(line, NameFact);
					break;

				case "SOUR":
				case "SOURCE":
					provider.DoImportSource(line, NameFact);
					break;

				case "NOTE":
					provider.ImportNote(line, NameFact);
					break;

				case "SNOTE":       //only use SNOTE for GEDCOM 7
					if (!provider.IsGedcom7xx)
						return false;
					else
					{
						provider.ImportNote(line, NameFact);
					}
					break;

				case "DATE":
					if (FactTypeID == FactTypeID.Name)
						break;

					// Process any subtags of the date for it's text component.
					GedcomDateTime date = new GedcomDateTime();
					date.ProcessLines(line, provider);
					string sDate = date.Date;

					if (string.IsNullOrEmpty(sDate))
						break;

					dateError = null;

					DateAuthority dateAuth = new DateAuthority();
					dateAuth.ParseFailure += new EventHandler<DateParseEventArgs>(dateAuth_ParseFailure);

					Date parsedDate = (Date)dateAuth.ParseDate(sDate.Trim());

					if (dateError == null || dateError.Severity == DateParseError.SeverityLevel.NoError)
					{
						NameFact.Date = parsedDate.EncodeDate();
					}
					else
					{
						// Save date and create task.
						NameFact.Date = sDate.Trim();

						TaskPriority p = TaskPriority.High;
						string errText = string.Format(ImportStrings.ErrorInvalidDate, NameFact.FactType.Name, sDate);

						provider.LogError(line.LineNum, GedcomErrCode.InvalidDate.ToString(), errText);

						if (person != null)
							provider.DbWrapper.CreateTask((IDbPerson)person, errText, p);
					}

					break;

				case "PLAC":
				case "PLACE":
					if (FactTypeID == FactTypeID.Name)
						break;

					GedcomPlace.ProcessPlace(NameFact, line, provider);
					break;

				case "RESN":
				case "RESTRICTION":
					if (NameFact != null)
					{
						NameFact.Private = line.HasPrivacy;
						NameFact.Save();
					}
					break;

				default:
					return false;
			}
			return true;
		}

		void dateAuth_ParseFailure(object sender, DateParseEventArgs e)
		{
			dateError = e.Error;
		}

		public IDbFact NameFact;       // Name or other fact created from the name.
		void nameAuth_ParseFailure(object sender, NameParseEventArgs e)
		{
			_parseFailed = true;
		}
		public FactTypeID FactTypeID;
		public string AKA;
		public string Prefix;
		public string Family;
		public string Given;
		public string Nickname;
		public string Suffix;

		private IDbPerson person;
		private bool _isPreferredName;

		private DateParseError dateError;
		private string nameStr;
		private string surnamePrefix;
	}
}
