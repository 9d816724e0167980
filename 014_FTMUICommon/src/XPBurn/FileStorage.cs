using System;
using FTM;

namespace XPBurn
{
  // Used to record the origin and destination path for each file
  //  to be copied
  internal class FileStorage : IComparable
  {
    public string OriginFilename;
    public string DestinationFilename;

    public FileStorage(string originFilename, string destinationFilename)
    {
      OriginFilename = originFilename;
      DestinationFilename = destinationFilename;
    }

    #region IComparable Members

    public int CompareTo(object obj)
    {
      // Orders by destination path only, using culture-sensitive string comparison; a null
      // destination on this instance throws, and obj must be a FileStorage or the cast throws.
      return DestinationFilename.CompareTo(((FileStorage)obj).DestinationFilename);
    }

    #endregion
  }
}
