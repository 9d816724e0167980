using System.Windows;
using System.Windows.Threading;

using FTM.Shared;
using FTM.Shared.Controls;
using TaldaTor.Shared;

namespace FTM.Media.Views.Slideshow
{
  /// <summary>
  /// Low is the zero value, so an unset MovieQuality reads as Low.
  /// </summary>
  internal enum MovieQuality
  {
    /// <summary>
    /// The low
    /// </summary>
    Low,
    /// <summary>
    /// The high
    /// </summary>
    High,
  }

  /// <summary>
  /// Defines what size to make the movie
  /// </summary>
  internal enum MovieSize
  {
    /// <summary>
    /// The small
    /// </summary>
    Small,
    /// <summary>
    /// The large
    /// </summary>
    Large,
  }

  internal enum CaptionType
  {
    /// <summary>
    /// None is the zero value, so an unset CaptionType reads as None.
    /// </summary>
    None,
    Caption,
    Filename,
    CaptionOrFilename
  }

  internal enum ErrorType
  {
    /// <summary>
    /// Unknown is the zero value, so an unassigned ErrorType reads as Unknown.
    /// </summary>
    Unknown,
    MissingCodecs,
    NoValidImages,
    FileTooBig,
    LowDiskSpace
  }
}
