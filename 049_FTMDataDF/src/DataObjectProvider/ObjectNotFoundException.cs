/*
 * Exception that records the name of an object that was not found. The constructors that take a
 * name also use it as the exception message.
 */
using System;

namespace FTM.Data.DF.DataObjectProvider
{
#region Class -> ObjectNotFoundException

  public class ObjectNotFoundException : Exception
  {
    /// <summary>
    /// Leaves ObjectName null.
    /// </summary>
    public ObjectNotFoundException()
    {
    }

    public ObjectNotFoundException(string objectName) : base(objectName)
    {
      ObjectName = objectName;
    }

    public ObjectNotFoundException(string objectName, Exception innerException) : base(objectName, innerException)
    {
      ObjectName = objectName;
    }

    public string ObjectName { get; set; }
  }

#endregion
}
