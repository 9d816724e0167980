/*
 * Hands out sequential GIDs within one collection and group. Initialize seeds the counter from the
 * container's persons, so new identifiers start above every assigned person identifier found
 * there.
 */
using System;

namespace Fenbera.PersonModel
{
	public class LocalGenerator : Generator
	{
		private long _nextIdentifier = 1L;

		public int CollectionId
		{
			get;
			set;
		}

		public int GroupId
		{
			get;
			set;
		}

		public long NextIdentifier
		{
			get
			{
				return this._nextIdentifier;
			}
		}

		public void EnsureNextGreater(IIdentifiedAsset asset)
		{
			// Example: with the counter at 1, persons with assigned identifiers 5 and then 3 leave
			// it at 6. Unassigned or null GIDs are skipped.
			bool flag = asset.Gid != null && asset.Gid.IsAssigned && asset.Gid.Identifier >= this._nextIdentifier;
			if (flag)
			{
				this._nextIdentifier = asset.Gid.Identifier + 1L;
			}
		}

		public override GID Generate(Type interfaceType)
		{
			GID gid = new GID(this._nextIdentifier, this.CollectionId, this.GroupId);
			this._nextIdentifier += 1L;
			return gid;
		}

		public override void Initialize(Container container)
		{
			base.Initialize(container);
			this.Seed(container);
		}

		public void Seed(Container container)
		{
			foreach (Person person in container.Persons)
			{
				this.EnsureNextGreater(person);
			}
		}
	}
}
