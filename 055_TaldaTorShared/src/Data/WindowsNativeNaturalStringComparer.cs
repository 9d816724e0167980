using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TaldaTor.Shared.Data {
  /// <summary>
  /// This class implement an IComparer object for sorting strings
  /// in natural order using the native windows function 
  /// StrCmpLogicalW. This is the same implementation used 
  /// by windows explorer to sort filenames.
  /// </summary>
  public sealed class WindowsNativeNaturalStringComparer :
      IComparer<string> {
    #region "API Declarations"

    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
    public static extern int StrCmpLogicalW(string psz1, string psz2);
    #endregion


    /// <summary>
    /// Passes both strings straight to the native call, so digit runs compare by numeric value:
    /// "file2" sorts before "file10".
    /// </summary>
    public int Compare(string x, string y) {
      return StrCmpLogicalW(x, y);
    }
  }
}
