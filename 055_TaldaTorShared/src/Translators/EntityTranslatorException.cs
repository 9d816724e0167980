/*
 * Serializable exception with the standard empty, message and message-plus-inner-exception
 * constructors; adds no members of its own.
 */
using System;


namespace TaldaTor.Shared.Translators
{
  [Serializable]
  public class EntityTranslatorException : Exception
  {
    public EntityTranslatorException() { }
    public EntityTranslatorException(string message) : base(message) { }
    public EntityTranslatorException(string message, Exception innerException) : base(message, innerException) { }
  }
}
