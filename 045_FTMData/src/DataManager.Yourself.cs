using FTM.Shared.Constants;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public sealed partial class DataManager
	{
		/// <summary>
		/// The person the tree's owner marked as him- or herself, kept in the tree file's settings
		/// (PersonID.None when unset; the Connect workspace then falls back to the home person).
		/// </summary>
		public PersonID YourselfPerson
		{
			get
			{
				CheckDisposed();
				var setting = NextDB.DbSettingsManager.Get(KnownSettings.YourselfPerson);
				return (PersonID)(setting == null ? 0 : setting.IntValue);
			}
		}
	}
}
