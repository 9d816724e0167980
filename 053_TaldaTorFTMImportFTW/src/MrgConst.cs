/*
 * Layout constants; MRG_NUM_BASE_CHILDREN sets the four child slots held directly in a marriage
 * record.
 */
namespace TaldaTor.FTM.Import.FTW
{
    public class MrgConst
    {
        public const ushort SIZEOFPARENTAGE = 5;
        public const ushort IND_NUM_BASE_PARENTAGES = 1;
        
        public const ushort IND_NUM_BASE_MARRIAGES = 4;
        public const ushort MRG_NUM_BASE_CHILDREN = 4;
        public const ushort SIZEOFMRG = 4;
    };
}
