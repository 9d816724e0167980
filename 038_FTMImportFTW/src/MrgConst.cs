/*
 * Record layout counts and sizes; a marriage record holds four built-in child slots, which
 * SIZEOFMRG and MRG_NUM_BASE_CHILDREN both express.
 */
using System; using FTM.Shared;

namespace FTM.Import.FTW
{
    public class MrgConst
    {
        public const ushort SIZEOFPARENTAGE				= 5;
        public const ushort IND_NUM_BASE_PARENTAGES		= 1;
        public const ushort IND_NUM_BASE_MARRIAGES		= 4;
        public const ushort MRG_NUM_BASE_CHILDREN		= 4;
        public const ushort SIZEOFMRG = 4;
    }
}
