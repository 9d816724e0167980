using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Facts read ahead for a set of owners (people or relationships), keyed by owner id. An owner
	/// with no prepared facts gives an empty list; a fact of a type is the preferred one of that
	/// type when there is one, else the first.
	/// </summary>
	internal abstract class PreparedFactsBox : IPreparedBox
	{
		private readonly Dictionary<int, IEnumerable<IFact>> _facts;

		protected PreparedFactsBox(Dictionary<int, IEnumerable<IFact>> facts)
		{
			_facts = facts;
		}

		protected IList<IFact> GetFacts(int ownerId)
		{
			IEnumerable<IFact> facts;
			return _facts.TryGetValue(ownerId, out facts) ? facts.ToList() : new List<IFact>();
		}

		protected IFact GetFact(int ownerId, int factTypeId)
		{
			var ofType = GetFacts(ownerId).Where(f => f.Type != null && (int)f.Type.ID == factTypeId).ToList();
			return ofType.FirstOrDefault(f => f.IsPreferred) ?? ofType.FirstOrDefault();
		}

		public void Clear(bool dispose)
		{
			if (dispose)
			{
				foreach (var fact in _facts.Values.SelectMany(f => f))
					(fact as IDisposable)?.Dispose();
			}

			_facts.Clear();
		}
	}

	internal sealed class PeoplePreparedFactsBox : PreparedFactsBox, IPeoplePreparedFactsBox
	{
		public PeoplePreparedFactsBox(Dictionary<int, IEnumerable<IFact>> facts) : base(facts)
		{
		}

		public IList<IFact> GetPreparedFactsForPerson(int personId) => GetFacts(personId);

		public IFact GetPreparedFactForPerson(int personId, int factTypeId) => GetFact(personId, factTypeId);
	}

	internal sealed class RelationshipsPreparedFactsBox : PreparedFactsBox, IRelationShipsPreparedFactsBox
	{
		public RelationshipsPreparedFactsBox(Dictionary<int, IEnumerable<IFact>> facts) : base(facts)
		{
		}

		public IList<IFact> GetPreparedFactsForRelationship(int relationshipId) => GetFacts(relationshipId);

		public IFact GetPreparedFactForRelationship(int relationshipId, int factTypeId) => GetFact(relationshipId, factTypeId);
	}
}
