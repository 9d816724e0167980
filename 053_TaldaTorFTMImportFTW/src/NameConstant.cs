/*
 * Size constants; 110 equals the largest NAMEEXTFORMAT block, 6 + 52 + 52 bytes.
 */
namespace TaldaTor.FTM.Import.FTW
{
    public class NameConstant
    {
        public const ushort SIZEOFNAMEEXTFORMAT = (ushort)110;
        public const ushort SIZEOFNAMEEXTSETTING = (ushort)4;
    }
}
