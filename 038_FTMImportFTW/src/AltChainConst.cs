/*
 * Sizes for the aux chain tree. A data record carries 59 bytes and an index record 14 pointers, so
 * each level spans 14 times the one below: 59, 826, 11564 and so on up to 444242624 at level 6,
 * which still fits an int.
 */
namespace FTM.Import.FTW
{
    public class AltChainConst
    {
        public const int BASETREESIZE = 13;
        public const int TREEMAX = BASETREESIZE - 1;
        public const int INDEXLEVELSIZE = BASETREESIZE + 1;
        public const int DATAAUXSIZE = 59;

        public const ushort LEVELMAX = 7;
        public const int LEVEL0SIZE = DATAAUXSIZE;
        public const int LEVEL1SIZE = LEVEL0SIZE * INDEXLEVELSIZE;
        public const int LEVEL2SIZE = LEVEL1SIZE * INDEXLEVELSIZE;
        public const int LEVEL3SIZE = LEVEL2SIZE * INDEXLEVELSIZE;
        public const int LEVEL4SIZE = LEVEL3SIZE * INDEXLEVELSIZE;
        public const int LEVEL5SIZE = LEVEL4SIZE * INDEXLEVELSIZE;
        public const int LEVEL6SIZE = LEVEL5SIZE * INDEXLEVELSIZE;
    }
}
