/*
 * Reads a crop rectangle from TOP, LEFT, WIDTH and HEIGHT sub-lines into a Rectangle exposed
 * through Crop; components never supplied stay 0.
 */
using System;
using System.Drawing;

namespace FTM.Import
{
  class GedcomCrop : GedcomRecord
  {
    #region Members
    /// <summary>
    /// Kept as a field so ProcessLine can set single members of the Rectangle struct in place,
    /// which the copy returned by a property getter would not allow.
    /// </summary>
    private Rectangle _crop;
    public Rectangle Crop { get { return _crop; } }
    #endregion

    #region Method Overrides
    internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
    {
      switch (line.Tag)
      {
				case "TOP":
					_crop.Y = ParseIntLine(line, provider);
					break;
				case "LEFT":
          _crop.X = ParseIntLine(line, provider);
					break;

				case "WIDTH":
          _crop.Width = ParseIntLine(line, provider);
					break;

				case "HEIGHT":
          _crop.Height = ParseIntLine(line, provider);
					break;

				default:
					return false;
			}

			return true;
    }
    private int ParseIntLine(GedcomLine line, GedcomImportProvider provider)
    {
      int num;
      // Text that is not an integer after trimming is logged as invalid data and read as 0.
      if (int.TryParse(line.Text.Trim(), out num))
			{
        return num;
			}
			else
			{
				provider.LogError(line.LineNum, GedcomErrCode.InvalidData);
        return 0;
			}
    }
    #endregion


  }
}
