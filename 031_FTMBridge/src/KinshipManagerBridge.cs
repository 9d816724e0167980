/*
 * Owns one native kinship manager and forwards graph edits and kinship queries to it by integer
 * id. The constructor wraps the caller's IDbCallbacks in DbCallbacks and hands native code a
 * delegate to CallBack. Sex lookups therefore flow from native code to CallBack, then to
 * DbCallbacks, then to IDbCallbacks. Query methods wrap each returned native kinship handle in a
 * KinshipBridge that the caller then holds. Dispose drops the callbacks and deletes the manager.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.Bridge
{
	public class KinshipManagerBridge : IDisposable
	{
		private DbCallbacks _dbCallbacks;

		private Boolean disposedValue = false;
		private IntPtr _mgr;
        /// <summary>
        /// Held in a field so the delegate stays reachable while native code holds its function
        /// pointer.
        /// </summary>
        private KindshapManagerUnsafeNative.SexForPersonWithId _callBack;

		public KinshipManagerBridge(IDbCallbacks callbacks)
		{
			_dbCallbacks = new DbCallbacks(callbacks);
			_callBack = new KindshapManagerUnsafeNative.SexForPersonWithId(CallBack);
			_mgr = KindshapManagerUnsafeNative.CreateKinshipManager(_callBack);
		}

		/// <summary>
		/// Returns kSexUnknown once Dispose has cleared _dbCallbacks.
		/// </summary>
		private TFTMSex CallBack(int objId)
		{
			return _dbCallbacks?.sexForPersonWithId(objId) ?? TFTMSex.kSexUnknown;
		}

		public void Clear()
		{ }

		public void AddPerson(int id)
		{
			KindshapManagerUnsafeNative.addPersonWithID(_mgr, id);
		}

		public void RemovePerson(int id)
		{
			KindshapManagerUnsafeNative.removePersonWithID(_mgr, id);
		}

		/// <summary>
		/// Arguments arrive as relationship, then spouse, and are passed on in the reverse order
		/// the native call expects.
		/// </summary>
		public void AddSpouse(int relId, int spouseId)
		{
			KindshapManagerUnsafeNative.addSpouseWithID(_mgr, spouseId, relId);
		}

		public void AddRelationship(int relId, int person1, int person2)
		{
			KindshapManagerUnsafeNative.addRelationshipWithIDForPersons(_mgr, relId, person1, person2);
		}

		public void RemoveRelationship(int relId)
		{
			KindshapManagerUnsafeNative.removeRelationshipWithID(_mgr, relId);
		}

		public void UpdateRelationship(Int32 relId, Int32 person1, Int32 person2)
		{
			KindshapManagerUnsafeNative.updateRelationshipWithIDForPersons(_mgr, relId, person1, person2);
		}

		/// <summary>
		/// Swaps to native order: child id first, then relationship id; RemoveChild does the same.
		/// </summary>
		public void AddChild(Int32 relId, Int32 childId)
		{
			KindshapManagerUnsafeNative.addChildWithID(_mgr, childId, relId);
		}

        public void RemoveChild(int relId, int childId)
		{
			KindshapManagerUnsafeNative.removeChildWithID(_mgr, childId, relId);
		}

		/// <summary>
		/// Returns null when native code reports failure or hands back a zero handle; otherwise the
		/// caller owns the returned KinshipBridge and disposes it.
		/// </summary>
		public KinshipBridge CalculateKinship(int ego, int other)
		{
			IntPtr kin = IntPtr.Zero;
			if (KindshapManagerUnsafeNative.calculateKinshipForEgoWithOther(_mgr, ego, other, ref kin))
			{
				if (kin != IntPtr.Zero)
				{
					return new KinshipBridge(kin);
				}
			}

			return null;
		}

		/// <summary>
		/// Same contract as CalculateKinship, and likewise for GetFurthestAncestor.
		/// </summary>
		public KinshipBridge GetFurthestDescendant(int ego)
		{
			IntPtr kin = IntPtr.Zero;
			if (KindshapManagerUnsafeNative.furthestDescendantForPersonID(_mgr, ego, ref kin))
			{
				if (kin != IntPtr.Zero)
				{
					return new KinshipBridge(kin);
				}
			}

			return null;
		}

		public KinshipBridge GetFurthestAncestor(int ego)
		{
			IntPtr kin = IntPtr.Zero;
			if (KindshapManagerUnsafeNative.furthestAncestorForPersonID(_mgr, ego, ref kin))
			{
				if (kin != IntPtr.Zero)
				{
					return new KinshipBridge(kin);
				}
			}

			return null;
		}


		/// <summary>
		/// Every handle in the returned array is wrapped and passed to cb in array order before the
		/// array is released; cb must be non-null whenever count is positive.
		/// </summary>
		public void CalculateKinshipsForEgoWithOther(Int32 ego, int other, IAddKinshipCB cb, object ctx)
		{
			int count = 0;
			IntPtr arr = KindshapManagerUnsafeNative.calculateKinshipsForEgoWithOther(_mgr, ego, other, ref count);

			if (count > 0)
			{
				IntPtr[] ptrs = new IntPtr[count];
				Marshal.Copy(arr, ptrs, 0, count);
				foreach (var ptr in ptrs)
				{
					cb.AddKinship(new KinshipBridge(ptr), ctx);
				}

				KindshapManagerUnsafeNative.ReleaseVoidPtrArray(arr);
			}
		}

        /// <summary>
        /// Ego's generation count comes straight from native code, with the two flags choosing
        /// whether descendants and ancestors are counted.
        /// </summary>
        public int CountGenerations(Int32 ego, bool includeDescendants, bool includeAncestors)
		{
			return KindshapManagerUnsafeNative.generationsCountForPersonID(_mgr, ego, includeDescendants, includeAncestors);
		}

		#region IDisposable Support

		/// <summary>
		/// Managed references are dropped only when disposing is true, but the native manager is
		/// deleted either way; disposedValue makes a second call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_callBack = null;
					_dbCallbacks?.Dispose();
					_dbCallbacks = null;
				}

				KindshapManagerUnsafeNative.DeleteKindshipManager(_mgr);
				_mgr = IntPtr.Zero;

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
