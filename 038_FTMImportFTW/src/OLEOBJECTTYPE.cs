namespace FTM.Import.FTW
{
    /// <summary>
    /// The kind of program an embedded OLE object belongs to, told from its CompObj stream; it
    /// picks the file extension the object is saved under.
    /// </summary>
    public enum OLEOBJECTTYPE
    {
        OLE_NONE = 0,
        OLE_MSWORD,
        OLE_EXCEL,
        OLE_PPT,
        OLE_PDF,
        OLE_MEDIACLIP,
        OLE_AVI,
        OLE_PHOTOSHOP,
        OLE_PACKAGE,
        OLE_MSPAINT,
        OLE_WORDPAD,
        OLE_GENERIC_DOCUMENT,
    }
}
