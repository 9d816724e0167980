using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// A person's e-mail addresses and phone numbers: the texts of the person's Email and Phone
	/// Number facts, the preferred fact's first.
	/// </summary>
	public partial class FtmPerson
	{
		public string GetPrefferedEmail() => GetContactFacts(FactTypeID.Email).FirstOrDefault();

		public string GetPrefferedPhone() => GetContactFacts(FactTypeID.PhoneNumber).FirstOrDefault();

		public string[] GetEmailFacts() => GetContactFacts(FactTypeID.Email);

		public string[] GetPhoneFacts() => GetContactFacts(FactTypeID.PhoneNumber);

		private string[] GetContactFacts(int factTypeId)
		{
			return Facts.FindAll(factTypeId).OrderByDescending(f => f.IsPreferred)
				.Select(f => f.Text?.Trim()).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToArray();
		}
	}
}
