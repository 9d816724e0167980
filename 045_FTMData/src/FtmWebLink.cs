using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Wraps one web link record of an owner (a citation, a person); setters save at once and do
	/// nothing on a read-only tree.
	/// </summary>
	internal class FtmWebLink : BaseManaged23<IDbWebLink>, IWebLink, IOwned
	{
		private readonly IManagersProvider _managersProvider;
		private readonly object _owner;

		internal FtmWebLink(IManagersProvider managersProvider, IDbWebLink dbWebLink, object owner)
			: base(dbWebLink)
		{
			_managersProvider = managersProvider;
			_owner = owner;
		}

		WebLinkID IIdentifiable<WebLinkID>.ID => (WebLinkID)Record.ID;

		public string Name
		{
			get { return Record.Title; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Title = value;
				Record.Save();
			}
		}

		public string URL
		{
			get { return Record.Url; }
			set
			{
				if (_managersProvider.CheckReadOnly())
					return;
				Record.Url = value;
				Record.Save();
			}
		}

		public object Owner => _owner;
	}
}
