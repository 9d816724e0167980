/*
 * Report data enums: the owner of a blended family's child (numbered 0 to 3), reduced kinship
 * roles ending in Undefined, and kinds of spouse.
 */
namespace FTM.UI.PublishModule.Models.Reports {
    
    public enum BlendedFamilyChildOwner {
        Unknown = 0, His = 1, Hers = 2, Ours = 3
    }

    
    public enum ReducedKinshipRole {
        Son, Daughter, Child, Brother, Sister, Sibling, BrotherHalf, SisterHalf,
        Nephew, Niece, NephewHalf, NieceHalf, Cousin, Uncle, Aunt, Father, Mother, Parent, Undefined
    }

    
    public enum SpouseType {
        Spouse, Husband, Wife, Partner, Friend, Single, Private, Unknown, Other
    }
}
