/*
 * Converts objects to and from strings: an untyped base, a typed variant for reference types, and
 * a value-type variant whose Serialize and Deserialize use Nullable<T>, so a value can be absent.
 */
using System;

namespace FTM.Shared.CloudSerialization
{
    public interface ICloudSerializer
    {
        string SerializeObj(object value);
        object DeserializeToObj(string stringRepresentation);
    }

    public interface ICloudSerializer<T> : ICloudSerializer where T : class
    {
        string Serialize(T value);
        T Deserialize(string stringRepresentation);
    }

    public interface ICloudRefValueSerializer<T> : ICloudSerializer where T : struct
    {
        string Serialize(Nullable<T> value);
        Nullable<T> Deserialize(string stringRepresentation);
    }
}
