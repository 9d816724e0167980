using System.Collections.Generic;

namespace InstallerLib.Registration
{
	/// <summary>
	/// The registration form: the user's name, e-mail, country and the mailing choices, kept as
	/// the user-information file's "name=value" pairs.
	/// </summary>
	public class FTMRegistrationForm
	{
		readonly Dictionary<string, string> _values;

		public FTMRegistrationForm(Dictionary<string, string> values)
		{
			_values = new Dictionary<string, string>(values);
		}

		public static FTMRegistrationForm CreateDefault()
		{
			return new FTMRegistrationForm(new Dictionary<string, string>());
		}

		public string FirstName { get { return Get("t_firstname"); } set { _values["t_firstname"] = value; } }
		public string LastName { get { return Get("t_lastname"); } set { _values["t_lastname"] = value; } }
		public string Email { get { return Get("t_email"); } set { _values["t_email"] = value; } }
		public string Country { get { return Get("l_country"); } set { _values["l_country"] = value; } }
		public string State { get { return Get("l_state"); } set { _values["l_state"] = value; } }
		public string OtherCountry { get { return Get("t_country_other"); } set { _values["t_country_other"] = value; } }
		public string PrevVersion { get { return Get("l_prevversion"); } set { _values["l_prevversion"] = value; } }
		public bool SchoolGroupLicenses { get { return Get("c_schoolgrouplicenses") == "1"; } set { _values["c_schoolgrouplicenses"] = value ? "1" : "0"; } }
		public bool NewProductAnnouncments { get { return Get("c_newproducts") == "1"; } set { _values["c_newproducts"] = value ? "1" : "0"; } }
		public bool FreeUpdates { get { return Get("c_freeupdates") == "1"; } set { _values["c_freeupdates"] = value ? "1" : "0"; } }
		public bool Newsletter { get { return Get("c_newsletter") == "1"; } set { _values["c_newsletter"] = value ? "1" : "0"; } }
		public bool RegistrationAgreement { get { return Get("c_agreement") == "1"; } set { _values["c_agreement"] = value ? "1" : "0"; } }

		public Dictionary<string, string> ToDictionary()
		{
			return new Dictionary<string, string>(_values);
		}

		string Get(string name)
		{
			string value;
			return _values.TryGetValue(name, out value) ? value : string.Empty;
		}
	}
}
