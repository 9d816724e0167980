/*
 * A FactManager that wires its create, delete, attach and detach delegates to an in-memory store.
 * Each attached fact is stamped with the owner given at construction, and that owner is cleared on
 * detach.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class MyFactManager : FactManager
	{
		private static int _nextFactID = Int32.MaxValue;
		private object _owner;

		public MyFactManager(object owner)
			: base(null, null, null)
		{
			_owner = owner;
			Initialize();
		}

		private void Initialize()
		{
			_Create = (FactData fd) =>
			{
				// Facts without a valid ID get one from a static counter shared by every instance.
				// It counts down atomically: the first ID is Int32.MaxValue - 1, then
				// Int32.MaxValue - 2.
				if (fd.ID.IsValid == false)
					fd.ID = (FactID)Interlocked.Decrement(ref _nextFactID);

				IFact fact = null;

				switch (fd.Type.ID)
				{
					case FactTypeID.Name:
						fact = new NameFact(this, fd);
						break;
					case FactTypeID.Sex:
						fact = new SexFact(this, fd);
						break;
					default:
						fact = new Fact(this, fd);
						break;
				}
				_Attach(fact);
				return fact;
			};
			_Delete = (IFact f) =>
			{
				FactData fd = new FactData(f);
				_Detach(f);
				return fd;
			};
			_Attach = AttachFact;
			_Detach = DetachFact;
		}

		private IFact AttachFact(IFact f)
		{
			(f as Fact).Owner = _owner;
			_items.Add(f.ID, f);
			return f;
		}

		private IFact DetachFact(IFact f)
		{
			(f as Fact).Owner = null;
			_items.Remove(f.ID);

			// Update preferred
			if (_preferred.ContainsKey(f.Type.ID))
				if (_preferred[f.Type.ID].Equals(f.ID))
					_preferred.Remove(f.Type.ID);

			return f;
		}
	}
}
