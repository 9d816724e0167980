using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// A person's match on FamilySearch (the LDS strip's Match and Unmatch, the ordinance compare
	/// window, the LDS reports): the FamilySearch person id is the text of the person's preferred
	/// FamilySearch id fact, as a FamilySearch download writes it and the main window's
	/// FamilySearch menu reads it, and the ordinance status is kept as that fact's status.
	/// </summary>
	public partial class FtmPerson : IFamilySearchPerson
	{
		private IFact FamilySearchIdFact => Facts.GetPreferred((FactTypeID)FactType.PidFs);

		string IFamilySearchPerson.Id => FamilySearchIdFact?.Text;

		string IFamilySearchPerson.Status
		{
			get { return (FamilySearchIdFact as FtmFact)?.Record.Status; }
			set
			{
				var record = (FamilySearchIdFact as FtmFact)?.Record;
				if (record != null)
				{
					record.Status = value;
					record.Save();
				}
			}
		}

		void IFamilySearchPerson.Connect(string id, string status)
		{
			var fact = FamilySearchIdFact;
			if (fact == null)
				Facts.Create((FactTypeID)FactType.PidFs, new Text(id), null, null);
			else
				fact.Text = id;
			((IFamilySearchPerson)this).Status = status;
		}

		void IFamilySearchPerson.Disconnect()
		{
			var fact = FamilySearchIdFact;
			if (fact != null)
				Facts.Delete(fact);
		}
	}
}
