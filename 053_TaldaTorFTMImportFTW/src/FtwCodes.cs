using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Header before a source's attachments (10 bytes): field code, source index and entry count.
    /// </summary>
    public class SRCATTCHHEADER
    {
        public FIELDCODE fcChain;
        public ushort wNumEntries;

        public SRCATTCHHEADER(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            fcChain = (FIELDCODE)reader.ReadUInt32();
            reader.ReadUInt32(); // source index
            wNumEntries = reader.ReadUInt16();
        }
    }

    /// <summary>
    /// Marriage facts whose preferred entry depends on a subcode: the licence fact on the
    /// marriage kind, the bann fact on the marriage status.
    /// </summary>
    public enum FACTCODE : ushort
    {
        FACT_MARRIAGE_LICENSE = 16,
        FACT_MARRIAGE_BANN = 17,
    }

    /// <summary>
    /// Date qualifiers as stored in a date's qualifier bits.
    /// </summary>
    public enum DATE_QUAL
    {
        /// <summary>A between date, whose second half is kept apart (DATEQUALIFIER.DATE_MORE_DATE).</summary>
        DATE_BETWEEN_QUAL = DATEQUALIFIER.DATE_MORE_DATE,
    }

    /// <summary>
    /// Built-in facts looked up by number.
    /// </summary>
    public enum Factx : ushort
    {
        /// <summary>The fact whose line holds a name and that carries no date (FactConst.IND_FACT_NAME).</summary>
        Fact_Residence = FactConst.IND_FACT_NAME,
    }
}
