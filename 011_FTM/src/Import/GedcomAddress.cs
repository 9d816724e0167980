/*
 * Reads a GEDCOM address structure. The ADDR line's own text becomes the free-form address, and
 * its sub-lines fill the separate street, city, state, postal code and country fields. When the
 * owner is a person, the constructor also stores the address as a person fact whose text is built
 * by ToString, so the fields must be filled first. AddressForNote renders the same fields as
 * labelled lines for a note.
 */
using System.Text;

using FTM.Data.DB;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
	/// <summary>
	/// GEDCOM v5.5 Address Record.
	/// </summary>
	class GedcomAddress : GedcomRecord
	{
		#region Data Members
		/// <summary>
		/// Created only when the owning object is a person. It stays null when the constructor is
		/// given null or any other object, as happens for addresses found under a fact.
		/// </summary>
		public IDbFact AddrFact;
		public string FullAddress;
		public string Address1;
		public string Address2;
		public string Address3;
		public string City;
		public string State;
		public string PostalCode;
		public string Country;
		#endregion

		public GedcomAddress(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbObject)
		{
			// A tag other than ADDR or ADDRESS is reported through the provider, but construction
			// still carries on.
			if (line.Tag != "ADDR" && line.Tag != "ADDRESS")
			{
				provider.OnCriticalError();
			}

			// Empty line text is normalised to null, so the later emptiness checks treat both
			// alike.
			this.FullAddress = (line.Text == null || line.Text.Length == 0) ? null : line.Text;

			// The sub-lines must be read before the fact is created, because ToString builds the
			// fact text from the fields they fill.
			ProcessLines(line, provider);

      IDbPerson dbPerson = dbObject as IDbPerson;
      if (dbPerson != null)
      {
        this.AddrFact = provider.DbWrapper.CreateFact(dbPerson, FactTypeID.Address, this.ToString());
      }
		}

		#region Methods

		/// <summary>
		/// This method processes a single record line.
		/// </summary>
		/// <returns>
		/// Returns true if the specified tag was handled by this record or false otherwise.
		/// </returns>
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			// Each field accepts both the short GEDCOM tag and its long form, and a repeated tag
			// overwrites the earlier value. Returning false leaves an unknown tag to the caller.
			switch (line.Tag)
			{
				case "ADDRESS1":
				case "ADR1":
					this.Address1 = line.Text;
					break;
				case "ADDRESS2":
				case "ADR2":
          this.Address2 = line.Text;
					break;
				case "ADDRESS3":
				case "ADR3":
					this.Address3 = line.Text;
					break;
				case "CITY":
					this.City = line.Text;
					break;
				case "STAE":
				case "STATE":
					this.State = line.Text;
					break;
				case "POST":
				case "POSTAL_CODE":
          this.PostalCode = line.Text;
					break;
				case "CTRY":
				case "COUNTRY":
          this.Country = line.Text;
					break;
				default:
					return false;
			}
			
			return true;
		}

    /// <summary>
    /// Produces one labelled line per non-empty field, preceded by an address label line that is
    /// written even when FullAddress is null. Country is appended without a line break, so the text
    /// ends without a newline when a country is present.
    /// </summary>
    public string AddressForNote()
    {
      StringBuilder sb = new System.Text.StringBuilder();
      sb.Append(GlobalStrings.Address);
      sb.AppendLine(this.FullAddress ?? string.Empty);
      if (!string.IsNullOrEmpty(this.Address1))
      {
        sb.Append(GlobalStrings.Address1WithColon);
        sb.AppendLine(this.Address1);
      }
      if (!string.IsNullOrEmpty(this.Address2))
      {
        sb.Append(GlobalStrings.Address2WithColon);
        sb.AppendLine(this.Address2);
      }
      if (!string.IsNullOrEmpty(this.Address3))
      {
        sb.Append(GlobalStrings.Address3WithColon);
        sb.AppendLine(this.Address3);
      }
      if (!string.IsNullOrEmpty(this.City))
      {
        sb.Append(GlobalStrings.CityWithColon);
        sb.AppendLine(this.City);
      }
      if (!string.IsNullOrEmpty(this.State))
      {
        sb.Append(GlobalStrings.StateWithColon);
        sb.AppendLine(this.State);
      }
      if (!string.IsNullOrEmpty(this.PostalCode))
      {
        sb.Append(GlobalStrings.PostalCodeWithColon);
        sb.AppendLine(this.PostalCode);
      }
      if (!string.IsNullOrEmpty(this.Country))
      {
        sb.Append(GlobalStrings.CountryWithColon);
        sb.Append(this.Country);
      }
      return sb.ToString();
    }


		/// <value>Returns a string representing the address.</value>
    public override string ToString()
		{
			// A non-empty free-form address wins outright; the separate fields are then ignored
			// even if they are set.
			if (!string.IsNullOrEmpty(this.FullAddress))
			{
				return this.FullAddress;
			}

      // bfirst stays true until the first segment is written, so the slash goes only between
      // segments, never in front of the first.
      bool bfirst = true;
      StringBuilder ret = new StringBuilder();

			if (!string.IsNullOrEmpty(this.Address1))
			{
				if (!bfirst)
				{
					ret.Append("/");
				}
				else
				{
					bfirst = false;
				}
      ret.Append(this.Address1);
			}
			if (!string.IsNullOrEmpty(this.Address2))
			{
				if (!bfirst)
				{
					ret.Append("/");
				}
				else
				{
					bfirst = false;
				}
				ret.Append(Address2);
			}
			if (!string.IsNullOrEmpty(this.Address3))
			{
				if (!bfirst)
				{
					ret.Append("/");
				}
				else
				{
					bfirst = false;
				}
        ret.Append(this.Address3);
			}
			// City, state and postal code form one slash-separated segment, so the separator is
			// written once for the whole group before any of its parts.
			if (!string.IsNullOrEmpty(this.City) || !string.IsNullOrEmpty(this.State) || !string.IsNullOrEmpty(this.PostalCode))
			{
				if (!bfirst)
				{
					ret.Append("/");
				}
				else
				{
					bfirst = false;
				}
			}
			if (!string.IsNullOrEmpty(this.City))
			{
				ret.Append(this.City);
			}
			if (!string.IsNullOrEmpty(this.State))
			{
				if (!string.IsNullOrEmpty(this.City))
				{
					ret.Append(", ");
				}
				ret.Append(this.State);
			}
			// Within that segment, state follows city after a comma and the postal code follows
			// after a space. Example: Address1 12 Oak St, City Leeds, PostalCode LS1, Country UK
			// gives 12 Oak St/Leeds LS1/UK.
			if (!string.IsNullOrEmpty(this.PostalCode))
			{
				if (!string.IsNullOrEmpty(this.City) || !string.IsNullOrEmpty(this.State))
				{
					ret.Append(" ");
				}
				ret.Append(this.PostalCode);
			}
			if (!string.IsNullOrEmpty(this.Country))
			{
				if (!bfirst)
				{
					ret.Append("/");
				}
				else
				{
					bfirst = false;
				}
				ret.Append(this.Country);
			}
      return ret.ToString();

		}
		#endregion
	}
}
