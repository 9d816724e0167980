using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
  /// <summary>Structure for specific Gedcom tag to FTM fact mapping.</summary>
  class FactTypeMapEntry
  {
    #region Data Members

    /// <summary>GEDCOM label</summary>
    public string Label;

    /// <summary>FTM fact tyoe</summary>
    public FactTypeID FactTypeID;

    #endregion
    /// <summary>Constructor.</summary>
    public FactTypeMapEntry(string label, FactTypeID ftID)
    {
      // The label is the GEDCOM tag text as read. The fact type is the one it maps to.
      Label = label;
      FactTypeID = ftID;
    }
  }

  /// <summary>Simple record for an image for parsing GEDCOM object.</summary>
  class ImageDataObject
  {
    /// <summary>Filename without path</summary>
    public string fileName;
    /// <summary>Actual image data</summary>
    public byte[] imageData;
    /// <summary>Constructor</summary>
    public ImageDataObject(string fname, byte[] imgData)
    {
      // Only the array reference is stored. The bytes are shared with the caller, not copied.
      this.fileName = fname;
      this.imageData = imgData;
    }
    /// <summary>
    /// The finalizer only drops the reference to the image bytes.
    /// </summary>
    ~ImageDataObject()
    {
      imageData = null;
    }
  }
}
