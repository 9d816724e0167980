/*
 * Wraps one native kinship handle and exposes its endpoints, role, path, degrees and notable
 * vertices. The constructor reads ego and other at once. Role, role relationship ids, apex, pivot
 * and common relative are fetched on first use and cached, while counts and degrees are queried on
 * every call. Path and step enumeration wrap each returned handle in a new KinshipBridge, pass it
 * to the caller's IAddKinshipCB and do not dispose it. Dispose frees the handle with
 * DeleteKindship.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.Bridge
{
	/// <summary>
	/// Id and kind of one kinship vertex; the default value, id 0 with kind Unknown, is what the
	/// getters return when the native lookup fails.
	/// </summary>
	public struct KinshipObjectInfo
	{
		public int objectId;
		public KinshipObjectType objectType;

		public bool isPerson
		{
			get { return objectType == KinshipObjectType.Person;  }
		}

		internal KinshipObjectInfo(int vObjectId, KinshipObjectType vVertexType)
		{
			objectId = vObjectId;
			objectType = vVertexType;
		}
	}

	public class KinshipBridge : IDisposable
	{
		private KinshipObjectInfo _ego;
		private KinshipObjectInfo _other;

		private string _role;
		private int[] _roleRelationshipIds;

		private IntPtr _kinship;
		private KinshipObjectInfo? _apex;
		private KinshipObjectInfo? _pivot;
		private KinshipObjectInfo? _commonRelative;

		/// <summary>
		/// Takes ownership of kinship, which Dispose frees; if a vertex getter returns false, that
		/// field keeps its default of id 0 and Unknown.
		/// </summary>
		public KinshipBridge(IntPtr kinship)
		{
			_kinship = kinship;

			int oid = 0;
			int otype = 0;

			if (KindshapManagerUnsafeNative.getKinshipEgoVertex(_kinship, ref oid, ref otype))
			{
				_ego = new KinshipObjectInfo(oid, (KinshipObjectType)otype);
			}

			if (KindshapManagerUnsafeNative.getKinshipOtherVertex(_kinship, ref oid, ref otype))
			{
				_other = new KinshipObjectInfo(oid, (KinshipObjectType)otype);
			}
		}

		/// <summary>
		/// Static classifiers of a kinship term string; they need no handle.
		/// </summary>
		public static bool IsAncestor(string term)
		{
			return KindshapManagerUnsafeNative.KinshipIsAncestor(term);
		}

		public static bool IsDescendant(string term)
		{
			return KindshapManagerUnsafeNative.KinshipIsDescendant(term);
		}

		public KinshipObjectInfo Ego
		{
			get { return _ego; }
		}

		public KinshipObjectInfo Other
		{
			get { return _other; }
		}

		/// <summary>
		/// Cached once a non-empty string arrives; a zero pointer leaves null and an empty string
		/// leaves empty, so each later read asks native code again.
		/// </summary>
		public string Role
		{
			get
			{
				if (String.IsNullOrEmpty(_role))
				{
					IntPtr p = KindshapManagerUnsafeNative.KinshipGetRole(_kinship);
					if (p != IntPtr.Zero)
					{
						_role = Marshal.PtrToStringAnsi(p);
					}
				}

				return _role;
			}
		}

		/// <summary>
		/// Cached after the first non-empty result; an empty result returns null and caches
		/// nothing, so every later call goes back to native code. Example: count 3 copies three
		/// ints into ints, then into the cache, then releases arr.
		/// </summary>
		public int[] GetRoleRelationshipIds()
		{
			if ((_roleRelationshipIds?.Length ?? 0) == 0)
			{
				int count = 0;
				IntPtr arr = KindshapManagerUnsafeNative.KinshipGetRoleRelationshipIds(_kinship, ref count);

				//convert int array...
				int[] ints = new int[count];
				Marshal.Copy(arr, ints, 0, count);

				int len = ints.Length;
				if (len == 0)
				{
					return null;
				}

				_roleRelationshipIds = new int[len];
				for (int ix = 0; ix < len; ++ix)
				{
					_roleRelationshipIds[ix] = ints[ix];
				}

				KindshapManagerUnsafeNative.ReleaseIntArray(arr);
			}

			return _roleRelationshipIds;
		}

		/// <summary>
		/// Each returned handle is wrapped and handed to cb in array order before the array itself
		/// is released; disposing the wrappers is left to cb. When count is zero, no callback runs.
		/// </summary>
		public void GetKinshipPath(bool includeEgo, IAddKinshipCB cb, object ctx) 
		{
			int count = 0;
			IntPtr arr = KindshapManagerUnsafeNative.KinshipGetPathIncludingEgo(_kinship, includeEgo, ref count);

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
		/// Same flow as GetKinshipPath, applied to the step list.
		/// </summary>
		public void GetKinshipSteps(bool includeEgo, IAddKinshipCB cb, object ctx)
		{
			int count = 0;
			IntPtr arr = KindshapManagerUnsafeNative.KinshipGetStepsIncludingEgo(_kinship, includeEgo, ref count);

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

		public int CountGenerations()
		{
			return KindshapManagerUnsafeNative.KinshipGetGenerationsCount(_kinship);
		}

		/// <summary>
		/// Lazy lookup under a lock on this instance, so concurrent first calls query native code
		/// once; a failed lookup is not cached, returns the default KinshipObjectInfo and is
		/// retried on the next call.
		/// </summary>
		public KinshipObjectInfo Apex()
		{
			lock (this)
			{
				if (!_apex.HasValue)
				{
					int oid = 0;
					int otype = 0;

					if (KindshapManagerUnsafeNative.getKinshipApexVertex(_kinship, ref oid, ref otype))
					{
						_apex = new KinshipObjectInfo(oid, (KinshipObjectType)otype);
					}
				}
			}

			return _apex.GetValueOrDefault();
		}

		/// <summary>
		/// Same cached lookup as Apex, applied to the pivot vertex.
		/// </summary>
		public KinshipObjectInfo Pivot()
		{
			lock (this)
			{
				if (!_pivot.HasValue)
				{
					int oid = 0;
					int otype = 0;

					if (KindshapManagerUnsafeNative.getKinshipPivotVertex(_kinship, ref oid, ref otype))
					{
						_pivot = new KinshipObjectInfo(oid, (KinshipObjectType)otype);
					}
				}
			}

			return _pivot.GetValueOrDefault();
		}

		/// <summary>
		/// Same cached lookup as Apex, applied to the common relative vertex.
		/// </summary>
		public KinshipObjectInfo CommonRelative()
		{
			lock (this)
			{
				if (!_commonRelative.HasValue)
				{
					int oid = 0;
					int otype = 0;

					if (KindshapManagerUnsafeNative.getKinshipCommonRelativeVertex(_kinship, ref oid, ref otype))
					{
						_commonRelative = new KinshipObjectInfo(oid, (KinshipObjectType)otype);
					}
				}
			}

			return _commonRelative.GetValueOrDefault();
		}

		/// <summary>
		/// Degrees are read from native code on every call, not cached.
		/// </summary>
		public int CanonDegree()
		{
			return KindshapManagerUnsafeNative.KinshipGetCanonDegree(_kinship);
		}

		public int CivilDegree()
		{
			return KindshapManagerUnsafeNative.KinshipGetCivilDegree(_kinship);
		}

		#region IDisposable Support

		private bool disposedValue = false; // To detect redundant calls

		/// <summary>
		/// Frees the handle at most once, whether or not disposing is true, and zeroes it
		/// afterwards.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (_kinship != IntPtr.Zero)
				{
					KindshapManagerUnsafeNative.DeleteKindship(_kinship);
				}
				_kinship = IntPtr.Zero;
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
