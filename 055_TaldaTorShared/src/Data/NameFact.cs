/*
 * A fact whose Text holds an encoded person name. Each name part is read by decoding Text with
 * PersonName.Decode. Each setter decodes, changes that one part and writes the re-encoded Text
 * back, so no parsed name is kept between calls.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class NameFact : Fact, IPersonName
	{
		public NameFact(object owner, FactData data)
			: base(owner, data)
		{
			// Assigned after the base constructor runs, so it overrides any formatter set there.
			_formatter = PersonNameFormatInfo.Default;
		}


		#region IPersonName
		public string FamilyName
		{
			get
			{
				PersonName pn = PersonName.Decode(this.Text);
				string lname = pn.FamilyName;
				return lname;
			}
			set
			{
				PersonName pn = PersonName.Decode(this.Text);
				pn.FamilyName = value;
				this.Text = pn.Text;
			}
		}
		public string GivenName
		{
			get
			{
				PersonName pn = PersonName.Decode(this.Text);
				string fname = pn.GivenName;
				return fname;
			}
			set
			{
				PersonName pn = PersonName.Decode(this.Text);
				pn.GivenName = value;
				this.Text = pn.Text;
			}
		}
		public string NameSuffix
		{
			get
			{
				PersonName pn = PersonName.Decode(this.Text);
				string suffix = pn.NameSuffix;
				return suffix;
			}
			set
			{
				PersonName pn = PersonName.Decode(this.Text);
				pn.NameSuffix = value;
				this.Text = pn.Text;
			}
		}
		public string FullNameReversed
		{
			get
			{
				PersonName pn = PersonName.Decode(this.Text);
				return pn.FullNameReversed;
			}
		}
		#endregion
	}
}
