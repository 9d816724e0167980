
/*
 * Defines the concrete GID kinds. Each one pairs a detail object with fixed collection ids, an
 * IsParsable test on a plain GID's identifier, collection and group parts, and a CreateGid that
 * rebuilds the typed wrapper from those same parts. Tree and tree-person kinds take their
 * collection id from an ITreeSystem: TemporaryId when temporary, CollectionId otherwise. User
 * citation, source and repository kinds use a permanent collection (9000, 9001, 9002) or a
 * temporary one (10, 11, 12), and keep the tree id in the group slot.
 */
namespace Fenbera.PersonModel
{
    public  class FenberaRecordRepositoryGID : GID<FenberaRecordRepositoryDetailGid>
    {
         /// <summary>
         /// Uses the collection-only base constructor, so Value renders as ":9002" with no
         /// identifier or group part.
         /// </summary>
         public FenberaRecordRepositoryGID(): base(new FenberaRecordRepositoryDetailGid(), 9002)
        {
			
        }

        public override IDetailGidProvider<FenberaRecordRepositoryDetailGid> CreateGid(GID id)
        {
            // The id is not read, because IsParsable accepts only 9002 with zero identifier and
            // group, and a fresh instance already holds exactly those parts.
            return new FenberaRecordRepositoryGID();
        }

        public override bool IsParsable(GID id)
        {
            // The Identifier and GroupId getters turn null into 0, so ":9002" and "::" style
            // inputs both count as zero here, while "5:9002" fails.
            return id.CollectionId == 9002 && id.Identifier == 0 && id.GroupId == 0;
        }
    }

    public abstract class TreePersonGID : GID<TreePersonDetailGid>
    {
        /// <summary>
        /// The person id becomes the identifier and the tree id the group. For example, a temporary
        /// BigTree person 7 in tree 3 gives "7:2:3".
        /// </summary>
        internal TreePersonGID(ITreeSystem treeType, long personId, int treeId, bool isTemporary)
            : base(new TreePersonDetailGid(treeType),
                    personId,
                    isTemporary ? treeType.TemporaryId : treeType.CollectionId,
                     treeId)
        {
        }
    }

    /// <summary>
    /// Gid for tree person under BigTree tree system
    /// </summary>
    public class BigTreePersonGID : TreePersonGID
    {
        #region Fields
        /// <summary>
        /// One shared tree-system instance supplies this class's permanent and temporary collection
        /// ids.
        /// </summary>
        private static readonly ITreeSystem TreeType = new BigTreeSystem();
        #endregion


        /// <summary>
        /// non temporary
        /// </summary>
        /// <param name="personId"></param>
        public BigTreePersonGID(long personId) : this(personId, 0)
        {
            
        }

        /// <summary>
        /// Passes 0 as the version, so the group part is left out (for example "7:9009"), and
        /// IsParsable, which needs a non-zero group, rejects that value.
        /// </summary>
        public BigTreePersonGID(long personId, bool isTemporary)
            : this(personId, 0, isTemporary)
        {

        }

        /// <summary>
        /// non temporary
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="version"></param>
        public BigTreePersonGID(long personId, int version)
            : base(TreeType, personId, version, false)
        {
        }

        /// <summary>
        /// The version is stored as the group id.
        /// </summary>
        public BigTreePersonGID(long personId, int version, bool isTemporary)
            : base(TreeType, personId, version, isTemporary)
        {
        }

        public override IDetailGidProvider<TreePersonDetailGid> CreateGid(GID id)
        {
            // The temporary flag is recovered by comparing the collection with TemporaryId. Any
            // other collection is rebuilt as the permanent one, because the collection itself is
            // not passed on.
            return new BigTreePersonGID(id.Identifier, id.GroupId, id.CollectionId == TreeType.TemporaryId);
        }

        public override bool IsParsable(GID id)
        {
            // Both the permanent and the temporary collection are accepted. A non-zero identifier
            // separates a tree person from a BigTreeGID in the same collections, which needs
            // identifier 0.
            return (id.CollectionId == TreeType.CollectionId || id.CollectionId == TreeType.TemporaryId)
                   && id.Identifier != 0
                   && id.GroupId != 0;
        }
    }

    public abstract class TreeGID : GID<TreeDetailGid>
    {
        /// <summary>
        /// A tree has no identifier part, so the tree id sits in the group slot. For example, a
        /// permanent BigTree tree 5 renders as ":9009:5".
        /// </summary>
        internal TreeGID(ITreeSystem treeType, int treeId, bool isTemporary)
            : base(new TreeDetailGid(treeType),
                    isTemporary ? treeType.TemporaryId : treeType.CollectionId,
                    treeId)
        {
        }
    }

    public class BigTreeGID : TreeGID
    {
        #region Fields

        private static readonly ITreeSystem TreeType = new BigTreeSystem();

        #endregion Fields

        public BigTreeGID(int treeId) : base(TreeType, treeId, false)
        {
            
        }

        public BigTreeGID(int treeId, bool isTemporary) : base(TreeType, treeId, isTemporary)
        {
            
        }

        public override IDetailGidProvider<TreeDetailGid> CreateGid(GID id)
        {
            // The tree id is read back from the group slot, where the constructor stored it.
            return new BigTreeGID(id.GroupId, id.CollectionId == TreeType.TemporaryId);
        }

        public override bool IsParsable(GID id)
        {
            // Identifier 0 is what tells a tree id apart from a tree-person id of the same system,
            // since both use the same collections.
            return (id.CollectionId == TreeType.CollectionId || id.CollectionId == TreeType.TemporaryId) && 
                id.Identifier == 0 && id.GroupId != 0;
        }
    }

    /// <summary>
    /// Gid for tree under MemberTree tree system
    /// </summary>
    public class MemberTreeGID : TreeGID
    {
        #region Fields

        /// <summary>
        /// MemberTree uses collection 1030 and temporary collection 1, so MemberTreeGID(5, true)
        /// renders as ":1:5".
        /// </summary>
        private static readonly ITreeSystem TreeType = new MemberTreeSystem();

        #endregion Fields
        /// <summary>
        /// Non temporary
        /// </summary>
        /// <param name="treeId"></param>
        public MemberTreeGID(int treeId)
            : base(TreeType, treeId, false)
        {
        }
        /// <summary>
        /// Temporary if isTemporary is true
        /// </summary>
        /// <param name="treeId"></param>
        /// <param name="isTemporary"></param>
        public MemberTreeGID(int treeId, bool isTemporary)
            : base(TreeType, treeId, isTemporary)
        {
        }

        public override IDetailGidProvider<TreeDetailGid> CreateGid(GID id)
        {
            // Rebuilds the tree from the group id, and marks it temporary only when the collection
            // equals 1.
            return new MemberTreeGID(id.GroupId, id.CollectionId == TreeType.TemporaryId);
        }

        public override bool IsParsable(GID id)
        {
            return (id.CollectionId == TreeType.CollectionId || id.CollectionId == TreeType.TemporaryId) && 
                id.Identifier == 0 && id.GroupId != 0;
        }
    }

    /// <summary>
    /// Gid for tree person under MemberTree tree system
    /// </summary>
    public class MemberTreePersonGID : TreePersonGID
    {
        #region Fields
        private static readonly ITreeSystem TreeType = new MemberTreeSystem();
        #endregion

        /// <summary>
        /// Non temporary
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="treeId"></param>
        public MemberTreePersonGID(long personId, int treeId)
            : base(TreeType, personId, treeId, false)
        {
        }

        /// <summary>
        /// Temporary if isTemporary is true
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="treeId"></param>
        /// <param name="isTemporary"></param>
        public MemberTreePersonGID(long personId, int treeId, bool isTemporary)
            : base(TreeType, personId, treeId, isTemporary)
        {
        }

        public override IDetailGidProvider<TreePersonDetailGid> CreateGid(GID id)
        {
            // Identifier and group map back to the person id and tree id, and collection 1 marks
            // the person as temporary.
            return new MemberTreePersonGID(id.Identifier, id.GroupId, id.CollectionId == TreeType.TemporaryId);
        }

        public override bool IsParsable(GID id)
        {
            // Both parts must be non-zero, so a MemberTree person with tree id 0 is not recognised
            // here.
            return (id.CollectionId == TreeType.CollectionId || id.CollectionId == TreeType.TemporaryId)
                   && id.Identifier != 0
                   && id.GroupId != 0;
        }
    }

    public class RecordGID : GID<RecordGidDetailGid>
    {
        /// <summary>
        /// Validates after the base has stored the parts. It throws when the identifier is 0 or the
        /// collection is below 1000, for example RecordGID(0, 1500), and also when the collection
        /// matches a named CollectionId member.
        /// </summary>
        public RecordGID(long recordId, int collectionId)
            : base(new RecordGidDetailGid(), recordId, collectionId)
        {
			if (!IsVaildRecordGID(this))
                throw new System.Exception("Invalid RecordGID");

            if (IsReservedCollectionId(CollectionId))
                throw new System.Exception(string.Format("Reserved CollectionId ({0}) not valid for RecordGID", CollectionId));
        }

        /// <summary>
        /// This overload stores a household id as the group and runs neither check. CreateGid
        /// relies on it after IsParsable has already applied the same rules.
        /// </summary>
        public RecordGID(long recordId, int collectionId, int householdId)
            : base(new RecordGidDetailGid(), recordId, collectionId, householdId)
        {
        }
        
        public override IDetailGidProvider<RecordGidDetailGid> CreateGid(GID id)
        {
            return new RecordGID(id.Identifier, id.CollectionId, id.GroupId);
        }

        public override bool IsParsable(GID gid)
        {
            // Applies the same two rules that the two-argument constructor enforces by throwing.
            return IsVaildRecordGID(gid) && !IsReservedCollectionId(gid.CollectionId);
        }

        /// <summary>
        /// Enum.IsDefined with an int is true only when the value equals a named member of
        /// CollectionId.
        /// </summary>
        private bool IsReservedCollectionId(int collectionId) => 
            System.Enum.IsDefined(typeof(CollectionId), collectionId);

        private bool IsVaildRecordGID(GID gid) =>
            // non-zero identifier and collection >= 1000
            gid.CollectionId >= 1000 && gid.Identifier != 0;
    }

    public class RecordSourceGID : GID<RecordSourceDetailGid>
    {
        /// <summary>
        /// Collection only, so Value renders as ":N" with no identifier or group.
        /// </summary>
        public RecordSourceGID(int collectionId)
            : base(new RecordSourceDetailGid(), collectionId) { }

        public override IDetailGidProvider<RecordSourceDetailGid> CreateGid(GID id)
        {
            return new RecordSourceGID(id.CollectionId);
        }

        public override bool IsParsable(GID id)
        {
            // A record source is a bare non-zero collection, so any identifier or group part rules
            // it out.
            bool valid = (id.CollectionId != 0)
                      && id.Identifier == 0 && id.GroupId == 0;

            // Uses the same reserved-collection test as RecordGID.IsReservedCollectionId.
            bool isReserved = System.Enum.IsDefined(typeof (CollectionId), id.CollectionId);

            return valid && !isReserved;
        }
    }

    public class UserCitationGID : GID<UserCitationDetailGid>
    {
        public UserCitationGID(long citationId, int treeId) : this(citationId, treeId, false) { }

        /// <summary>
        /// Temporary picks collection 10 and permanent picks 9000, with the tree id as the group.
        /// For example, UserCitationGID(4, 8, true) gives "4:10:8".
        /// </summary>
        public UserCitationGID(long citationId, int treeId, bool isTemporary)
            : base(new UserCitationDetailGid(), citationId, isTemporary ? 10 : 9000, treeId) { }

        public override IDetailGidProvider<UserCitationDetailGid> CreateGid(GID id)
        {
            // Collection 10 restores the temporary flag. Any other collection is rebuilt as 9000.
            return new UserCitationGID(id.Identifier, id.GroupId, id.CollectionId == 10);
        }

        public override bool IsParsable(GID id)
        {
            // Collection 9000 is accepted with any identifier and group, even zero. Collection 10
            // needs both to be non-zero.
            return (id.CollectionId == 9000
                 || (id.CollectionId == 10 && id.Identifier != 0 && id.GroupId != 0));
        }
    }

    public class UserRepositoryGID : GID<UserRepositoryDetailGid>
    {
        public UserRepositoryGID(long repositoryId, int treeId) : this(repositoryId, treeId, false) { }

        /// <summary>
        /// Temporary repositories use collection 12, and permanent ones use 9002, the same
        /// collection as FenberaRecordRepositoryGID.
        /// </summary>
        public UserRepositoryGID(long repositoryId, int treeId, bool isTemporary)
            : base(new UserRepositoryDetailGid(), repositoryId, isTemporary ? 12 : 9002, treeId) { }

        public override IDetailGidProvider<UserRepositoryDetailGid> CreateGid(GID id)
        {
            return new UserRepositoryGID(id.Identifier, id.GroupId, id.CollectionId == 12);
        }

        public override bool IsParsable(GID id)
        {
            // Collection 9002 also matches FenberaRecordRepositoryGID when the identifier and
            // group are zero, so which parser is tried first decides the result.
            return (id.CollectionId == 9002
                 || (id.CollectionId == 12 && id.Identifier != 0 && id.GroupId != 0));
        }
    }

    public class UserSourceGID : GID<UserSourceDetailGid>
    {
        public UserSourceGID(long sourceId, int treeId) : this(sourceId, treeId, false) { }

        /// <summary>
        /// Temporary sources use collection 11 and permanent ones 9001, with the tree id as the
        /// group.
        /// </summary>
        public UserSourceGID(long sourceId, int treeId, bool isTemporary)
            : base(new UserSourceDetailGid(), sourceId, isTemporary ? 11 : 9001, treeId) { }

        public override IDetailGidProvider<UserSourceDetailGid> CreateGid(GID id)
        {
            return new UserSourceGID(id.Identifier, id.GroupId, id.CollectionId == 11);
        }

        public override bool IsParsable(GID id)
        {
            // Same rule as the citation and repository kinds: 9001 accepts any parts, while 11
            // needs a non-zero identifier and group.
            return (id.CollectionId == 9001
                 || (id.CollectionId == 11 && id.Identifier != 0 && id.GroupId != 0));
        }
    }
}
