/*
 * Builds one Name or also-known-as fact from a NAME, ALIA or ALIAS line. The constructor parses
 * the line text with NameAuthority, creates the fact and runs ProcessLines over the sub-lines. The
 * ProcessLine override stores name parts in fields, creates Prefix and nickname/AKA facts
 * directly, and routes sources, notes and media to NameFact. Once the sub-lines are done, a name
 * suffix causes the text to be rebuilt.
 */
using System;
using TaldaTor.Shared; // name authority
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;

namespace FTM.Import
{
	class GedcomName : GedcomRecord
	{
		/// <summary>
		/// Set by the NameAuthority ParseFailure event; while false, the parsed name replaces the
		/// raw text.
		/// </summary>
		bool _parseFailed = false;
		IDbPerson person;
		bool _isPreferredName;
        public IDbFact NameFact;

        public FactTypeID FactTypeID;
		public string AKA;
		public string Prefix;
		public string Family;
		public string Given;
		public string Nickname;
		public string Suffix;

		DateParseError dateError;
		string nameStr;
		string surnamePrefix;
		
		static bool IsNullOrEmpty(string s) { return s == null || s.Length == 0; }

		public GedcomName(GedcomLine line, GedcomImportProvider provider, IDbPerson person, bool isPreferred)
		{
			if (line.Tag != "NAME" && line.Tag != "ALIA" && line.Tag != "ALIAS")
			    provider.CriticalError();

            if (line.Tag == "ALIA" || line.Tag=="ALIAS")
                FactTypeID = FactTypeID.AlsoKnownAs;
            else
                FactTypeID = FactTypeID.Name;

			this.person = person;
			_isPreferredName = isPreferred;
			// Empty text becomes null, so the fact is created with a null value and no parsing is
			// done.
			nameStr = IsNullOrEmpty(line.Text) ? null : line.Text;
			NameAuthority nameAuth = new NameAuthority();
			nameAuth.ParseFailure += new EventHandler<NameParseEventArgs>(nameAuth_ParseFailure);

            IPersonName name = null;
			if (nameStr != null) // not adding empty aliases
			{
				name = nameAuth.ParseName(nameStr);
				if (_parseFailed == false)
				{
                    // Honor custom formatted name, so only use ordered name as Name fact (which allow ASC to compare names)
                    if (FactTypeID == FactTypeID.Name)
                        nameStr = name.Text;
                    else
                        nameStr = name.ToString();  // toString uses AuthorityFormatter
				}
			}


			NameFact = provider.DbWrapper.CreateFact(person, FactTypeID, nameStr, _isPreferredName);

			if (line.HasPrivacy)
			{
				NameFact.Private = line.HasPrivacy;
				NameFact.Save();
			}
			// a NAME record could be followed by SURN, GIVN, NPFX, NSFX, SPFX etc there are all stored at the end in Name()
			// BUT there could also be subrecords, so we parse those first and store them at the end
			ProcessLines(line, provider);

			// The suffix is applied at the end because SURN, SPFX and NSFX can come in any order;
			// surname falls back to the parsed name's surname when SURN is missing.
			if (!IsNullOrEmpty(Suffix) && name != null)
			{
				var last = string.IsNullOrEmpty(Family) ? name.FamilyName : Family;
				if (!String.IsNullOrEmpty(surnamePrefix))
					last = surnamePrefix + " " + last;
				PersonName pname = new PersonName(Given, last, Suffix);
				name = nameAuth.ParseName(pname.Text);
				if (_parseFailed == false)
				{
					NameFact.Text = name.Text;
					NameFact.Save();
				}
			}


		}
		void nameAuth_ParseFailure(object sender, NameParseEventArgs e)
		{
			_parseFailed = true;
		}


		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "NAME_PREFIX":
				case "NPFX" :
					Prefix = line.Text;
					// The prefix becomes its own Prefix fact with the same preferred flag as the
					// name.
					provider.DbWrapper.CreateFact(person, FactTypeID.Prefix, line.Text, _isPreferredName);	
					break;
				case "GIVEN_NAME" :
				case "GIVN" :
					Given = line.Text;
	                break;
				case "NICKNAME" :
				case "NICK" :
					Nickname = line.Text;
                    provider.DbWrapper.CreateFact(person, FactTypeID.AlsoKnownAs, line.Text).Private = line.HasPrivacy;
                    break;
				case "SURN_PREFIX" :
				case "SPFX" :
					surnamePrefix = line.Text;
					break;
				case "SURNAME":
				case "SURN" :
					Family = line.Text;
					break;
				case "NAME_SUFFIX" :
				case "NSFX" :
					Suffix = line.Text;
					break;
				case "_AKA" :
					AKA = line.Text;
					provider.DbWrapper.CreateFact(person, FactTypeID.AlsoKnownAs, line.Text).Private = line.HasPrivacy;
					break;
                case "OBJECT" :
                case "OBJE":
                    provider.ImportMediaObject(line, NameFact);
                    break;
                case "SOURCE":
				case "SOUR":
					provider.DoImportSource(line, NameFact);
					break;
				case "NOTE" :
					provider.ImportNote(line, NameFact);
					break;
				case "DATE" :
					// Dates apply only to alias facts. A clean parse stores the encoded date
					// range; on a parse error the raw text is stored, the error logged and a
					// high-priority task created for the person.
					if (FactTypeID != FactTypeID.Name && ! String.IsNullOrEmpty(line.Text))
					{
						dateError = null;
						DateAuthority dateAuth = new DateAuthority();
						dateAuth.ParseFailure += dateAuth_ParseFailure;
                        uint? lower, upper;
                        dateAuth.ParseDate(line.Text.Trim(), out lower, out upper);
                            
                        if (dateError == null || dateError.Severity == DateParseError.SeverityLevel.Ok)
                        {
                            NameFact.Date = Date.CreateInstance(lower, upper).EncodeDate();
                        }
						else
						{
							NameFact.Date = line.Text.Trim();
							var errorLevel = TaskPriority.High;
							string errorText = string.Format(ImportStrings.ErrorInvalidDate , NameFact.FactType.Name, line.Text);
							provider.LogError(line.LineNum, GedcomErrCode.InvalidDate.ToString(), errorText);
							if (person != null)
								provider.DbWrapper.CreateTask(person, errorText, errorLevel);
						}
					}
					break;
				case "PLACE":
				case "PLAC":
					// Places, like dates, are kept only for alias facts.
					if (FactTypeID != FactTypeID.Name)
					{
						GedcomPlace.ProcessPlace(NameFact, line, provider);						
					}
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
	}
}
