using System;

namespace FTM.Data.DB
{
  /// <summary>
  /// Encapsulates a sequence of unencoded binary bytes.
  /// </summary>
  public class Binary
  {
    /// <summary>
    /// Holds the caller's array itself, not a copy, so changes through either reference are shared.
    /// </summary>
    private byte[] _value;


    /// <summary>
    /// Instantiator, constructs the binary object
    /// with <param name="value"></param> value.
    /// </summary>
    /// <param name="value"></param>
    public Binary(byte[] value) { _value = value; }


    /// <summary>
    /// The value of the binary object, the sequence of bytes.
    /// </summary>
    public byte[] Value { get { return _value; } set { _value = value; } }

    public static implicit operator byte[](Binary obj)
    {
      // A null Binary throws NullReferenceException.
      return obj._value;
    }

    public override string ToString()
    {
      return Convert.ToString("Binary. Length:" + _value.Length);
    }
  }
}
