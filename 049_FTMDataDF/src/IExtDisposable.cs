/*
 * IDisposable that also reports whether disposal has already happened.
 */
using System;

namespace FTM.Data.DF
{
#region Interface -> IExtDisposable

  public interface IExtDisposable : IDisposable
  {
    bool IsDisposed { get; }
  }

#endregion
}
