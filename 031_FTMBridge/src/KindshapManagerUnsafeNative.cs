/*
 * Declares the P/Invoke entry points of the native kinship library and the sex-lookup delegate it
 * calls back. CreateKinshipManager returns a manager handle. That handle is passed first to every
 * graph and query call until DeleteKindshipManager frees it. Kinship handles returned by queries
 * are freed with DeleteKindship. Arrays returned together with a ref length are copied out and
 * then freed with ReleaseIntArray or ReleaseVoidPtrArray. The bridge classes wrap these calls and
 * do the copying and releasing.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.Bridge
{
	public class KindshapManagerUnsafeNative
	{
		/// <summary>
		/// Module name shared by every import here, so all entry points must be exported by this
		/// one library.
		/// </summary>
		internal const string FTM_BRIDGE_NATIVE = "FTM.Bridge.Native.dll";

		/// <summary>
		/// The delegate is marshaled to a function pointer that stays valid only while the delegate
		/// object is reachable from managed code, so the caller keeps it in a field for the
		/// manager's lifetime.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "CreateKinshipManager")]
		internal static extern IntPtr CreateKinshipManager(SexForPersonWithId func);

		/// <summary>
		/// Frees a manager handle from CreateKinshipManager; the handle must not be passed to any
		/// call afterwards.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "DeleteKindshipManager")]
		internal static extern void DeleteKindshipManager(IntPtr kinshipManager);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "addPersonWithID")]
		internal static extern void addPersonWithID(
			IntPtr kinshipManager,
			int id);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "removePersonWithID")]
		internal static extern void removePersonWithID(
			IntPtr kinshipManager,
			int id);

		/// <summary>
		/// Native order is spouse id, then relationship id; KinshipManagerBridge.AddSpouse takes
		/// them the other way round and swaps them.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "addSpouseWithID")]
		internal static extern void addSpouseWithID(
			IntPtr kinshipManager,
			int spouseId,
			int relId);

		/// <summary>
		/// Graph edits are keyed by integer ids: persons and relationships added here are referred
		/// to later by the same ids in the remove, update, child and query calls.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "addRelationshipWithIDForPersons")]
		internal static extern void addRelationshipWithIDForPersons(
			IntPtr kinshipManager,
			int relId,
			int person1,
			int person2);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "removeRelationshipWithID")]
		internal static extern void removeRelationshipWithID(
			IntPtr kinshipManager,
			int relId);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "updateRelationshipWithIDForPersons")]
		internal static extern void updateRelationshipWithIDForPersons(
			IntPtr kinshipManager,
			int relId,
			int person1,
			int person2);

		/// <summary>
		/// Child id comes before relationship id, the reverse of the parameter order in the
		/// bridge's AddChild and RemoveChild.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "addChildWithID")]
		internal static extern void addChildWithID(
			IntPtr kinshipManager,
			int childId,
			int relId);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "removeChildWithID")]
		internal static extern void removeChildWithID(
			IntPtr kinshipManager,
			int childId,
			int relId);

		/// <summary>
		/// Plain bool parameters and returns here use default P/Invoke marshaling, a four-byte
		/// Win32 BOOL.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "generationsCountForPersonID")]
		internal static extern int generationsCountForPersonID(
			IntPtr kinshipManager,
			int ego,
			bool includeDescendants,
			bool includeAncestors);

		/// <summary>
		/// On true, kin receives a kinship handle that the caller owns and frees with
		/// DeleteKindship; the bridge also treats a zero handle after true as no result.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "calculateKinshipForEgoWithOther")]
		internal static extern bool calculateKinshipForEgoWithOther(
			IntPtr kinshipManager,
			int ego,
			int other,
			ref IntPtr kin);


		/// <summary>
		/// Same out-handle contract as calculateKinshipForEgoWithOther, both here and for
		/// furthestAncestorForPersonID.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "furthestDescendantForPersonID")]
		internal static extern bool furthestDescendantForPersonID(
			IntPtr kinshipManager,
			int ego,
			ref IntPtr kin);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "furthestAncestorForPersonID")]
		internal static extern bool furthestAncestorForPersonID(
			IntPtr kinshipManager,
			int ego,
			ref IntPtr kin);

		/// <summary>
		/// Returns an array of kinship handles and writes its element count into arrLength; the
		/// caller copies the pointers, wraps each one, then frees the array with
		/// ReleaseVoidPtrArray.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "calculateKinshipsForEgoWithOther")]
		internal static extern IntPtr calculateKinshipsForEgoWithOther(
			IntPtr kinshipManager,
			int ego,
			int other,
			ref int arrLength);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "DeleteKindship")]
		internal static extern void DeleteKindship(IntPtr kinship);

		/// <summary>
		/// Takes a kinship term marshaled as a null-terminated ANSI string and needs no manager
		/// handle.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipIsAncestor", CharSet = CharSet.Ansi)]
		internal static extern bool KinshipIsAncestor(
			string strTerm);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipIsDescendant", CharSet = CharSet.Ansi)]
		internal static extern bool KinshipIsDescendant(
			string strTerm);

		/// <summary>
		/// Returns a pointer to a native string, which KinshipBridge.Role copies into a managed
		/// string as ANSI.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetRole", CharSet = CharSet.Auto)]
		internal static extern IntPtr KinshipGetRole(
			IntPtr kinship);

		/// <summary>
		/// Int array plus its count in arrLength; after copying, free it with ReleaseIntArray.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetRoleRelationshipIds")]
		internal static extern IntPtr KinshipGetRoleRelationshipIds(
			IntPtr kinship,
			ref int arrLength);

		/// <summary>
		/// includeEgo chooses whether ego's own entry is part of the returned handle array; the
		/// count comes back in arrLength.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetPathIncludingEgo")]
		internal static extern IntPtr KinshipGetPathIncludingEgo(
			IntPtr kinship,
			bool includeEgo,
			ref int arrLength);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetStepsIncludingEgo")]
		internal static extern IntPtr KinshipGetStepsIncludingEgo(
			IntPtr kinship,
			bool includeEgo,
			ref int arrLength);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetGenerationsCount")]
		internal static extern int KinshipGetGenerationsCount(
			IntPtr kinship);

		/// <summary>
		/// Each vertex getter reports success as a bool and on success writes the object id plus an
		/// int that the bridge casts to KinshipObjectType; the bridge ignores both outputs when the
		/// result is false.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "getKinshipEgoVertex")]
		internal static extern bool getKinshipEgoVertex(
			IntPtr kinship,
			ref int objectId,
			ref int vertexType);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "getKinshipOtherVertex")]
		internal static extern bool getKinshipOtherVertex(
			IntPtr kinship,
			ref int objectId,
			ref int vertexType);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "getKinshipApexVertex")]
		internal static extern bool getKinshipApexVertex(
			IntPtr kinship,
			ref int objectId,
			ref int vertexType);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "getKinshipPivotVertex")]
		internal static extern bool getKinshipPivotVertex(
			IntPtr kinship,
			ref int objectId,
			ref int vertexType);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "getKinshipCommonRelativeVertex")]
		internal static extern bool getKinshipCommonRelativeVertex(
			IntPtr kinship,
			ref int objectId,
			ref int vertexType);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetCanonDegree")]
		internal static extern int KinshipGetCanonDegree(
			IntPtr kinship);

		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "KinshipGetCivilDegree")]
		internal static extern int KinshipGetCivilDegree(
			IntPtr kinship);

		/// <summary>
		/// Frees the int array from KinshipGetRoleRelationshipIds once its values have been copied.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "ReleaseIntArray")]
		internal static extern void ReleaseIntArray(
			IntPtr arr);

		/// <summary>
		/// Frees the pointer arrays from the path, steps and multi-kinship calls; the bridge copies
		/// the pointers out before calling this.
		/// </summary>
		[DllImport(FTM_BRIDGE_NATIVE, EntryPoint = "ReleaseVoidPtrArray")]
		internal static extern void ReleaseVoidPtrArray(
			IntPtr arr);


		/// <summary>
		/// Callback signature for CreateKinshipManager; the TFTMSex result crosses to native code
		/// as its underlying int value.
		/// </summary>
		public delegate TFTMSex SexForPersonWithId(int objId);
	}
}
